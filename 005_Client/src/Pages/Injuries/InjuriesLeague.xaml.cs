namespace Client.Pages.Injuries
{
    /// <summary>
    /// The injured players of the user's league (InjuriesTeam shows the user's own team).
    /// </summary>
    public partial class InjuriesLeague : FootUsPage
    {
        public InjuriesLeague()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        public override void Show()
        {
            _injuries.Init(true);
            _injuries.Load();
            base.Show();
        }
    }
}
