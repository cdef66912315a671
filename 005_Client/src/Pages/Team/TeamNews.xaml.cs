namespace Client.Pages.Team
{
    /// <summary>
    /// The team news page (Page.xaml pageTeamNews): the news of the world, scrolled by ScrollTextControl.
    /// </summary>
    public class TeamNews : FootUsPage
    {
        private readonly ScrollTextControl _news = new ScrollTextControl();

        public TeamNews()
        {
            Content = _news;
        }

        public override void Show()
        {
            _news.View.Update();
            base.Show();
        }
    }
}
