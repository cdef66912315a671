namespace Client.Pages.News
{
    /// <summary>
    /// The league news page (Page.xaml pageNews): the news of the world, scrolled by ScrollTextControl.
    /// </summary>
    public class News : FootUsPage
    {
        private readonly ScrollTextControl _news = new ScrollTextControl();

        public News()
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
