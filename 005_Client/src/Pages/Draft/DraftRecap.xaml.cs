namespace Client.Pages.Draft
{
    /// <summary>
    /// The draft recap page (Page.xaml pageDraftRecap): every pick of this season's draft of the
    /// user's league, from DraftRecapView.
    /// </summary>
    public partial class DraftRecap : FootUsPage
    {
        public DraftRecapView View
        {
            get { return Resources["DraftRecapViewDS"] as DraftRecapView; }
        }

        public DraftRecap()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        public override void Show()
        {
            View.Load();
            base.Show();
        }
    }
}
