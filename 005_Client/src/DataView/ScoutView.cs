/*
 * Backs the scouting screen with three bindable lists and a count of free scouts. The lists hold
 * players waiting to be scouted, players being scouted and players already scouted. Init waits for
 * the shared ScoutListCommon data, then UpdateAllList runs two server queries whose completion
 * handlers fill the lists; rows from the scouted query are sorted by ScoutListCommon's state for
 * each player. AddToScout, ScoutLater and RemoveFromScout move rows between the lists locally and
 * report the change to ScoutListCommon. Each local move and each query completion raises
 * OnScoutListModified.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;

using Client.Utils;
using Client.Utils.Abstract;

using DataBaseLite;

using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Join;
using Server.Sql;

namespace Client.DataView
{
    public class ScoutView : DataView
    {
        public uint NbrFreeScouts
        {
            get
            {
                return _nbrFreeScouts;
            }
            set
            {
                _nbrFreeScouts = value;
                RaisePropertyChanged("NbrFreeScouts");
            }
        }

        private uint _nbrFreeScouts;
        /// <summary>
        /// Shared singletons are exposed again as properties so that bindings on this view can
        /// reach them.
        /// </summary>
        private CommonView _commonView = CommonView.Instance;
        public CommonView CommonView
        {
            get { return _commonView; }
            set { _commonView = value; }
        }
        private ToolTipView _toolTipView = ToolTipView.Instance;
        public ToolTipView ToolTipView
        {
            get { return _toolTipView; }
            set { _toolTipView = value; }
        }

        public ObservableCollection<ScoutPlayerRow> ToScoutGridList
        {
            get
            {
                return _toScoutGridList;
            }
            set
            {
                _toScoutGridList = value;
                RaisePropertyChanged("ToScoutGridList");
            }
        }

        public ObservableCollection<ScoutPlayerRow> BeingScoutedGridList
        {
            get
            {
                return _beingScoutedGridList;
            }
            set
            {
                _beingScoutedGridList = value;
                RaisePropertyChanged("BeingScoutedGridList");
            }
        }

        public ObservableCollection<ScoutPlayerRow> ScoutedGridList
        {
            get
            {
                return _scoutedGridList;
            }
            set
            {
                _scoutedGridList = value;
                RaisePropertyChanged("ScoutedGridList");
            }
        }

        public LocalizedFormatedString NbrFreeScoutLabel { get; private set; }
        public LocalizedString AddToScoutText { get; private set; }
        public LocalizedString ScoutLaterText { get; private set; }

        private ObservableCollection<ScoutPlayerRow> _toScoutGridList = new ObservableCollection<ScoutPlayerRow>();
        private ObservableCollection<ScoutPlayerRow> _beingScoutedGridList = new ObservableCollection<ScoutPlayerRow>();
        private ObservableCollection<ScoutPlayerRow> _scoutedGridList = new ObservableCollection<ScoutPlayerRow>();
        /// <summary>
        /// Each query replaces this with a fresh instance, so the constructor's subscriptions cover
        /// only these first instances.
        /// </summary>
        private SelectPlayerScouted selectPlayerToScout = new SelectPlayerScouted();
        private SelectPlayerScouted selectPlayerScouted = new SelectPlayerScouted();

        public ScoutView()
        {
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                selectPlayerToScout.Completed += _OnSelectToScoutCompleted;
                selectPlayerScouted.Completed += _OnSelectScoutedCompleted;
            }
            // Unlike the query handlers, this subscription is made in the designer too; any change
            // in the shared being-scouted count recomputes the free scouts.
            ScoutListCommon.Instance.OnNbrBeingScoutedPlayersChange += _NbrBeingScoutedChanged;

            // The label gets this view and the name "NbrFreeScouts", the same name the setter
            // raises, together with the "$E" token.
            NbrFreeScoutLabel = new LocalizedFormatedString("NEWS_NBRSCOUTS", new string[] { "$E" }, this, new string[] { "NbrFreeScouts" });
            AddToScoutText = new LocalizedString("ADD_TO_SCOUT");
            ScoutLaterText = new LocalizedString("SCOUT_LATER");
        }

        /// <summary>
        /// The count passed in is ignored; UpdateNbrFreeScouts reads it again from ScoutListCommon.
        /// </summary>
        public void _NbrBeingScoutedChanged(uint nVal)
        {
            UpdateNbrFreeScouts();
        }

        public void UpdateNbrFreeScouts()
        {
            // There are four scouts in total: with 1 player being scouted, 4 - 1 leaves 3 free.
            NbrFreeScouts = 4u - ScoutListCommon.Instance.NbrBeingScoutedPlayers;
        }

        /// <summary>
        /// Reads the team's scout rows first (Play's read may still run), so the lists sort the players
        /// by their state and the free scouts are counted.
        /// </summary>
        public void Init()
        {
            ScoutListCommon.Instance.GetScoutedPlayerList(list =>
            {
                UpdateAllList();
                UpdateNbrFreeScouts();
            });
        }

        public void UpdateAllList()
        {
            // This StartWaiting and the one in UpdateToScoutList match the two StopWaiting calls
            // made as the two queries complete, since UpdateScoutedGridList starts none itself.
            LoadingManager.Instance.StartWaiting();
            UpdateToScoutList();
            UpdateScoutedGridList();
        }

        public void UpdateToScoutList()
        {            
            LoadingManager.Instance.StartWaiting();
            
            // we re-create a new object. else, we might have several paging whenever we ask
            selectPlayerToScout = new SelectPlayerScouted();
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                selectPlayerToScout.Completed += _OnSelectToScoutCompleted;
            }
            // update the list of the player to scout
            selectPlayerToScout.DoWork(new SqlFilterPlayerJoin()
            {
                ScoutIdTeam = Identifier.Instance.IdTeam,
                Scouted = Convert.ToUInt16(SqlTeamScout.ScoutState.InScoutList),
                IdWorld = Identifier.Instance.IdWorld
            }, this);
        }

        public void UpdateScoutedGridList()
        {
            // we re-create a new object. else, we might have several paging whenever we ask
            selectPlayerScouted = new SelectPlayerScouted();
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                selectPlayerScouted.Completed += _OnSelectScoutedCompleted;
            }
            // update the list of the player being scout
            selectPlayerScouted.DoWork(new SqlFilterPlayerJoin()
            {
                ScoutIdTeam = Identifier.Instance.IdTeam,
                Scouted = Convert.ToUInt16(SqlTeamScout.ScoutState.InScoutList),
                ScoutedDiff = true,
                IdWorld = Identifier.Instance.IdWorld
            }, this);
        }

        public delegate void OnComplete();
        /// <summary>
        /// Raised after every local list move and after every query completion, including failed
        /// queries and results meant for another view.
        /// </summary>
        public event OnComplete OnScoutListModified;

        // scout
        private void _OnSelectToScoutCompleted(object sender, SelectPlayerScoutedCompletedEventArgs e)
        {
            // DoWork is given this view as its user state, so results carrying another view's
            // state are not copied; the event and StopWaiting below still run, which releases the
            // loading indicator.
            if (e.UserState == this)
            {
                // On failure the list keeps its previous rows and an error message box is shown.
                if (e.Error != null)
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                else
                    CopyDataListToObservableCollection(ref ((SqlDictionary<SqlPlayerJoin>)e.Result).DataList, ToScoutGridList);
            }
            if (OnScoutListModified != null)
                OnScoutListModified();
            LoadingManager.Instance.StopWaiting();
        }

        private void _OnSelectScoutedCompleted(object sender, SelectPlayerScoutedCompletedEventArgs e)
        {
            if (e.UserState == this)
            {
                if (e.Error != null)
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                else
                {
                    // Both lists are rebuilt from the one result set.
                    BeingScoutedGridList.Clear();
                    ScoutedGridList.Clear();
                    foreach (SqlPlayerJoin playerJoin in ((SqlDictionary<SqlPlayerJoin>)e.Result).DataList)
                    {
                        // Players whose state is TYPESCOUT_NO are dropped from both lists.
                        if (GetTypeScout(playerJoin.Id) == TypeShortTypeScout.TYPESCOUT_INPROGRESS)
                            copyPlayerJoinToCollection(playerJoin, BeingScoutedGridList);
                        else if (GetTypeScout(playerJoin.Id) == TypeShortTypeScout.TYPESCOUT_YES)
                            copyPlayerJoinToCollection(playerJoin, ScoutedGridList);
                    }
                }
            }
            if (OnScoutListModified != null)
                OnScoutListModified();
            LoadingManager.Instance.StopWaiting();
        }

        /// <summary>
        /// Replaces the whole content of collection with one row per player in list, in the list's
        /// order.
        /// </summary>
        public void CopyDataListToObservableCollection(ref List<SqlPlayerJoin> list, ObservableCollection<ScoutPlayerRow> collection)
        {
            // clear the current grid
            collection.Clear();
            // copy to grid
            foreach (SqlPlayerJoin playerJoin in list)
            {
                copyPlayerJoinToCollection(playerJoin, collection);
            }
        }

        public void copyPlayerJoinToCollection(SqlPlayerJoin sqlPlayer, ObservableCollection<ScoutPlayerRow> collection)
        {
            // Joined objects are matched by exact runtime type, so a subclass of SqlPlayerMore
            // would not be found.
            SqlPlayerMore sqlPlayerMore = sqlPlayer.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlPlayerMore)) as SqlPlayerMore;
            // The team name stays empty when no SqlPlayerMore is joined or its name is null, and
            // GetStatus reads an empty name as a free agent.
            String teamName = "";
            if (sqlPlayerMore != null && sqlPlayerMore.TeamName != null)
                teamName = sqlPlayerMore.TeamName;
            SqlTransfert sqlTransfert = sqlPlayer.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlTransfert)) as SqlTransfert;
            SqlTeamScout sqlTeamScout = sqlPlayer.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlTeamScout)) as SqlTeamScout;
            // The flag is set on the player object itself, not on the row, from whether
            // ScoutListCommon reports the player scouted at this moment.
            sqlPlayer.MentalKnown = ScoutListCommon.Instance.IsScouted(sqlPlayer.Id);
            // Convert.ToUInt16 throws OverflowException if the scout record's day or season is
            // above 65535.
            ScoutPlayerRow row = new ScoutPlayerRow()
            {
                Player = sqlPlayer,
                CurrentContract = sqlPlayer.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlContract)) as SqlContract,
                TeamName = teamName,
                Status = GetStatus(sqlTransfert, teamName),
                ScoutDay = Convert.ToUInt16(sqlTeamScout.Day),
                ScoutSeason = Convert.ToUInt16(sqlTeamScout.Season),
            };

            collection.Add(row);            
        }

        /// <summary>
        /// Being scouted is checked before scouted, so a player reported as both counts as in
        /// progress.
        /// </summary>
        public static TypeShortTypeScout GetTypeScout(UInt64 IdPlayer)
        {
            if (ScoutListCommon.Instance.IsBeingScouted(IdPlayer))
                return TypeShortTypeScout.TYPESCOUT_INPROGRESS;
            if (ScoutListCommon.Instance.IsScouted(IdPlayer))
                return TypeShortTypeScout.TYPESCOUT_YES;
            return TypeShortTypeScout.TYPESCOUT_NO;
        }
      
        /// <summary>
        /// With no transfer record, an empty team name gives FREE_AGENT and any other name gives
        /// UNDER_CONTRACT; a transfer record gives TRANSFERABLE whatever the team.
        /// </summary>
        public static TypeShortListStatus GetStatus(SqlTransfert sqlTransfert, string teamName)
        {
            if (sqlTransfert == null)
            {
                if (teamName == "")
                    return TypeShortListStatus.FREE_AGENT;
                return TypeShortListStatus.UNDER_CONTRACT;
            }
            return TypeShortListStatus.TRANSFERABLE;
        }

        /// <summary>
        /// One grid row, pairing a player with its contract, team, status and the day and season
        /// from its scout record.
        /// </summary>
        public class ScoutPlayerRow : AbstractNotityPropertyChanged
        {
            public SqlPlayer Player { get; set; }

            public SqlContract CurrentContract { get; set; }

            public string TeamName { get; set; }

            public TypeLeague TypeLeague { get; set; }            

            public TypeShortListStatus Status { get; set; }
            /// <summary>
            /// The status enum's name is the localization key, so FREE_AGENT is looked up under
            /// "FREE_AGENT".
            /// </summary>
            public string StringStatus { get { return new LocalizedString(Status.ToString()).ToString(); } }

            public ushort ScoutDay { get; set; }
            public ushort ScoutSeason { get; set; }
            /// <summary>
            /// Day 12 of season 3 reads as "12, 3".
            /// </summary>
            public string ScoutDate { get { return ScoutDay + ", " + ScoutSeason; } }
        }

        /// <summary>
        /// The row moves from the to-scout list to the being-scouted list only when ScoutListCommon
        /// accepts the player; otherwise nothing changes and no event fires.
        /// </summary>
        public void AddToScout(ScoutPlayerRow player)
        {
            if (ScoutListCommon.Instance.AddToScout(player.Player.Id))
            {
                RemovePlayerFromList(player.Player.Id, ToScoutGridList);
                BeingScoutedGridList.Add(player);
                if (OnScoutListModified != null)
                    OnScoutListModified();
            }
        }

        public void ScoutLater(ScoutPlayerRow player)
        {
            // Because of the short circuit, BeingScoutedGridList is searched only when the row was
            // not found in ScoutedGridList.
            if (!RemovePlayerFromList(player.Player.Id, ScoutedGridList))
                RemovePlayerFromList(player.Player.Id, BeingScoutedGridList);
            ToScoutGridList.Add(player);
            // Unlike AddToScout, the rows here move before ScoutListCommon is told and do not
            // depend on its answer.
            ScoutListCommon.Instance.AddToScoutList(player.Player.Id);
            if (OnScoutListModified != null)
                OnScoutListModified();
        }

        public void RemoveFromScout(ScoutPlayerRow player)
        {
            if (!RemovePlayerFromList(player.Player.Id, ScoutedGridList))
                RemovePlayerFromList(player.Player.Id, BeingScoutedGridList);
            // The to-scout list is searched as well, so the row leaves whichever lists hold it.
            RemovePlayerFromList(player.Player.Id, ToScoutGridList);
            ScoutListCommon.Instance.RemoveFromScout(player.Player.Id);
            if (OnScoutListModified != null)
                OnScoutListModified();
        }
       
        /// <summary>
        /// Removes only the first row with the given player id and returns whether one was found.
        /// </summary>
        public bool RemovePlayerFromList(UInt64 playerID, ObservableCollection<ScoutPlayerRow> list)
        {
            int i = 0;
            foreach (ScoutPlayerRow player in list)
            {
                if (player.Player.Id == playerID)
                {
                    list.RemoveAt(i);
                    // Returning right after RemoveAt stops the foreach from advancing over the
                    // changed collection, which would throw InvalidOperationException.
                    return true;
                }
                ++i;
            }
            return false;
        }
    }
}
