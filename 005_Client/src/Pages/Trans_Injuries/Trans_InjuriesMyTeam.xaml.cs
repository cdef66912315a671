namespace Client.Pages.Trans_Injuries
{
    /// <summary>
    /// Transfers and injuries of the user's own team (Trans_InjuriesAllTeam lists the league's).
    /// </summary>
    public partial class Trans_InjuriesMyTeam : FootUsPage
    {
        public Trans_InjuriesMyTeam()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
            _injuriesPage.Init(false);
        }

        public override void Show()
        {
            base.Show();
            _injuriesPage.Show();
        }
    }
}
