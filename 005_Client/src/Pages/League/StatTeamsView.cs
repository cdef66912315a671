/*
 * Keeps the team statistics for the league stats page as a collection of TeamSheet controls,
 * filtered by league, season and match type. Setting the league or season clears every sheet and
 * requests aggregated stats again. Setting the match type keeps the sheets, and
 * OnStatAgrTeamReceived writes the new figures into them through the per-team dictionary. Each
 * received batch raises OnReceivedAll. A click on a sheet's stat header changes the sort key of
 * TeamsStatOrdered, and no request is sent while AreRequestActivated is false.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Client.DataView;
using Client.Utils;
using DataBaseLite;
using LocalizationLib;
using Localization = LocalizationLib.Localization;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace Client.Pages.League
{
    public class StatTeamsView : DataView.DataView
    {
        /// <summary>
        /// Its Completed handler is attached only outside design mode, and replies are matched by
        /// the user state passed with DoWork.
        /// </summary>
        private SelectTeamIds selectTeamIds = new SelectTeamIds();
        /// <summary>
        /// Finds a team's existing sheet so that a match-type change can update it in place;
        /// Dictionary.Add throws for an id already present, which is why a clearing reload empties
        /// this together with TeamsStat.
        /// </summary>
        private Dictionary<ulong, TeamSheet> _teamSheetPerTeamIdDic = new Dictionary<ulong, TeamSheet>();

        private TypeLeague _SelectedTypeLeague = TypeLeague.PRO;
        /// <summary>
        /// Passes true because a different league can return a different set of teams, so the old
        /// sheets are dropped before the request.
        /// </summary>
        public TypeLeague SelectedTypeLeague { get { return _SelectedTypeLeague; } set { _SelectedTypeLeague = value; RaisePropertyChanged("SelectedTypeLeague"); GetTeamsStatAgrTeamFull(true); } }

        private Binding _SelectedSeasonBinding;
        private Binding _SelectedTypeMatchBinding;
        private TypeMatch _SelectedTypeMatch;
        /// <summary>
        /// Passes false, so the sheets stay and the reply takes the update branch of
        /// OnStatAgrTeamReceived, which looks up each returned team id in _teamSheetPerTeamIdDic
        /// and throws if the id has no sheet.
        /// </summary>
        public TypeMatch SelectedTypeMatch { get { return _SelectedTypeMatch; } set { _SelectedTypeMatch = value; RaisePropertyChanged("SelectedTypeMatch"); GetTeamsStatAgrTeamFull(false); } }

        private uint? _SelectedSeason = null;
        public uint? SelectedSeason { get { return _SelectedSeason; } set { _SelectedSeason = value; RaisePropertyChanged("SelectedSeason"); GetTeamsStatAgrTeamFull(true); } }
        
        private ObservableCollection<TeamSheet> _TeamsStat = null;
        /// <summary>
        /// Also raises TeamsStatOrdered, because that property is computed from this collection.
        /// </summary>
        public ObservableCollection<TeamSheet> TeamsStat { get { return _TeamsStat; } set { _TeamsStat = value; RaisePropertyChanged("TeamsStat"); RaisePropertyChanged("TeamsStatOrdered"); } }
        /// <summary>
        /// Re-sorted on every read; OrderBy is ascending and stable, so ranks 3, 1, 1 give the two
        /// rank-1 sheets first in their collection order, then the rank-3 sheet.
        /// </summary>
        public IOrderedEnumerable<TeamSheet> TeamsStatOrdered { get { 
            if(TeamsStat == null)
                return null;
            return TeamsStat.OrderBy(teamSheet => OrderFunction(teamSheet)); 
        } }

        private CommonView _commonView = CommonView.Instance;

        public StatTeamsView()
        {
            // In the designer, five placeholder full-stat sheets are shown and no query handler is
            // attached.
            if(DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                TeamsStat = new ObservableCollection<TeamSheet>() { new TeamSheet { IsFullStat = true }, new TeamSheet { IsFullStat = true }, new TeamSheet { IsFullStat = true }, new TeamSheet { IsFullStat = true }, new TeamSheet { IsFullStat = true } };
            }
            else
            {
                selectTeamIds.Completed += SelectTeamIdsCompleted;
            }
            // These OneWay bindings use this view as their source; TeamSheetFromId applies them so
            // that its sheets follow SelectedSeason and SelectedTypeMatch.
            _SelectedSeasonBinding = new Binding("SelectedSeason") { Source = this, Mode = BindingMode.OneWay };
            _SelectedTypeMatchBinding = new Binding("SelectedTypeMatch") { Source = this, Mode = BindingMode.OneWay };
        }

        public delegate void OnComplete();
        public event OnComplete OnReceivedAll;

        public void OnStatAgrTeamReceived(SqlDictionaryStatAgrTeam statAgrTeamDic)
        {
            // A null or empty collection means a fresh load: a sheet is built and indexed for each
            // row, then the whole collection is assigned once, so change notification fires a
            // single time.
            if(TeamsStat == null || TeamsStat.Count==0)
            {
                ObservableCollection<TeamSheet> newTeamsStat = new ObservableCollection<TeamSheet>();
                TeamSheet teamSheet;
                foreach (SqlStatAgrTeam sqlTeam in statAgrTeamDic.Data.Values)
                {
                    teamSheet = TeamSheetFromSqlStatAgrTeam(sqlTeam);
                    newTeamsStat.Add(teamSheet);
                    _teamSheetPerTeamIdDic.Add(sqlTeam.IdTeam.Value, teamSheet);
                }

                TeamsStat = newTeamsStat;
            }
            else
            {
                foreach (SqlStatAgrTeam sqlTeam in statAgrTeamDic.Data.Values)
                {
                    _teamSheetPerTeamIdDic[sqlTeam.IdTeam.Value].View.StatAgrTeam = sqlTeam;
                }
            }

            // Raised after either branch, so that listeners can recount the ordered teams.
            if(OnReceivedAll != null)
                OnReceivedAll();
        }

        void SelectTeamIdsCompleted(object sender, SelectTeamIdsCompletedEventArgs e)
        {
            // Only completions tagged with this view are handled; others are ignored, including
            // their loading state.
            if (ReferenceEquals(e.UserState, this))
            {
                if (e.Error != null)
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                }
                else
                {
                    ObservableCollection<TeamSheet> newTeamsStat = new ObservableCollection<TeamSheet>();
                    TeamSheet teamSheet;
                    foreach (ulong id in e.Result)
                    {
                        teamSheet = TeamSheetFromId(id);
                        newTeamsStat.Add(teamSheet);
                    }
                    TeamsStat = newTeamsStat;
                }
                // Runs after both an error and a success, ending the wait started before the
                // request.
                LoadingManager.Instance.StopWaiting();
            }
        }

        public CommonView CommonView { get { return _commonView; } set { _commonView = value; } }

        #region StatOrdering
        void TeamSheet_StatHeaderClicked(object sender, TeamSheet.StatHeaderClickedEventArgs e)
        {
            // Raising TeamsStatOrdered makes bound lists read the property again, which re-sorts
            // them by the new rank column and the offense or defense side.
            _rankIndex = e.StatIndex;
            _isRankDefense = e.IsDefense;
            RaisePropertyChanged("TeamsStatOrdered");
        }
        private int _rankIndex;
        private bool _isRankDefense = false;
        public int OrderFunction(TeamSheet teamSheet) { return teamSheet.View.GetRank(_rankIndex, _isRankDefense); }
        #endregion

        #region DataBase
        void GetTeamsIds()
        {
            LoadingManager.Instance.StartWaiting();

            // The request is sent only when requests are active, and its result arrives in
            // SelectTeamIdsCompleted.
            if (AreRequestActivated)
                selectTeamIds.DoWork(new SqlFilterTeam { IdWorld = Identifier.Instance.IdWorld, League = SelectedTypeLeague }, this);
        }

        void GetTeamsStatAgrTeamFull(bool clearTeams)
        {
            if(AreRequestActivated)
            {
                SqlFilterStatAgrTeam filter = new SqlFilterStatAgrTeam { TypeLeague = SelectedTypeLeague, Season = SelectedSeason, TypeMatch=SelectedTypeMatch };
                // The sheets are cleared before the request is sent, so the reply finds an empty
                // collection and rebuilds it instead of updating sheets.
                if (clearTeams)
                {
                    if (TeamsStat != null)
                        TeamsStat.Clear();
                    _teamSheetPerTeamIdDic.Clear();
                }
                ServerData.Instance.SelectStatAgrTeam(filter, OnStatAgrTeamReceived);
            }
        }

        private TeamSheet TeamSheetFromId(ulong id)
        {
            // Builds a sheet from the id alone; its season and match type come from the shared
            // bindings, not from stats rows.
            TeamSheet teamSheet = new TeamSheet { IdTeam = id, IsFullStat = true };
            teamSheet.SetExitVisibility(Visibility.Collapsed);
            teamSheet.StatHeaderClicked += new TeamSheet.StatHeaderClickedEventHandler(TeamSheet_StatHeaderClicked);
            teamSheet.SetBinding(TeamSheet.SelectedSeasonProperty, _SelectedSeasonBinding);
            teamSheet.SetBinding(TeamSheet.SelectedTypeMatchProperty, _SelectedTypeMatchBinding);
            return teamSheet;
        }

        private TeamSheet TeamSheetFromSqlStatAgrTeam(SqlStatAgrTeam team)
        {
            // IdTeam.Value throws if the row carries no team id. Each sheet then starts two server
            // requests for the full team and its manager, and their callbacks fill the sheet's
            // view.
            TeamSheet teamSheet = new TeamSheet { IdTeam = team.IdTeam.Value, IsFullStat = true };
            teamSheet.View.StatAgrTeam = team;
            ServerData.Instance.SelectFullTeam(teamSheet.View.StatAgrTeam.IdTeam.Value, teamSheet.View.ServerDataCallBack);
            ServerData.Instance.SelectSqlManager(teamSheet.View.StatAgrTeam.IdTeam.Value, teamSheet.View.ServerManagerCallBack);

            teamSheet.SetExitVisibility(Visibility.Collapsed);
            teamSheet.StatHeaderClicked += new TeamSheet.StatHeaderClickedEventHandler(TeamSheet_StatHeaderClicked);
            teamSheet.TypeStatSwitch += new TeamSheet.TypeStatSwitchEventHandler(TeamSheet_TypeStatSwitch);

            // Runs after the handlers are attached, so localization covers the sheet as it is
            // finally set up.
            Localization.LocalizeTraversal(teamSheet);

            return teamSheet;
        }

        void TeamSheet_TypeStatSwitch(object sender, TeamSheet.TypeStatSwitchEventArgs e)
        {
            // A switch made on one sheet is applied to every sheet, so all sheets show offense or
            // all show defense.
            foreach (TeamSheet teamSheet in TeamsStat)
                teamSheet.IsOffenseStatDisplayed = e.IsOffense;
        }
        #endregion
    }
}
