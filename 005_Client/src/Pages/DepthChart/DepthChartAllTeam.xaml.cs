using System.Windows.Controls;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.DepthChart
{
    /// <summary>
    /// The depth chart of any team, through the shared DepthChart page.
    /// </summary>
    public class DepthChartAllTeam : FootUsPage
    {
        private readonly DepthChart _depthChart = new DepthChart();

        public DepthChartAllTeam()
        {
            Content = _depthChart;
            _depthChart.Init(true);
        }

        public override void Show()
        {
            _depthChart.Show();
            base.Show();
        }
    }
}
