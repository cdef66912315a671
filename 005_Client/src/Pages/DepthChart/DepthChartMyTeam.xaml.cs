using System.Windows.Controls;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.DepthChart
{
    /// <summary>
    /// The depth chart of the user's own team, through the shared DepthChart page.
    /// </summary>
    public class DepthChartMyTeam : FootUsPage
    {
        private readonly DepthChart _depthChart = new DepthChart();

        public DepthChartMyTeam()
        {
            Content = _depthChart;
            _depthChart.Init(false);
        }

        public override void Show()
        {
            _depthChart.Show();
            base.Show();
        }
    }
}
