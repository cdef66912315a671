namespace Client.Pages.News
{
    /// <summary>
    /// The league news page (Page.xaml pageNews): the news of the world, scrolled by ScrollTextControl.
    /// </summary>
    public partial class News : FootUsPage
    {
        public News()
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
