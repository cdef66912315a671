using System.Windows.Controls;
using Client.DataView;
using Client.Utils;
using Server.Sql;
using Server.Sql.Object;

namespace Client
{
    /// <summary>
    /// A team leaders table (LeadersView), over TeamLeadersView; setting the leader type, last,
    /// loads its teams: its header over the ranked teams and their totals. A team opens its sheet.
    /// </summary>
    public partial class TeamLeaders : UserControl
    {
        public TeamLeadersView View { get { return this.Resources["TeamLeadersViewDS"] as TeamLeadersView; } }

        public TeamLeaders()
        {
            InitializeComponent();
        }

        public TypeMatch TypeMatch { get { return View.TypeMatch; } set { View.TypeMatch = value; } }
        public TypeLeague League { get { return View.League; } set { View.League = value; } }
        public ushort Season { get { return View.Season; } set { View.Season = value; } }
        public LocalizedString Header { get { return View.Header; } set { View.Header = value; } }
        public SqlDictionaryStatLeaderTeam Leaders { get { return View.Leaders; } }
        public TypeLeaderTeam TypeLeaderTeam { get { return View.TypeLeaderTeam; } set { View.TypeLeaderTeam = value; } }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SqlStatLeaderTeam team = (sender as DataGrid).SelectedItem as SqlStatLeaderTeam;
            if (team != null && FootUsPage.CurrentPage != null)
                FootUsPage.CurrentPage.ShowTeamSheet(team.IdTeam, true);
        }
    }
}
