/*
 * Backs a two-player comparison screen. The user picks a league, then a team and a player for each
 * of two slots, and the view model asks the server for each player's roster, aggregated stats and
 * face image. A league change loads the team dictionary, a team change loads that team's players,
 * and a player change loads stats and face. Each request is tagged with a TypeServerCall so the
 * shared completion handlers know which slot to fill. Server calls run only while
 * AreRequestActivated is true, and each opens a LoadingManager wait that its handler ends. When
 * stats arrive, FillPlayersStat merges both players' stats group by group into PlayersStat, while
 * the position filter is applied client-side to the loaded rosters.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using DataBaseLite;

using Client.Utils;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Tool.Stat;

namespace Client.DataView
{
    /// <summary>
    /// Shared settings live in the main region, and each slot's team, roster, selection, stats and
    /// face live in their own region. Setters raise property changes and start the next request in
    /// the chain.
    /// </summary>
    public class ComparaisonView : DataView
    {
        #region constant

        /// <summary>
        /// Tags each request so that one completion handler per request kind can route the result
        /// to the first or second slot.
        /// </summary>
        private enum TypeServerCall
        {
            FirstPlayer,
            SecondPlayer
        }

        #endregion

        #region variables

        /// <summary>
        /// Request objects whose Completed events are hooked in the constructor outside design
        /// mode. GetPlayers replaces selectPlayer with a new instance on each call, while the other
        /// two are reused for every request.
        /// </summary>
        SelectPlayer                             selectPlayer        = new SelectPlayer();
        GetPlayerStat                            getPlayerStat       = new GetPlayerStat();
        SelectPlayerFace                         selectPlayerFace    = new SelectPlayerFace();

        #endregion

        #region Properties principales
        public LocalizedString SeasonLabel { get; private set; }
        public LocalizedString PositionLabel { get; private set; }
        /// <summary>
        /// Holds the three leagues offered, in the order PRO, HIGH_SCHOOL, UNIVERSITY.
        /// </summary>
        public ParameterLocalizedList<TypeLeague> AvailableLeagues { get; private set; }

        private TypeMatch _SelectedTypeMatch;
        public TypeMatch SelectedTypeMatch
        {
            get
            {
                return _SelectedTypeMatch;
            }
            set
            {
                _SelectedTypeMatch = value;
                RaisePropertyChanged("SelectedTypeMatch");
                // Changing the match type refetches stats for both selected players, because the
                // stat filter carries SelectedTypeMatch; a slot with no player is skipped.
                GetStatPlayers();
            }
        }

        private TypeLeague? _SelectedLeague = null;
        public TypeLeague? SelectedLeague
        {
            get
            {
                return _SelectedLeague;
            }
            set
            {
                _SelectedLeague = value;
                RaisePropertyChanged("SelectedLeague");
                // A null league or disabled requests leave Teams as it is; otherwise the team
                // dictionary for the new league is requested.
                if (AreRequestActivated && _SelectedLeague != null)
                {
                    GetTeams();
                }
            }
        }

        public ParameterLocalizedList<Player_Type> AvailablePlayerTypes { get; private set; }

        /// <summary>
        /// Defaults to QB, the first position added to AvailablePlayerTypes.
        /// </summary>
        private Player_Type _SelectedPlayerType = Player_Type.QB;
        public Player_Type SelectedPlayerType
        {
            get
            {
                return _SelectedPlayerType;
            }
            set
            {
                _SelectedPlayerType = value;
                RaisePropertyChanged("SelectedPlayerType");
                // No server call is needed here. Both filtered lists re-run FilterPlayer against
                // the rosters already loaded, so notifying them is enough for bound lists to
                // refresh.
                RaisePropertyChanged("FirstTeamFilteredPlayers");
                RaisePropertyChanged("SecondTeamFilteredPlayers");
            }
        }
        #endregion

        #region Properties First Player

        private SqlDictionaryTeam _Teams;
        public SqlDictionaryTeam Teams
        {
            get
            {
                return _Teams;
            }
            set
            {
                _Teams = value;
                RaisePropertyChanged("Teams");
                RaisePropertyChanged("FilteredTeams");
            }
        }

        private SqlTeam _FirstPlayerSelectedTeam;
        public SqlTeam FirstPlayerSelectedTeam
        {
            get
            {
                return _FirstPlayerSelectedTeam;
            }
            set
            {
                _FirstPlayerSelectedTeam = value;
                RaisePropertyChanged("FirstPlayerSelectedTeam");
                // Each team pick loads that team's roster into FirstTeamPlayers; a null team sends
                // no request and leaves the old roster in place.
                GetPlayers(TypeServerCall.FirstPlayer, _FirstPlayerSelectedTeam);
            }
        }

        private SqlDictionaryPlayer _FirstTeamPlayers;
        public SqlDictionaryPlayer FirstTeamPlayers
        {
            get
            {
                return _FirstTeamPlayers;
            }
            set
            {
                _FirstTeamPlayers = value;
                RaisePropertyChanged("Players");
                RaisePropertyChanged("FirstTeamFilteredPlayers");
            }
        }

        /// <summary>
        /// Returns a lazy query over the loaded roster that is re-evaluated each time a binding
        /// enumerates it, so it follows the current SelectedPlayerType. It is null while no roster
        /// has been loaded.
        /// </summary>
        public IEnumerable<SqlPlayer> FirstTeamFilteredPlayers
        {
            get
            {
                if (FirstTeamPlayers == null)
                {
                    return null;
                }

                // Linq pur à cause du filtre
                return (from player in FirstTeamPlayers.Data.Values where (FilterPlayer(player)) select player);
            }
        }

        private SqlPlayer _FirstPlayerSelected;
        public SqlPlayer FirstPlayerSelected
        {
            get
            {
                return _FirstPlayerSelected;
            }
            set
            {
                _FirstPlayerSelected = value;
                RaisePropertyChanged("FirstTeamSelectedPlayer");
                // Stats and face are requested separately, each with its own wait, so the two
                // responses can complete in either order.
                GetStatPlayer(TypeServerCall.FirstPlayer, _FirstPlayerSelected);
                GetPlayerFace(TypeServerCall.FirstPlayer, _FirstPlayerSelected);
            }
        }

        private ObservableCollection<StatPlayer> _FirstPlayerStat;
        public ObservableCollection<StatPlayer> FirstPlayerStat
        {
            get
            {
                return _FirstPlayerStat;
            }
            set
            {
                _FirstPlayerStat = value;
                RaisePropertyChanged("FirstPlayerStat");
            }
        }

        /// <summary>
        /// Starts as the image GetBitmapImageOrDefault returns for null, so the slot shows a
        /// picture before any face is loaded.
        /// </summary>
        private BitmapImage _FirstPlayerFace = ImageManager.GetBitmapImageOrDefault(null);
        public BitmapImage FirstPlayerFace
        {
            get
            {
                return _FirstPlayerFace;
            }
            set
            {
                _FirstPlayerFace = value;
                RaisePropertyChanged("FirstPlayerFace");
            }
        }

        #endregion

        #region Properties Second Player

        private SqlTeam _SecondPlayerSelectedTeam;
        public SqlTeam SecondPlayerSelectedTeam
        {
            get
            {
                return _SecondPlayerSelectedTeam;
            }
            set
            {
                _SecondPlayerSelectedTeam = value;
                RaisePropertyChanged("SecondPlayerSelectedTeam");
                // Mirrors the first slot: the SecondPlayer tag routes the roster into
                // SecondTeamPlayers.
                GetPlayers(TypeServerCall.SecondPlayer, _SecondPlayerSelectedTeam);
            }
        }

        private SqlDictionaryPlayer _SecondTeamPlayers;
        public SqlDictionaryPlayer SecondTeamPlayers
        {
            get
            {
                return _SecondTeamPlayers;
            }
            set
            {
                _SecondTeamPlayers = value;
                RaisePropertyChanged("Players");
                RaisePropertyChanged("SecondTeamFilteredPlayers");
            }
        }


        public IEnumerable<SqlPlayer> SecondTeamFilteredPlayers
        {
            get
            {
                if (SecondTeamPlayers == null)
                {
                    return null;
                }

                // Linq pur à cause du filtre
                return (from player in SecondTeamPlayers.Data.Values where (FilterPlayer(player)) select player);
            }
        }

        private SqlPlayer _SecondPlayerSelected;
        public SqlPlayer SecondPlayerSelected
        {
            get
            {
                return _SecondPlayerSelected;
            }
            set
            {
                _SecondPlayerSelected = value;
                RaisePropertyChanged("SecondTeamSelectedPlayer");
                // Same sequence as the first slot, tagged SecondPlayer so the responses fill the
                // second slot's stats and face.
                GetStatPlayer(TypeServerCall.SecondPlayer, _SecondPlayerSelected);
                GetPlayerFace(TypeServerCall.SecondPlayer, _SecondPlayerSelected);
            }
        }

        private ObservableCollection<StatPlayer> _SecondPlayerStat;
        public ObservableCollection<StatPlayer> SecondPlayerStat
        {
            get
            {
                return _SecondPlayerStat;
            }
            set
            {
                _SecondPlayerStat = value;
                RaisePropertyChanged("SecondPlayerStat");
            }
        }

        private BitmapImage _SecondPlayerFace = ImageManager.GetBitmapImageOrDefault(null);
        public BitmapImage SecondPlayerFace
        {
            get
            {
                return _SecondPlayerFace;
            }
            set
            {
                _SecondPlayerFace = value;
                RaisePropertyChanged("SecondPlayerFace");
            }
        }

        /// <summary>
        /// Rebuilt by FillPlayersStat with one StatRanking per stat group, and cleared whenever a
        /// stats request starts.
        /// </summary>
        public ObservableCollection<UserControl> PlayersStat { get; set; }

        #endregion

        public ComparaisonView()
        {
            SeasonLabel = new LocalizedString("SELECT_SEASON", false);
            PositionLabel = new LocalizedString("SELECT_POSITION", false);
            // Because AreRequestActivated starts false, property changes made during setup or
            // before activation send no server requests.
            AreRequestActivated = false;

            AvailableLeagues = new ParameterLocalizedList<TypeLeague>();
            AvailableLeagues.Add(new ParameterLocalized(TypeLeague.PRO));
            AvailableLeagues.Add(new ParameterLocalized(TypeLeague.HIGH_SCHOOL));
            AvailableLeagues.Add(new ParameterLocalized(TypeLeague.UNIVERSITY));

            AvailablePlayerTypes = new ParameterLocalizedList<Player_Type>();
            // Relies on Player_Type values running contiguously from QB to P.
            for (Player_Type playerType = Player_Type.QB; playerType <= Player_Type.P; playerType++)
            {
                // NT is left out of the position choices.
                if (playerType == Player_Type.NT) // NT pas encore dans le jeu
                {
                    continue;
                }
                AvailablePlayerTypes.Add(new ParameterLocalized(playerType));
            }
            PlayersStat = new ObservableCollection<UserControl>();

            // In the designer no handlers are attached. Instead, one sample StatRanking with two
            // rows is added so the layout can be previewed.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                ObservableCollection<string> ranckHeaderList = new ObservableCollection<string>();
                ranckHeaderList.Add("Lng AVG");
                ranckHeaderList.Add("Lng AVG");
                ranckHeaderList.Add("Lng AVG");
                ranckHeaderList.Add("Lng AVG");
                ranckHeaderList.Add("Lng AVG");
                // The cast of -1 gives a group value that the loop in FillPlayersStat, which
                // starts at 0 and counts up, never produces; it is used only for this sample
                // header.
                RanckHeader ranckHeader = new RanckHeader { StatGroup = (SqlStatGroup)(-1), StatHeader = ranckHeaderList };
                ObservableCollection<string> statList = new ObservableCollection<string>();
                statList.Add("500.000");
                statList.Add("400.000");
                statList.Add("300.000");
                statList.Add("200.000");
                statList.Add("100.000");
                ObservableCollection<RankLine> rankStat = new ObservableCollection<RankLine>();
                rankStat.Add(new RankLine { PlayerProfile = "Player Profile 1", StatList = statList });
                rankStat.Add(new RankLine { PlayerProfile = "Player Profile 2", StatList = statList });
                PlayersStat.Add(new StatRanking() { Header = ranckHeader, Stats = rankStat });
            }
            else
            {
                // Only the initial selectPlayer instance is hooked here; GetPlayers hooks each new
                // instance it creates.
                selectPlayer.Completed += SelectPlayerCompleted;
                getPlayerStat.Completed += GetPlayerStatCompleted;
                selectPlayerFace.Completed += SelectPlayerFaceCompleted;
            }
        }

        /// <summary>
        /// Exposes the shared CommonView instance for bindings.
        /// </summary>
        private CommonView _commonView = CommonView.Instance;
        public CommonView CommonView
        {
            get { return _commonView; }
            set { _commonView = value; }
        }

        #region RPC

        private void SelectPlayerFaceCompleted(object sender, DataBaseLite.SelectPlayerFaceCompletedEventArgs e)
        {
            // Only responses whose UserState is a TypeServerCall are handled, which is the kind of
            // state each request in this class passes to DoWork. Any other response is ignored
            // entirely, including the StopWaiting call.
            if (e.UserState.GetType() == typeof(TypeServerCall))
            {
                if (e.Error != null)
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM",true);
                }
                else
                {
                    // An empty result leaves the slot's current face unchanged. Otherwise the
                    // first entry's FaceImage is passed through GetBitmapImageOrDefault.
                    if (e.Result.Data.Values.Count > 0)
                    {
                        TypeServerCall typeCall = (TypeServerCall)e.UserState;
                        switch (typeCall)
                        {
                            case TypeServerCall.FirstPlayer:
                                FirstPlayerFace = ImageManager.GetBitmapImageOrDefault(e.Result.Data.Values.FirstOrDefault().FaceImage);
                                break;
                            case TypeServerCall.SecondPlayer:
                                SecondPlayerFace = ImageManager.GetBitmapImageOrDefault(e.Result.Data.Values.FirstOrDefault().FaceImage);
                                break;
                        }
                    }
                }
                // Ends the wait started in GetPlayerFace, whether the call succeeded or failed.
                LoadingManager.Instance.StopWaiting();
            }
        }

        private void GetPlayerStatCompleted(object sender, DataBaseLite.GetPlayerStatCompletedEventArgs e)
        {
            if (e.UserState.GetType() == typeof(TypeServerCall))
            {
                if (e.Error != null)
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM",true);
                }
                else
                {
                    TypeServerCall typeCall = (TypeServerCall)e.UserState;
                    switch (typeCall)
                    {
                        case TypeServerCall.FirstPlayer:
                            // Whichever slot's stats arrive, the whole table is rebuilt from both
                            // stored collections, so the other slot's earlier stats remain in it.
                            FirstPlayerStat = new ObservableCollection<StatPlayer>(e.Result);
                            FillPlayersStat();
                            break;
                        case TypeServerCall.SecondPlayer:
                            SecondPlayerStat = new ObservableCollection<StatPlayer>(e.Result);
                            FillPlayersStat();
                            break;
                    }
                }
                LoadingManager.Instance.StopWaiting();
            }
        }

        /// <summary>
        /// Walks SqlStatGroup values from 0 upward and stops at the first undefined value, so it
        /// relies on those values being contiguous. For example, with groups 0, 1 and 2 defined it
        /// checks three groups, and a gap at 3 would hide every group from 4 up. For each group it
        /// adds the first player's row and then the second's, and it skips groups where neither
        /// player has stats.
        /// </summary>
        public void FillPlayersStat()
        {
            PlayersStat.Clear();
            for (int i = 0; Enum.IsDefined(typeof(SqlStatGroup), i); i++)
            {
                StatPlayer headerStatPlayer = null;
                StatPlayer firstStatPlayer = null;
                StatPlayer secondStatPlayer = null;
                SqlStatGroup statGroupCurrent = (SqlStatGroup)i;

                ObservableCollection<RankLine> rankStat = new ObservableCollection<RankLine>();
                if (FirstPlayerStat != null)
                {
                    // If several StatPlayer entries share a group, only the first match is used.
                    firstStatPlayer = FirstPlayerStat.FirstOrDefault(statPlayer => statPlayer.Header.StatGroup == statGroupCurrent);
                    if (firstStatPlayer != null)
                    {
                        rankStat.Add(firstStatPlayer.Stats);
                        headerStatPlayer = firstStatPlayer;
                    }
                }
                if (SecondPlayerStat != null)
                {
                    secondStatPlayer = SecondPlayerStat.FirstOrDefault(statPlayer => statPlayer.Header.StatGroup == statGroupCurrent);
                    if (secondStatPlayer != null)
                    {
                        rankStat.Add(secondStatPlayer.Stats);
                        // The header comes from the second player when both have the group, and
                        // otherwise from whichever one does.
                        headerStatPlayer = secondStatPlayer;
                    }
                }

                if (headerStatPlayer != null)
                {
                    PlayersStat.Add(new StatRanking() { Header = headerStatPlayer.Header, Stats = rankStat });
                }
            }
        }

        private void SelectPlayerCompleted(object sender, DataBaseLite.SelectPlayerCompletedEventArgs e)
        {
            if (e.UserState.GetType() == typeof(TypeServerCall))
            {
                if (e.Error != null)
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM",true);
                }
                else
                {
                    TypeServerCall typeCall = (TypeServerCall)e.UserState;
                    switch (typeCall)
                    {
                        case TypeServerCall.FirstPlayer:
                            // Setting the roster notifies the filtered list, which then applies
                            // the position filter.
                            FirstTeamPlayers = e.Result;
                            break;
                        case TypeServerCall.SecondPlayer:
                            SecondTeamPlayers = e.Result;
                            break;
                    }
                }
                LoadingManager.Instance.StopWaiting();
            }
        }

        /// <summary>
        /// Callback passed to TeamCommon.GetDictionary in GetTeams; param is not used.
        /// </summary>
        public void CallbackComplete(SqlDictionaryTeam dic, object param)
        {
            Teams = dic;
        }

        #endregion


        public void Init()
        {
            // Seeds the league from Identifier, which through the setter loads teams when requests
            // are active.
            SelectedLeague = Identifier.Instance.TypeLeague;
        }

        #region Request to server

        public void GetTeams()
        {
            if (AreRequestActivated)
            {
                if (SelectedLeague != null)
                {
                    // The result arrives through CallbackComplete rather than a completion event,
                    // and no LoadingManager wait is started for it.
                    TeamCommon.Instance.GetDictionary(CallbackComplete, SelectedLeague.Value);
                }
            }
        }

        private void GetPlayers(TypeServerCall typeServerCall, SqlTeam team)
        {
            if (AreRequestActivated && team != null)
            {
                LoadingManager.Instance.StartWaiting();

                // A fresh SelectPlayer is built and hooked before DoWork on each call. The filter
                // combines the team's Id with the current world id.
                selectPlayer = new SelectPlayer();
                selectPlayer.Completed += SelectPlayerCompleted;
                selectPlayer.DoWork(
                    new SqlFilterPlayer()
                    {
                        IdTeam = team.Id,
                        IdWorld = Identifier.Instance.IdWorld
                    }, typeServerCall);
            }
        }

        private void GetStatPlayers()
        {
            // Each call is skipped for a slot with no selected player, so a match-type change with
            // only one player chosen sends a single request.
            GetStatPlayer(TypeServerCall.FirstPlayer, FirstPlayerSelected);
            GetStatPlayer(TypeServerCall.SecondPlayer, SecondPlayerSelected);
        }

        private void GetStatPlayer(TypeServerCall typeServerCall, SqlPlayer player)
        {
            if (AreRequestActivated && player != null)
            {
                // Clearing the table first means it stays empty until stats return and
                // FillPlayersStat rebuilds it.
                PlayersStat.Clear();
                LoadingManager.Instance.StartWaiting();
                getPlayerStat.DoWork(
                    new SqlFilterStatAgrPlayer()
                    {
                        IdPlayer = player.Id,
                        TypeMatch = SelectedTypeMatch
                    }, typeServerCall, Identifier.Instance.IdWorld);
            }
        }

        private void GetPlayerFace(TypeServerCall typeServerCall, SqlPlayer player)
        {
            if (AreRequestActivated && player != null)
            {
                LoadingManager.Instance.StartWaiting();

                // Unlike GetPlayers, this reuses the single selectPlayerFace instance whose
                // handler was attached in the constructor.
                selectPlayerFace.DoWork(
                    new SqlFilterPlayerFace()
                    {
                        IdPlayer = player.Id
                    }, typeServerCall, Identifier.Instance.IdWorld);
            }
        }

        #endregion

        #region Filters

        /// <summary>
        /// Position match used by both filtered lists; it compares only each player's PlayerType
        /// with SelectedPlayerType.
        /// </summary>
        public bool FilterPlayer(SqlPlayer player)
        {
            return player.PlayerType == SelectedPlayerType;
        }

        #endregion
    }
}
