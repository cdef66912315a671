namespace Client.Pages.DepthChart
{
    /// <summary>
    /// The depth chart of the user's own team, through the shared DepthChart page.
    /// </summary>
    public partial class DepthChartMyTeam : FootUsPage
    {
        public DepthChartMyTeam()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
            _depthChart.Init(false);
        }

        public override void Show()
        {
            _depthChart.Show();
            base.Show();
        }
    }
}
