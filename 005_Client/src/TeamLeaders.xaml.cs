using System.Windows.Controls;
using System.Windows.Data;
using Client.Utils;
using Client.Utils.Abstract;
using DataBaseLite;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace Client
{
    /// <summary>
    /// A team leaders table (LeadersView); setting the leader type, last, loads its teams: its
    /// header over the ranked teams and their totals. A team opens its sheet.
    /// </summary>
    public class TeamLeaders : UserControl
    {
        private TypeLeaderTeam _typeLeaderTeam;
        private SqlDictionaryStatLeaderTeam _leaders;

        public TypeMatch TypeMatch { get; set; }
        public TypeLeague League { get; set; }
        public ushort Season { get; set; }
        public LocalizedString Header { get; set; }

        public SqlDictionaryStatLeaderTeam Leaders
        {
            get { return _leaders; }
            private set { _leaders = value; DataContext = null; DataContext = this; }
        }

        public TypeLeaderTeam TypeLeaderTeam
        {
            get { return _typeLeaderTeam; }
            set
            {
                _typeLeaderTeam = value;
                if (Identifier.Instance.IdWorld == 0)
                    return;
                SelectLeaderTeams select = new SelectLeaderTeams();
                select.Completed += (sender, e) => { if (e.Error == null) Leaders = e.Result; };
                select.DoWork(new SqlFilterStatAgrLeaderTeam { IdWorld = Identifier.Instance.IdWorld, League = League, Season = Season, TypeLeaderTeam = value, TypeMatch = TypeMatch }, this);
            }
        }

        public TeamLeaders()
        {
            DataContext = this;
            TextBlock header = new TextBlock();
            header.SetBinding(TextBlock.TextProperty, new Binding("Header.LocalizedValue"));
            DataGrid grid = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true };
            grid.Columns.Add(new DataGridTextColumn { Binding = new Binding("Rank") });
            grid.Columns.Add(new DataGridTextColumn { Binding = new Binding("Profile") });
            grid.Columns.Add(new DataGridTextColumn { Binding = new Binding("Total") });
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Leaders.Data.Values"));
            grid.SelectionChanged += (sender, e) =>
            {
                SqlStatLeaderTeam team = grid.SelectedItem as SqlStatLeaderTeam;
                if (team != null && FootUsPage.CurrentPage != null)
                    FootUsPage.CurrentPage.ShowTeamSheet(team.IdTeam, true);
            };
            StackPanel panel = new StackPanel();
            panel.Children.Add(header);
            panel.Children.Add(grid);
            Content = panel;
        }
    }
}
