namespace Client.Pages.DepthChart
{
    /// <summary>
    /// The depth chart of any team, through the shared DepthChart page.
    /// </summary>
    public partial class DepthChartAllTeam : FootUsPage
    {
        public DepthChartAllTeam()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
            _depthChart.Init(true);
        }

        public override void Show()
        {
            _depthChart.Show();
            base.Show();
        }
    }
}
