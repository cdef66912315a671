using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Data;
using Server.Sql.Tool.Stat;

namespace Client
{
    /// <summary>
    /// One statistic category of the league and club statistics: its header and its ranked lines,
    /// one column per statistic the header names. A line opens its player's summary.
    /// </summary>
    public class StatRanking : UserControl
    {
        private RanckHeader _header;
        private ObservableCollection<RankLine> _stats;
        private readonly TextBlock _title = new TextBlock();
        private readonly DataGrid _grid = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true };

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
            DataContext = this;
            _grid.SelectionChanged += (sender, e) =>
            {
                RankLine line = _grid.SelectedItem as RankLine;
                if (line != null && line.IdPlayer != 0 && FootUsPage.CurrentPage != null)
                    FootUsPage.CurrentPage.ShowPlayerSummary(line.IdPlayer, true);
            };
            StackPanel panel = new StackPanel();
            panel.Children.Add(_title);
            panel.Children.Add(_grid);
            Content = panel;
        }

        private void Build()
        {
            _title.Text = _header == null ? string.Empty : new Client.Utils.LocalizedString(_header.StatGroup.ToString(), false).LocalizedValue;
            _grid.Columns.Clear();
            _grid.Columns.Add(new DataGridTextColumn { Binding = new Binding("Rank") });
            _grid.Columns.Add(new DataGridTextColumn { Binding = new Binding("PlayerProfile") });
            if (_header == null || _header.StatHeader == null)
                return;
            for (int i = 0; i < _header.StatHeader.Count; i++)
                _grid.Columns.Add(new DataGridTextColumn { Header = _header.StatHeader[i], Binding = new Binding("StatList[" + i + "]") });
        }
    }
}
