/*
 * Loads one team's player statistics for the current season and turns them into one StatRanking
 * control per category. Init asks TeamCommon for a team and assigns it to SelectedTeam, whose
 * setter always calls GetStats, so the first load and a later team choice take the same path.
 * GetStats sends GetFullStat filtered by the team's id and Identifier's season and world. When the
 * answer arrives, StatCategories is rebuilt and OnFullStatComplete is raised.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Client.DataView;
using Client.Utils;
using DataBaseLite;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Tool.Stat;

namespace Client.Pages.League
{
    /// <summary>
    /// View model of LeagueStatistics: a team of the league, chosen or given by default, and its
    /// players' statistics of the current season, one ranking per category (GetFullStat).
    /// </summary>
    public class LeagueStatisticsView : Client.DataView.DataView
    {
        public delegate void CallbackComplete();

        private SqlTeam _selectedTeam;

        /// <summary>
        /// Raised after every GetFullStat answer, failed ones included, once StatCategories has
        /// been rebuilt.
        /// </summary>
        public event CallbackComplete OnFullStatComplete;

        public uint IDTeamDefault { get; set; }
        public ObservableCollection<UserControl> StatCategories { get; private set; }

        public SqlTeam SelectedTeam
        {
            get { return _selectedTeam; }
            set
            {
                _selectedTeam = value;
                RaisePropertyChanged("SelectedTeam");
                GetStats();
            }
        }

        public LeagueStatisticsView()
        {
            StatCategories = new ObservableCollection<UserControl>();
        }

        /// <summary>Shows the default team, else the manager's.</summary>
        public void Init()
        {
            TeamCommon.Instance.GetTeam(team => SelectedTeam = team, IDTeamDefault != 0 ? IDTeamDefault : Identifier.Instance.IdTeam);
        }

        private void GetStats()
        {
            // Nothing is sent while requests are off, before a team is set, or with IdWorld 0, and
            // StatCategories then keeps its previous rankings.
            if (!AreRequestActivated || _selectedTeam == null || Identifier.Instance.IdWorld == 0)
                return;
            GetFullStat get = new GetFullStat();
            get.Completed += (sender, e) =>
            {
                // Cleared even when the request fails, so an error leaves the list empty rather
                // than showing the previous team's rankings.
                StatCategories.Clear();
                if (e.Error == null && e.Result != null)
                    foreach (RanckHeader header in e.Result.Keys)
                        StatCategories.Add(new StatRanking { Header = header, Stats = new ObservableCollection<RankLine>(e.Result[header]) });
                if (OnFullStatComplete != null)
                    OnFullStatComplete();
            };
            get.DoWork(new SqlFilterStatAgrPlayer { IdTeam = _selectedTeam.Id, Season = Identifier.Instance.Season }, this, Identifier.Instance.IdWorld);
        }
    }
}
