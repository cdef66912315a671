using System.Windows.Controls;
using System.Windows.Data;
using Server.Sql;

namespace Client.Pages.ClubStatististic
{
    /// <summary>
    /// The team against opponents statistics table (club_statistics.xaml), over StatTeamVsOpponentView:
    /// each statistic with the team's value and the opponents'. The team, season and match type
    /// set here each ask the view for the statistics again.
    /// </summary>
    public class StatTeamVsOpponent : UserControl
    {
        public StatTeamVsOpponentView View { get; private set; }

        public StatTeamVsOpponent()
        {
            View = new StatTeamVsOpponentView();
            DataContext = View;
            DataGrid grid = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true };
            grid.Columns.Add(new DataGridTextColumn { Binding = new Binding("Title.LocalizedValue") });
            grid.Columns.Add(new DataGridTextColumn { Header = View.Team.LocalizedValue, Binding = new Binding("TeamValue") });
            grid.Columns.Add(new DataGridTextColumn { Header = View.Opponents.LocalizedValue, Binding = new Binding("OpponentValue") });
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Stats"));
            Content = grid;
        }

        public ulong IdTeam
        {
            get { return View.IdTeam; }
            set { View.IdTeam = value; }
        }

        public uint? SelectedSeason
        {
            get { return View.SelectedSeason; }
            set { View.SelectedSeason = value; }
        }

        public TypeMatch SelectedTypeMatch
        {
            get { return View.SelectedTypeMatch; }
            set { View.SelectedTypeMatch = value; }
        }

        public bool AreRequestActivated
        {
            get { return View.AreRequestActivated; }
            set { View.AreRequestActivated = value; }
        }
    }
}
