/*
 * Keeps one shared, data-bound model of a team's draft: the shortlist of draft players, the player
 * types the team has chosen, the team's own players for comparison, and the draft mode. Init
 * starts a chain of queries. The team's players fill ComparaisonList, then LoadDraftPlayer fetches
 * the shortlist, and its completion fetches the chosen types, whose completion picks the mode,
 * stops the waiting indicator and fires OnDraftModified. Add, remove and mode-switch requests each
 * send one write and reload the shortlist through that same chain on success, so the bound
 * properties refresh there. Completion handlers share the pending callbacks and _endInitMode.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using DataBaseLite;
using Client.DataView;
using System.ComponentModel;
using Server.Sql.Filter;
using Client.Utils;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Join;

namespace Client.Pages.Draft
{
    public class DraftSharedView :
        DataView.DataView
    {
        #region Delegate
        public delegate void CallBackComplete();
        public delegate void CallbackComplete();

        #endregion

        #region Fields

        /// <summary>
        /// Numeric values matter because the mode is chosen through int casts in
        /// _SelectInfoDraftTeamPlayerTypeCompleted. SIMPLE_DRAFT = 0 is also what an unassigned
        /// DraftMode field holds.
        /// </summary>
        public enum DraftMode { SIMPLE_DRAFT = 0, NORMAL_DRAFT = 1, };

        static DraftSharedView _instance;
        SqlDictionaryPlayerJoin _shortList;
        SqlDictionaryInfoDraftTeamPlayerType _infoDraftTeamPlayerTypeDic;
        DisplayField _comparePlayer;
        ObservableCollection<DisplayField> _comparaisonList;
        /// <summary>
        /// Records the mode named by the last successful switch, for the case where both the
        /// shortlist and the chosen types come back empty. Until a switch succeeds it stays at its
        /// default, SIMPLE_DRAFT.
        /// </summary>
        DraftMode _endInitMode;
        DraftMode _selectedMode;
        /// <summary>
        /// Hold one pending callback each; a new add or remove request overwrites the previous one
        /// before its completion has run.
        /// </summary>
        public CallbackComplete m_AddCallbacks = null;
        public CallbackComplete m_RemoveCallback = null;
        public CallbackComplete OnDraftModified = null;
        
        SelectPlayerJoinDraftList selectPlayerJoinDraftList = new SelectPlayerJoinDraftList();
        SelectInfoDraftTeamPlayerType selectInfoDraftTeamPlayerType = new SelectInfoDraftTeamPlayerType();
        InsertInfoDraftTeamPlayer insertInfoDraftTeamPlayer = new InsertInfoDraftTeamPlayer();
        DeleteInfoDraftTeamPlayer deleteInfoDraftTeamPlayer = new DeleteInfoDraftTeamPlayer();
        DeleteTeamInfoDraftTeamPlayer deleteTeamInfoDraftTeamPlayer = new DeleteTeamInfoDraftTeamPlayer();
        DeleteTeamInfoDraftTeamPlayerType deleteTeamInfoDraftTeamPlayerType = new DeleteTeamInfoDraftTeamPlayerType();
        SelectPlayer selectPlayer = new SelectPlayer();

        #endregion

        #region Properties

        /// <summary>
        /// Created on first access; every caller then shares this one instance, its cached lists
        /// and its pending callbacks.
        /// </summary>
        public static DraftSharedView Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DraftSharedView();
                }
                return _instance;
            }
        }
        public ParameterLocalizedList<DraftMode> DraftModes { get; private set; }

        /// <summary>
        /// The getter returns NORMAL_DRAFT whatever was assigned, and the setter stores
        /// NORMAL_DRAFT and raises the change notification for binding.
        /// </summary>
        public DraftMode SelectedMode
        {
            get { return DraftMode.NORMAL_DRAFT; }
            set
            {
                _selectedMode = DraftMode.NORMAL_DRAFT;
                RaisePropertyChanged("SelectedMode");
            }
        }
        public DisplayField ComparePlayer
        {
            get { return _comparePlayer; }
            set
            {
                _comparePlayer = value;
                RaisePropertyChanged("ComparePlayer");
            }
        }
        public ObservableCollection<DisplayField> ComparaisonList
        {
            get { return _comparaisonList; }
            set
            {
                _comparaisonList = value;
                RaisePropertyChanged("ComparaisonList");
            }
        }
        /// <summary>
        /// The setter raises no notification; the "ShortList" notification is raised when a reload
        /// completes.
        /// </summary>
        public SqlDictionaryPlayerJoin ShortList
        {
            get { return _shortList; }
            set
            {
                _shortList = value;
            }
        }

        /// <summary>
        /// Sorts by the Order of each player's SqlInfoDraftTeamPlayer join row, and returns null
        /// until a shortlist has been loaded. The query is deferred, so each enumeration reads the
        /// current dictionary and Order values.
        /// </summary>
        public System.Linq.IOrderedEnumerable<SqlPlayerJoin> OrderedShortList
        {
            get
            {
                if (this.ShortList == null)
                {
                    return null;
                }
                return
                    from player in this.ShortList.Data.Values
                    orderby (player.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlInfoDraftTeamPlayer)) as SqlInfoDraftTeamPlayer).Order
                    select player;
            }
        }
        public SqlDictionaryInfoDraftTeamPlayerType TypePlayerChoosed
        {
            get { return _infoDraftTeamPlayerTypeDic; }
        }
        #endregion

        #region Constructor

        private DraftSharedView()
        {
            
            // Query completions are wired only outside the designer, so in design mode results
            // arrive with no handler to process them.
            if (!DesignerProperties.GetIsInDesignMode (new System.Windows.DependencyObject()))
            {
                selectPlayerJoinDraftList.Completed += _SelectPlayerJoinDraftListCompleted;
                selectInfoDraftTeamPlayerType.Completed += _SelectInfoDraftTeamPlayerTypeCompleted;
                insertInfoDraftTeamPlayer.Completed += _InsertInfoDraftTeamPlayerCompleted;
                deleteInfoDraftTeamPlayer.Completed += _DeleteInfoDraftTeamPlayerCompleted;
                deleteTeamInfoDraftTeamPlayer.Completed += _DeleteTeamInfoDraftTeamPlayerCompleted;
                deleteTeamInfoDraftTeamPlayerType.Completed += _DeleteTeamInfoDraftTeamPlayerTypeCompleted;
            }

            ComparaisonList = new ObservableCollection<DisplayField>();
            this.DraftModes = new ParameterLocalizedList<DraftMode>();
            this.DraftModes.Fill();
        }

        #endregion
        #region Methods
        /// <summary>
        /// Entry point of the load chain; the waiting indicator started here is stopped only when
        /// the chain reaches the chosen-types result successfully.
        /// </summary>
        public void Init()
        {
            SqlFilterPlayer selectComparePlayer = new SqlFilterPlayer
            {                
                IdTeam = Identifier.Instance.IdTeam,
                IdWorld = Identifier.Instance.IdWorld,
            };
            LoadingManager.Instance.StartWaiting();
            // A fresh SelectPlayer is created each time, with its own handler, and the handler
            // unsubscribes itself after a successful result.
            this.selectPlayer = new SelectPlayer();
            this.selectPlayer.Completed += this._SelectPlayerCompleted;
            this.selectPlayer.DoWork(selectComparePlayer, this);
        }

        private void LoadDraftPlayer()
        {
            SqlFilterPlayerJoin selectPlayerJoin = new SqlFilterPlayerJoin();
            // Below day 4 the filter uses the team's league and Year 1. From day 4 on it moves to
            // the next TypeLeague value, with Year 1 if that is UNIVERSITY and 4 otherwise.
            if ((int)Identifier.Instance.Day < 4)
            {
                selectPlayerJoin.League = Identifier.Instance.TypeLeague;
                selectPlayerJoin.Year = 1;
            }
            else
            {
                selectPlayerJoin.League = Identifier.Instance.TypeLeague + 1;
                selectPlayerJoin.Year = (byte?)(selectPlayerJoin.League == TypeLeague.UNIVERSITY ? 1 : 4);
            }
            selectPlayerJoin.IdWorld = Identifier.Instance.IdWorld;
            selectPlayerJoin.IdTeamDraftList = Identifier.Instance.IdTeam;

            LoadingManager.Instance.StartWaiting();

            // A new query object per reload carries its own subscription; the completion reached
            // here is the one used by every reload.
            SelectPlayerJoinDraftList selectDraftList = new SelectPlayerJoinDraftList();
            if (!DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
            {
                selectDraftList.Completed += _SelectPlayerJoinDraftListCompleted;
            }

            selectDraftList.DoWork(selectPlayerJoin, this, Identifier.Instance.IdWorld);
        }

        /// <summary>
        /// Each branch asks for a Yes/No confirmation and runs the matching switch callback.
        /// </summary>
        public void OnChangeMode()
        {
            switch (SelectedMode)
            {
                case DraftMode.SIMPLE_DRAFT:
                    FootUsPage.CurrentPage.ShowMessageBox(DialBox.Buttons.YesNo, "DRAFT_WARNING_VERS_DRAFT_CLASSIQUE_TITRE", OnSwitchClassic, true);
                    break;
                case DraftMode.NORMAL_DRAFT:
                    FootUsPage.CurrentPage.ShowMessageBox(DialBox.Buttons.YesNo, "DRAFT_WARNING_VERS_DRAFT_SIMPLIFIEE_TITRE", OnSwitchSimple, true);
                    break;
            }
        }

        /// <summary>
        /// Deletes the team's chosen player types; on success _endInitMode becomes NORMAL_DRAFT and
        /// the shortlist reloads.
        /// </summary>
        void OnSwitchClassic ()
        {
            LoadingManager.Instance.StartWaiting();
            this.deleteTeamInfoDraftTeamPlayerType.DoWork(Identifier.Instance.IdTeam, this, Identifier.Instance.IdWorld);
        }
        /// <summary>
        /// Deletes the team's shortlisted players; on success _endInitMode becomes SIMPLE_DRAFT and
        /// the shortlist reloads.
        /// </summary>
        void OnSwitchSimple ()
        {
            LoadingManager.Instance.StartWaiting();
            this.deleteTeamInfoDraftTeamPlayer.DoWork(Identifier.Instance.IdTeam, this, Identifier.Instance.IdWorld);
        }
        /// <summary>
        /// ShortList must already be loaded. The new player is appended: with three players listed
        /// its Order is 4.
        /// </summary>
        public void AddToDraftlist(SqlPlayerJoin sqlPlayerToAdd, CallbackComplete callback = null)
        {
            this.m_AddCallbacks = callback;
            SqlInfoDraftTeamPlayer sqlInfoDraftTeamPlayer =
                new SqlInfoDraftTeamPlayer
                {
                    IdTeam = Identifier.Instance.IdTeam,
                    IdPlayer = sqlPlayerToAdd.Id,
                    Order = (byte)(this.ShortList.Data.Count + 1)
                };
            LoadingManager.Instance.StartWaiting();
            this.insertInfoDraftTeamPlayer.DoWork(sqlInfoDraftTeamPlayer, this, Identifier.Instance.IdWorld);
        }

        /// <summary>
        /// The player must be present in ShortList. If it has no SqlInfoDraftTeamPlayer row,
        /// nothing is sent and the callback is not stored.
        /// </summary>
        public void RemoveFromShortlist(SqlPlayerJoin sqlPlayerToRemove, CallbackComplete callback = null)
        {
            bool afterRemovedPlayer = false;
            ObservableCollection<SqlInfoDraftTeamPlayer> listPlayerToMove = new ObservableCollection<SqlInfoDraftTeamPlayer>();
            SqlInfoDraftTeamPlayer sqlInfoDraftRemovePlayer = this.ShortList.Data.Values.FirstOrDefault(obj => obj.Id == sqlPlayerToRemove.Id).SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlInfoDraftTeamPlayer)) as SqlInfoDraftTeamPlayer;
            if (sqlInfoDraftRemovePlayer != null)
            {
                this.m_RemoveCallback = callback;

                // Closes the gap left by the removal. With orders 1 to 4 and the player at 2
                // removed, the players at 3 and 4 are changed in memory to 2 and 3 and collected
                // for the same delete request.
                foreach (SqlPlayerJoin cplayer in this.OrderedShortList)
                {
                    if (afterRemovedPlayer == true)
                    {
                        SqlInfoDraftTeamPlayer sqlInfoDraftTeamPlayer = cplayer.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlInfoDraftTeamPlayer)) as SqlInfoDraftTeamPlayer;
                        sqlInfoDraftTeamPlayer.Order -= 1;
                        listPlayerToMove.Add(sqlInfoDraftTeamPlayer);
                    }
                    if (cplayer.Id == sqlPlayerToRemove.Id)
                    {
                        afterRemovedPlayer = true;
                    }
                }
                LoadingManager.Instance.StartWaiting();
                this.deleteInfoDraftTeamPlayer.DoWork(sqlInfoDraftRemovePlayer, listPlayerToMove.ToList<SqlInfoDraftTeamPlayer>(), this, Identifier.Instance.IdWorld);
            }
        }

        #endregion

        #region Events

        #region Check
        private void _SelectPlayerCompleted(object sender, SelectPlayerCompletedEventArgs e)
        {
            // The first check takes the event args and the view, the second the result itself;
            // both must pass before the lists are touched.
            if (DBError.CheckDBResult(e, this) && DBError.CheckDBResult(e.Result))
            {
                this.selectPlayer.Completed -= this._SelectPlayerCompleted;
                // Replaces the comparison list with one DisplayField per player of the team, then
                // continues the chain with the draft list.
                ComparaisonList.Clear();
                foreach(SqlPlayer player in e.Result.Data.Values)
                {
                    ComparaisonList.Add(new DisplayField(player));
                }
                this.LoadDraftPlayer();
            }
        }

        private void _SelectPlayerJoinDraftListCompleted(object sender, SelectPlayerJoinDraftListCompletedEventArgs e)
        {
            if (DBError.CheckDBResult(e, this) && DBError.CheckDBResult(e.Result))
            {
                _shortList = e.Result;
                // Marks each shortlisted player's MentalKnown flag from the shared scout list
                // before the change notification is raised.
                foreach (SqlPlayerJoin sqlPlayer in _shortList.Data.Values)
                    sqlPlayer.MentalKnown = ScoutListCommon.Instance.IsScouted(sqlPlayer.Id);
                SqlFilterInfoDraftTeamPlayerType _selectInfoDraftTeamPlayerType = new SqlFilterInfoDraftTeamPlayerType() { IdTeam = Identifier.Instance.IdTeam };
                // The chosen-types query is started before the "ShortList" notification, and its
                // completion finishes the load chain.
                this.selectInfoDraftTeamPlayerType.DoWork(_selectInfoDraftTeamPlayerType, this, Identifier.Instance.IdWorld);
                this.RaisePropertyChanged("ShortList");
            }
        }

        private void _SelectInfoDraftTeamPlayerTypeCompleted(object sender, SelectInfoDraftTeamPlayerTypeCompletedEventArgs e)
        {
            if (DBError.CheckDBResult(e, this) && DBError.CheckDBResult(e.Result))
            {
                this._infoDraftTeamPlayerTypeDic = e.Result;
                RaisePropertyChanged("TypePlayerChoosed");

                // If both lists are empty, the value comes from _endInitMode. An empty shortlist
                // with chosen types gives SIMPLE_DRAFT, and a non-empty shortlist gives
                // NORMAL_DRAFT. For example, after a switch to simple mode deletes the shortlist
                // with no types stored, the value is SIMPLE_DRAFT.
                SelectedMode = (DraftMode)(
                    this._shortList.Data.Count == 0 && this._infoDraftTeamPlayerTypeDic.Data.Count == 0 ?
                    (int)this._endInitMode :
                    _shortList.Data.Count == 0 ? (int)DraftMode.SIMPLE_DRAFT : (int)DraftMode.NORMAL_DRAFT);
                LoadingManager.Instance.StopWaiting();
            }

            // Runs whether or not the result passed the checks, so listeners are notified on
            // failed loads too.
            if (this.OnDraftModified != null)
                this.OnDraftModified();
        }

        private void _InsertInfoDraftTeamPlayerCompleted(object sender, InsertInfoDraftTeamPlayerCompletedEventArgs e)
        {
            if (DBError.CheckDBResult(e, this))
            {
                // Reloading on success renumbers nothing; it refreshes ShortList so
                // OrderedShortList shows the inserted Order.
                LoadDraftPlayer(); 
            }        
            // The callback runs even when the insert failed, and is cleared so a later add does
            // not invoke it again.
            if (this.m_AddCallbacks != null)
            {
                m_AddCallbacks();
            }
            this.m_AddCallbacks = null;
        }

        private void _DeleteInfoDraftTeamPlayerCompleted(object sender, DeleteInfoDraftTeamPlayerCompletedEventArgs e)
        {
            if (DBError.CheckDBResult(e, this))
            {
                LoadDraftPlayer();
            }
            // As with inserts, the callback runs whatever the delete result and is then cleared.
            if (this.m_RemoveCallback != null)
            {
                m_RemoveCallback();
            }
            this.m_RemoveCallback = null;
        }

        private void _DeleteTeamInfoDraftTeamPlayerTypeCompleted(object sender, DeleteTeamInfoDraftTeamPlayerTypeCompletedEventArgs e)
        {
            if (DBError.CheckDBResult(e, this))
            {
                this._endInitMode = DraftMode.NORMAL_DRAFT;
                LoadDraftPlayer();
            }
        }

        private void _DeleteTeamInfoDraftTeamPlayerCompleted(object sender, DeleteTeamInfoDraftTeamPlayerCompletedEventArgs e)
        {
            if (DBError.CheckDBResult(e, this))
            {
                this._endInitMode = DraftMode.SIMPLE_DRAFT;
                LoadDraftPlayer();
            }
        }
        #endregion

        #endregion
    }
}
