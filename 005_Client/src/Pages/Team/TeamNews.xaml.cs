namespace Client.Pages.Team
{
    /// <summary>
    /// The team news page (Page.xaml pageTeamNews): the news of the world, scrolled by ScrollTextControl.
    /// </summary>
    public partial class TeamNews : FootUsPage
    {
        public TeamNews()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        public override void Show()
        {
            _news.View.Update();
            base.Show();
        }
    }
}
