namespace Client.Pages.Faq
{
    /// <summary>
    /// The FAQ page (Page.xaml pageFaq), listing FaqView's questions: each FaqDisplay shows its
    /// answer under the question's button.
    /// </summary>
    public partial class Faq : FootUsPage
    {
        public FaqView View { get { return this.Resources["FaqViewDS"] as FaqView; } }

        public Faq()
        {
            InitializeComponent();
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
        }

        public override void Show()
        {
            View.Init();
            base.Show();
        }
    }
}
