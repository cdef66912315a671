using System.Collections.ObjectModel;
using System.Windows.Controls;
using Server.Sql.Tool.Stat;

namespace Client
{
    /// <summary>One statistic category of the league and club statistics: its header and its ranked lines.</summary>
    public class StatRanking : UserControl
    {
        public RanckHeader Header { get; set; }
        public ObservableCollection<RankLine> Stats { get; set; }

        public StatRanking()
        {
            DataContext = this;
        }
    }
}
