using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Data;
using Server.Sql.Tool.Stat;

namespace Client
{
    /// <summary>
    /// One statistic category of the league and club statistics: its header and its ranked lines,
    /// one column per statistic the header names. A line opens its player's summary.
    /// The owner's view hands it the header and the lines; the statistic columns follow the
    /// header, so they are added here, after the rank and player columns of the markup.
    /// </summary>
    public partial class StatRanking : UserControl
    {
        private const int FixedColumns = 2;

        private RanckHeader _header;
        private ObservableCollection<RankLine> _stats;

        public RanckHeader Header
        {
            get { return _header; }
            set { _header = value; Build(); }
        }

        public ObservableCollection<RankLine> Stats
        {
            get { return _stats; }
            set { _stats = value; _grid.ItemsSource = value; }
        }

        public StatRanking()
        {
            InitializeComponent();
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RankLine line = _grid.SelectedItem as RankLine;
            if (line != null && line.IdPlayer != 0 && FootUsPage.CurrentPage != null)
                FootUsPage.CurrentPage.ShowPlayerSummary(line.IdPlayer, true);
        }

        private void Build()
        {
            _title.Text = _header == null ? string.Empty : new Client.Utils.LocalizedString(_header.StatGroup.ToString(), false).LocalizedValue;
            while (_grid.Columns.Count > FixedColumns)
                _grid.Columns.RemoveAt(FixedColumns);
            if (_header == null || _header.StatHeader == null)
                return;
            for (int i = 0; i < _header.StatHeader.Count; i++)
                _grid.Columns.Add(new DataGridTextColumn { Header = _header.StatHeader[i], Binding = new Binding("StatList[" + i + "]") });
        }
    }
}
