/*
 * Drives the player-search page: it requests free agents, transferable players, the team's
 * shortlist and per-position player counts, turns each result into bindable rows, and keeps the
 * team's shortlist in step with the server. UpdatePlayerList works only while PageShowed is true;
 * its Completed handlers fill PlayerRowList, copy it into Players or Players2 through
 * CopyListToModified, and colour each player by rank against the position totals in
 * UpdatePlayerPastille. Both list handlers clear and refill the shared PlayerRowList, so it holds
 * whichever answer came back last. Shortlist clicks change ShortListCommon and
 * ModifiedPlayersDictionary at once, and a one-second timer later sends only the differences from
 * SynchronizedPlayersDictionary as add and remove batches. Shortlist rows get their State from
 * follow-up contract and news requests, and a scout counter capped by _maxScoutCount decides which
 * rows may be scouted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using Client.Utils;
using DataBaseLite;
using static DataBaseLite.ProviderLite;
using System.Windows.Threading;
using Server.Sql.Object;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Join;
using System.Linq;

namespace Client.DataView
{
    /// <summary>
    /// View model for the search page; every property change goes through RaisePropertyChanged so
    /// the bound XAML refreshes.
    /// </summary>
    public class SearchPlayersView : DataView
    {
        #region Private members
        // 1 if in shortlist, 0 if not

        Dictionary<ulong, bool> ModifiedPlayersDictionary;
        /// <summary>
        /// ModifiedPlayersDictionary holds each loaded player's shortlist flag as the user last set
        /// it, and SynchronizedPlayersDictionary holds the flag last sent to the server. Both are
        /// rebuilt from PlayerRowList in CopyListToModified, and SendAddRemoveFromShortList sends
        /// only the keys where the two disagree.
        /// </summary>
        Dictionary<ulong, bool> SynchronizedPlayersDictionary;

        /// <summary>
        /// Per-position player counts used as divisors in UpdatePlayerPastille. They start at 200
        /// (50 for P and K) until onSelectPlayerTypeCountCompleted replaces them, and
        /// UpdatePlayerList treats totalQB still at 200, or at 0, as a sign that the counts must be
        /// requested again.
        /// </summary>
        private int totalQB = 200;
        private int totalHB = 200;
        private int totalFB = 200;
        private int totalTE = 200;
        private int totalWR = 200;
        private int totalC = 200;
        private int totalG = 200;
        private int totalT = 200;
        /// <summary>
        /// onSelectPlayerTypeCountCompleted does not assign this field, so NT players are always
        /// ranked against 200.
        /// </summary>
        private int totalNT = 200;
        private int totalDT = 200;
        private int totalDE = 200;
        private int totalMLB = 200;
        private int totalOLB = 200;
        private int totalCB = 200;
        private int totalSS = 200;
        private int totalFS = 200;
        private int totalP = 50;
        private int totalK = 50;

        // Display
        private SearchPlayersDisplayType m_DisplayConstraint = SearchPlayersDisplayType.NumericCharacteristic;
        /// <summary>
        /// Derived from m_DisplayConstraint by ManageDisplayConstraint; both start on the numeric
        /// choice, so they agree before anything is set.
        /// </summary>
        private PlayerCarac.DisplayType m_DisplayConstraintConverted = PlayerCarac.DisplayType.Numeric;

        // Player
        private SelectPlayer selectPlayer = new SelectPlayer();

        // Shortlist
        private SelectPlayerShortList selectPlayerShortList = new SelectPlayerShortList();

        // Contract 
        private SelectContract selectContract = new SelectContract();

        // Transfer 
        private SelectPlayerTransferable selectPlayerTransferable = new SelectPlayerTransferable();

        // Scout 
        private SelectPlayerScouted selectPlayerScouted = new SelectPlayerScouted();

        /// <summary>
        /// A request object kept apart from selectPlayer, so single-player matchup answers never
        /// pass through SelectPlayerCompleted or touch the search lists.
        /// </summary>
        private SelectPlayer selectPlayerMatchup = new SelectPlayer();

        // Other
        private CommonView _commonView = CommonView.Instance;
        private ToolTipView _toolTipView = ToolTipView.Instance;
        private SqlPlayer _MatchupSQLPlayer = new SqlPlayer();

        // Property
        private ObservableCollection<PlayerRow> _playersRowList = new ObservableCollection<PlayerRow>();
        /// <summary>
        /// Filled from PlayerRowList by CopyListToModified: m_Players after a free-agent load (type
        /// 1), m_Players2 after a transferable load (type 2), so each list survives the other load
        /// even though PlayerRowList is shared.
        /// </summary>
        private ObservableCollection<SqlPlayer> m_Players = new ObservableCollection<SqlPlayer>();
        private ObservableCollection<SqlPlayer> m_Players2 = new ObservableCollection<SqlPlayer>();
        /// <summary>
        /// Holds the players returned by the latest SelectPlayerMatchupWithID call.
        /// </summary>
        private ObservableCollection<SqlPlayer> m_playerMatchup = new ObservableCollection<SqlPlayer>();

        private Player_Type _playerType1;
        private TypePlayerStatus _status1;
        private TypeLeague _currentLeague;
        /// <summary>
        /// Each of these two collections holds at most one PlayerTypeNumber: its handler clears it
        /// and adds the single result, the first for free agents and the second for transferable
        /// players.
        /// </summary>
        private ObservableCollection<PlayerTypeNumber> _playerTypeNumber;
        private ObservableCollection<PlayerTypeNumber> _playerTypeNumber2;
        private ObservableCollection<ShortListRow> _shortListRowList;

        /// <summary>
        /// Batches shortlist clicks: the first click of a burst starts it, and its Tick handler
        /// stops it before sending.
        /// </summary>
        private DispatcherTimer _AddRemoveTimer;

        /// <summary>
        /// Last shortlist answer; SelectNewsCompleted reads it to learn whether a signed player now
        /// belongs to this team.
        /// </summary>
        private SqlDictionaryPlayerJoin _dicPlayerJoin;

        /// <summary>
        /// Number of shortlist rows marked ToScout. ChangeScout keeps it between 0 and
        /// _maxScoutCount, which GotPurchase sets to 6 with the search pack and back to 2
        /// otherwise.
        /// </summary>
        private int _currentScoutCount;
        private int _maxScoutCount = 2;
        private uint _scoutsDayLeft;
        #endregion

        #region Public accessors
        /// <summary>
        /// Difference levels of information about a player.
        /// Differences are about the way the player characteristics are shown
        /// </summary>
        public enum SearchPlayersDisplayType
        {
            LetterCharacteristic,
            NumericCharacteristic
        }

        /// <summary>
        /// Available display (player characteristics) according to the knowledge of a player
        /// </summary>
        public ParameterLocalizedList<SearchPlayersDisplayType> AvailableDisplay { private set; get; }

        /// <summary>
        /// Display characteristic constraint
        /// </summary>
        public SearchPlayersDisplayType DisplayConstraint
        {
            get { return m_DisplayConstraint; }
            // A new value notifies bindings and then derives DisplayConstraintConverted, so grids
            // switch between letters and numbers; assigning the current value does nothing.
            set
            {
                if (m_DisplayConstraint != value)
                { 
                    m_DisplayConstraint = value;
                    RaisePropertyChanged("DisplayConstraint");
                    ManageDisplayConstraint();
                }
            }
        }

        /// <summary>
        /// Display characteristic (PlayerCarac.DiplayType) constraint
        /// </summary>
        public PlayerCarac.DisplayType DisplayConstraintConverted
        {
            get { return m_DisplayConstraintConverted; }
            set
            {
                // The equality check keeps ManageDisplayConstraint from raising PropertyChanged
                // when it writes the value already held.
                if (m_DisplayConstraintConverted != value)
                {
                    m_DisplayConstraintConverted = value;
                    RaisePropertyChanged("DisplayConstraintConverted");
                }
            }
        }

        public CommonView CommonView
        {
            get { return _commonView; }
            set { _commonView = value; }
        }
        public ToolTipView ToolTipView
        {
            get { return _toolTipView; }
            set { _toolTipView = value; }
        }

        /// <summary>
        /// Observable collection used to bind player rows of ListView in XAML.
        /// Rows will be notified as added or deleted to the collection.
        /// This collection is filled when calling UpdatePlayerList.
        /// Set managed carefully since it is also called when loading XAML.
        /// </summary>
        public ObservableCollection<PlayerRow> PlayerRowList
        {
            get { return _playersRowList; }
            // Unlike the other collection properties, this setter raises PropertyChanged even when
            // the same instance is assigned again.
            set {
                _playersRowList = value;
                RaisePropertyChanged("PlayerRowList");
            }
        }
        
        /// <summary>
        /// Player list
        /// </summary>
        public ObservableCollection<SqlPlayer> Players
        {
            get { return m_Players; }
            set
            {
                // Only assigning a different collection raises PropertyChanged here; Clear and Add
                // on the existing collection reach the UI through the collection's own change
                // notifications.
                if (m_Players != value)
                {
                    m_Players = value;
                    RaisePropertyChanged("Players");
                }
            }
        }

        /// <summary>
        /// Player list
        /// </summary>
        public ObservableCollection<SqlPlayer> Players2
        {
            get { return m_Players2; }
            set
            {
                if (m_Players2 != value)
                {
                    m_Players2 = value;
                    RaisePropertyChanged("Players2");
                }
            }
        }

        /// <summary>
        /// Player matchup
        /// </summary>
        public ObservableCollection<SqlPlayer> PlayerMatchup
        {
            get { return m_playerMatchup; }
            set
            {
                if (m_playerMatchup != value)
                {
                    m_playerMatchup = value;
                    RaisePropertyChanged("PlayerMatchup");
                }
            }
        }

        /// <summary>
        /// Loads a single player for the matchup display
        /// </summary>
        /// <param name="playerID"></param>
        public void SelectPlayerMatchupWithID(ulong playerID)
        {
            // The previous request object is unhooked before it is replaced, so a late answer to
            // an earlier matchup request can no longer overwrite PlayerMatchup; only the newest
            // request reports back.
            selectPlayerMatchup.Completed -= SelectPlayerMatchupCompleted;
            selectPlayerMatchup = new SelectPlayer();
            selectPlayerMatchup.Completed += new EventHandler<SelectPlayerCompletedEventArgs>(SelectPlayerMatchupCompleted);

            selectPlayerMatchup.DoWork(new SqlFilterPlayer { Id = playerID, IdWorld = Identifier.Instance.IdWorld }, this);
        }
        #endregion

        #region Public 
        public delegate void CallbackComplete();
        /// <summary>
        /// Both events are raised at the end of their load handler whether or not the load
        /// succeeded, so listeners always hear back.
        /// </summary>
        public event CallbackComplete OnGetFreeAgentsComplete;
        public event CallbackComplete OnGetTransferableComplete;

        /// <summary>
        /// While false, UpdatePlayerList sends no requests at all.
        /// </summary>
        public bool PageShowed;

        public Player_Type PlayerType1
        {
            get
            {
                return _playerType1;
            }
            set
            {
                _playerType1 = value;
                RaisePropertyChanged("PlayerType1");
            }
        }

        public TypePlayerStatus Status1
        {
            get
            {
                return _status1;
            }
            set
            {
                _status1 = value;
                RaisePropertyChanged("Status1");
            }
        }
       
        public TypeLeague CurrentLeague
        {
            get { return _currentLeague; }
            set
            {
                _currentLeague = value;

                RaisePropertyChanged("CurrentLeague");
            }
        }

        public ObservableCollection<PlayerTypeNumber> PlayerTypeNumber
        {
            get
            {
                return _playerTypeNumber;
            }
            set
            {
                _playerTypeNumber = value;

                RaisePropertyChanged("PlayerTypeNumber");
            }
        }

        public ObservableCollection<PlayerTypeNumber> PlayerTypeNumber2
        {
            get
            {
                return _playerTypeNumber2;
            }
            set
            {
                _playerTypeNumber2 = value;

                RaisePropertyChanged("PlayerTypeNumber2");
            }
        }

        public ParameterLocalizedList<Player_Type> ListPlayerType
        {
            get;
            set;
        }

        public ParameterLocalizedList<TypePlayerStatus> ListStatus
        {
            get;
            set;
        }

        public ObservableCollection<ShortListRow> ShortListRowList
        {
            get
            {
                return _shortListRowList;
            }
            set
            {
                _shortListRowList = value;
                RaisePropertyChanged("ShortListRowList");
            }
        }

        /// <summary>
        /// Set by GotPurchase from the search-pack purchase; it is left unchanged when no such
        /// purchase applies.
        /// </summary>
        public uint ScoutsDayLeft
        {
            get
            {
                return _scoutsDayLeft;
            }
            set
            {
                _scoutsDayLeft = value;
                RaisePropertyChanged("ScoutsDayLeft");
            }
        }
        #endregion

        #region Ctor
        /// <summary>
        /// Sets the combo defaults, builds the position and status choices, wires the shortlist
        /// timer and, outside the designer, hooks the Completed handlers of the request objects.
        /// </summary>
        public SearchPlayersView()
        {
            AvailableDisplay = new ParameterLocalizedList<SearchPlayersDisplayType>();
            // Runs first so PlayerType1, Status1 and CurrentLeague hold PlayerType_None,
            // FREE_AGENT and PRO before any list is built.
            InitCombo();

            ListPlayerType = new ParameterLocalizedList<Player_Type>();
            PlayerTypeNumber = new ObservableCollection<PlayerTypeNumber>();
            PlayerTypeNumber2 = new ObservableCollection<PlayerTypeNumber>();
            // Walks the enum range from ALL to P and leaves out NT, so NT is never offered as a
            // filter choice.
            for (Player_Type i = Player_Type.None; i <= Player_Type.P; ++i)
                if(i != Player_Type.NT)
                    ListPlayerType.Add(new ParameterLocalized(i));
            ListStatus = new ParameterLocalizedList<TypePlayerStatus>();
            ListStatus.Fill();

            _AddRemoveTimer = new DispatcherTimer();
            // TimeSpan(0,0,1) is one second: shortlist changes are sent one second after the first
            // click of a burst.
            _AddRemoveTimer.Interval = new TimeSpan(0,0,1);
            _AddRemoveTimer.Tick += new EventHandler(SendAddRemoveFromShortList);

            ModifiedPlayersDictionary = new Dictionary<ulong, bool>();
            SynchronizedPlayersDictionary = new Dictionary<ulong, bool>();

            // In the XAML designer no handlers are hooked, so design-time instances never react to
            // request results.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                selectPlayer.Completed += new EventHandler<SelectPlayerCompletedEventArgs>(SelectPlayerCompleted);

                selectPlayerShortList.Completed += new EventHandler<SelectPlayerShortListCompletedEventArgs>(SelectPlayerShortListCompleted);

                selectContract.Completed += new EventHandler<SelectContractCompletedEventArgs>(SelectContractCompleted);

                selectPlayerTransferable.Completed += new EventHandler<SelectPlayerTransferableCompletedEventArgs>(_SelectPlayerTransferableCompleted);

                selectPlayerScouted.Completed += new EventHandler<SelectPlayerScoutedCompletedEventArgs>(_SelectPlayerScoutedCompleted);

                selectPlayerMatchup.Completed += new EventHandler<SelectPlayerCompletedEventArgs>(SelectPlayerMatchupCompleted);
            }
        }
        #endregion

        private void SelectPlayerMatchupCompleted(object sender, SelectPlayerCompletedEventArgs e)
        {
            // Only a result accepted by DBError.CheckDBResult is used; otherwise PlayerMatchup
            // keeps its previous content.
            if (DBError.CheckDBResult(e, this))
            {
                foreach (SqlPlayer player in e.Result.Data.Values)
                {
                    // Here mental data counts as known for the manager's own players too, whereas
                    // the search lists grant it only through scouting.
                    player.MentalKnown = player.IdTeam == Identifier.Instance.IdTeam || ScoutListCommon.Instance.IsScouted(player.Id);
                    UpdatePlayerPastille(player);
                }

                // A new collection is assigned so the setter raises PlayerMatchup for the
                // bindings.
                PlayerMatchup = new ObservableCollection<SqlPlayer>(e.Result.DataList);
            }
        }

        /// <summary>
        /// Resets the scout counter before the shortlist reload, because
        /// SelectPlayerShortListCompleted counts in-progress scouts again through ChangeScout; it
        /// also limits the display choice to letters until AddNumericChoice is called.
        /// </summary>
        public void Init()
        {
            _currentScoutCount = 0;
            ShortListRowList = new ObservableCollection<ShortListRow>();
            AvailableDisplay.Clear();
            AvailableDisplay.Add(new ParameterLocalized(SearchPlayersDisplayType.LetterCharacteristic));
            // The grids' Save (SaveManager.ExportDataGridSqlPlayer) needs the player type table.
            ServerData.Instance.SelectPlayerTypeTable(table => { });
            // The rows read the team's scout rows (scout state, mental data known): they are read
            // first, as Play's read may not be back yet.
            ScoutListCommon.Instance.GetScoutedPlayerList(list =>
            {
                // The shortlist request is filtered by the currently chosen position and season,
                // and the search lists are reloaded right after it is sent.
                selectPlayerShortList.DoWork(new SqlFilterPlayerJoin { ShortListIdTeam = (uint)Identifier.Instance.IdTeam, StatSaison = Identifier.Instance.Season, IdPlayerType = PlayerType1 }, this, Identifier.Instance.IdWorld);
                UpdatePlayerList();
            });
        }

        /// <summary>
        /// Replaces the display choices with both letters and numbers; a later Init puts back
        /// letters only.
        /// </summary>
        public void AddNumericChoice()
        {
            AvailableDisplay.Clear();
            AvailableDisplay.Add(new ParameterLocalized(SearchPlayersDisplayType.LetterCharacteristic));
            AvailableDisplay.Add(new ParameterLocalized(SearchPlayersDisplayType.NumericCharacteristic));
        }

        /// <summary>
        /// Convert SearchPlayersDisplayType to PlayerCarac.DisplayType
        /// </summary>
        private void ManageDisplayConstraint()
        {
            // Maps the page's choice to the grid's type, e.g. LetterCharacteristic gives
            // PlayerCarac.DisplayType.Letter; any other value leaves DisplayConstraintConverted
            // unchanged.
            switch (DisplayConstraint)
            {
                case SearchPlayersDisplayType.LetterCharacteristic:
                    DisplayConstraintConverted = PlayerCarac.DisplayType.Letter;
                    break;

                case SearchPlayersDisplayType.NumericCharacteristic:
                    DisplayConstraintConverted = PlayerCarac.DisplayType.Numeric;
                    break;
            }
        }

        /// <summary>
        /// Resets the filters to every position, free agents and the PRO league.
        /// </summary>
        public void InitCombo()
        {
            PlayerType1 = Player_Type.None;
            Status1 = TypePlayerStatus.FREE_AGENT;
            CurrentLeague = TypeLeague.PRO;
        }

        /// <summary>
        /// Sends up to five requests at once: position counts (only when not loaded yet), free
        /// agents and their counts, transferable players and their counts. Each list request
        /// replaces its request object after unhooking the old one, so an answer to an earlier call
        /// cannot refill the lists.
        /// </summary>
        public void UpdatePlayerList()
        {
            if (PageShowed)
            {
                // StartWaiting is called here and again before each list request; the matching
                // StopWaiting calls happen in the Completed handlers.
                LoadingManager.Instance.StartWaiting();

                // Example: at start totalQB is 200, so counts are requested; once
                // onSelectPlayerTypeCountCompleted stores, say, 143, later calls skip this
                // request.
                if (totalQB == 200 || totalQB == 0) // refresh
                {
                    GetPlayerTypeNumber gptn = new GetPlayerTypeNumber();
                    gptn.Completed += new System.EventHandler<GetPlayerTypeNumberCompletedEventArgs>
                    (onSelectPlayerTypeCountCompleted);
                    // Filtered only by world and league, so the totals cover every position
                    // regardless of PlayerType1.
                    gptn.DoWork(new SqlFilterPlayerJoin { IdWorld = Identifier.Instance.IdWorld, League = CurrentLeague }, this);
                }

                // FreeAgent    
                SqlFilterPlayer filPlayer = new SqlFilterPlayer
                {
                    IdTeam = 0,
                    IdWorld = Identifier.Instance.IdWorld,
                    League = CurrentLeague,
                } ;

                // Player_Type.None means every position, so no position filter is set.
                if (PlayerType1 != Player_Type.None)
                    filPlayer.IdPlayerType = PlayerType1;

                LoadingManager.Instance.StartWaiting();
                selectPlayer.Completed -= SelectPlayerCompleted;
                selectPlayer = new SelectPlayer();
                selectPlayer.Completed += new EventHandler<SelectPlayerCompletedEventArgs>(SelectPlayerCompleted);
                selectPlayer.DoWork(filPlayer, this);

                GetPlayerTypeNumber gptn2 = new GetPlayerTypeNumber();
                gptn2.Completed += new System.EventHandler<GetPlayerTypeNumberCompletedEventArgs>
                (_GetPlayerTypeNumberCompleted);
                // Counts restricted to players without a team, shown through PlayerTypeNumber.
                gptn2.DoWork(new SqlFilterPlayerJoin { IdTeam = 0, IdWorld = Identifier.Instance.IdWorld, League = CurrentLeague }, this);

                // Transferable
                SqlFilterPlayerJoin filPlayer2 = new SqlFilterPlayerJoin
                {
                    IdWorld = Identifier.Instance.IdWorld,
                    League = CurrentLeague,
                    IsTransfer = false,
                };
                // Same position rule as the free-agent filter.
                if (PlayerType1 != Player_Type.None)
                    filPlayer2.IdPlayerType = PlayerType1;

                LoadingManager.Instance.StartWaiting();
                selectPlayerTransferable.Completed -= _SelectPlayerTransferableCompleted;
                selectPlayerTransferable = new SelectPlayerTransferable();
                selectPlayerTransferable.Completed += new EventHandler<SelectPlayerTransferableCompletedEventArgs>(_SelectPlayerTransferableCompleted);
                selectPlayerTransferable.DoWork(filPlayer2, this);

                GetPlayerTypeNumber gptn3 = new GetPlayerTypeNumber();
                gptn3.Completed += new System.EventHandler<GetPlayerTypeNumberCompletedEventArgs>
                (_GetPlayerTypeNumberCompleted2);
                // Counts under the same non-team filter as the transferable list, shown through
                // PlayerTypeNumber2.
                gptn3.DoWork(new SqlFilterPlayerJoin { IdWorld = Identifier.Instance.IdWorld, League = CurrentLeague, IsTransfer = false }, this);
            }
        }

        public void UpdateOnePlayerShortList(ulong idPlayer)
        {
            // Refreshes one row's shortlist flag from ShortListCommon; if no row has that id,
            // nothing changes.
            PlayerRow pr = PlayerRowList.FirstOrDefault(item => item.Player.Id == idPlayer);
            if (pr != null)
            {
                pr.IsInShortList = ShortListCommon.Instance.IsInShortList(idPlayer);
            }
        }

        private void CallbackShortList()
        {
            UpdatePlayerList();
        }

        /// <summary>
        /// Stores the per-position totals used by UpdatePlayerPastille; on a rejected result the
        /// previous totals stay.
        /// </summary>
        private void onSelectPlayerTypeCountCompleted(object sender, GetPlayerTypeNumberCompletedEventArgs e)
        {
            if (!DBError.CheckDBResult(e, this))
                return;
            totalQB = e.Result.QB;
            totalHB = e.Result.HB;
            totalFB = e.Result.FB;
            totalTE = e.Result.TE;
            totalWR = e.Result.WR;
            totalC = e.Result.C;
            totalG = e.Result.G;
            totalT = e.Result.T;
            totalDT = e.Result.DT;
            totalDE = e.Result.DE;
            totalMLB = e.Result.MLB;
            totalOLB = e.Result.OLB;
            totalCB = e.Result.CB;
            totalSS = e.Result.SS;
            totalFS = e.Result.FS;
            totalP = e.Result.P;
            totalK = e.Result.K;

            // Players already shown were coloured against the old totals, so each one is coloured
            // again.
            foreach (SqlPlayer sqlPlayer in this.Players)
            {
                UpdatePlayerPastille(sqlPlayer);
            }

            // Asks WPF to re-evaluate CanExecute on commands, as their state may depend on the new
            // data.
            CommandManager.InvalidateRequerySuggested();
        }

        private void SelectPlayerCompleted(object sender, SelectPlayerCompletedEventArgs e)
        {
            if(DBError.CheckDBResult(e, this))
            {
                // The shared row list is emptied before the free-agent rows are added, dropping
                // any transferable rows it held.
                PlayerRowList.Clear();

                foreach (SqlPlayer player in e.Result.Data.Values)
                {
                    // Hides first-year players until day 4: with Year 1 and Day 3 the player is
                    // skipped, from Day 4 on it is listed.
                    if (!(player.Year == 1 && (int)Identifier.Instance.Day < 4))
                    {
                        // In the search lists mental data is known only for scouted players.
                        player.MentalKnown = ScoutListCommon.Instance.IsScouted(player.Id);

                        bool isInShortList = ShortListCommon.Instance.IsInShortList(player.Id);
                        PlayerRow playerRow = new PlayerRow(AddToShortList, RemoveFromShortList) { Player = player, TypeLeague = player.TypeLeague.Value, IsInShortList = isInShortList, IsBeingScouted = ScoutListCommon.Instance.IsBeingScouted(player.Id) };
                        PlayerRowList.Add(playerRow);  
                    }
                }

                // The argument picks which list the rows are mirrored into: 1 for Players (free
                // agents), 2 for Players2 (transferable), 3 for neither (scouted). Any changes
                // not yet sent are sent first, then both dictionaries are reset to the loaded
                // state.
                CopyListToModified(1);

                LoadingManager.Instance.StopWaiting();
            }
            // Raised even when the result was rejected, so waiting callers are always released.
            if (OnGetFreeAgentsComplete != null)
                OnGetFreeAgentsComplete();
        }

        /// <summary>
        /// Check the state of a scout for a player
        /// </summary>
        /// <param name="IdPlayer"></param>
        /// <returns></returns>
        public TypeShortTypeScout GetTypeScout(ulong IdPlayer)
        {
            // In-progress is checked first, so a player both being scouted and already scouted
            // reports TYPESCOUT_INPROGRESS.
            if (ScoutListCommon.Instance.IsBeingScouted(IdPlayer))
                return TypeShortTypeScout.TYPESCOUT_INPROGRESS;

            if (ScoutListCommon.Instance.IsScouted(IdPlayer))
                return TypeShortTypeScout.TYPESCOUT_YES;

            return TypeShortTypeScout.TYPESCOUT_NO;
        }

        /// <summary>
        /// Rebuilds the shortlist rows, then asks for each player's contracts and news, whose
        /// handlers set the row's State afterwards.
        /// </summary>
        private void SelectPlayerShortListCompleted(object sender, SelectPlayerShortListCompletedEventArgs e)
        {
            if (DBError.CheckDBResult(e, this))
            {
                _dicPlayerJoin = e.Result;

                // Called before the rows are built, so the waiting indicator stops as soon as the
                // answer arrives.
                LoadingManager.Instance.StopWaiting();

                ShortListRowList.Clear();
                foreach (SqlPlayerJoin playerjoin in e.Result.Data.Values)
                {
                    // The join carries extra objects per player; each is found by exact runtime
                    // type, so a subclass of SqlPlayerMore would not match.
                    SqlPlayerMore sqlplayerMore = playerjoin.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlPlayerMore)) as SqlPlayerMore;

                    // An empty team name is what GetStatus reads as a free agent.
                    string teamname = "";
                    if (sqlplayerMore != null && sqlplayerMore.TeamName != null)
                        teamname = sqlplayerMore.TeamName;

                    SqlTransfert sqlTransfert = playerjoin.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlTransfert)) as SqlTransfert;

                    ShortListRow item = new ShortListRow {
                        Player = playerjoin,
                        CurrentContract = playerjoin.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlContract)) as SqlContract,
                        TeamName = teamname,

                        TypeLeague = new LocalizedString(playerjoin.TypeLeague.ToString()),
                        TypeScout = new LocalizedString(GetTypeScout(playerjoin.Id).ToString()),
                        Status = new LocalizedString(GetStatus(sqlTransfert, teamname).ToString()),
                        State = 0
                    };
                   
                    // if the scout is in progress (by someone else) then restrict me
                    if (item.TypeScout.ID != TypeShortTypeScout.TYPESCOUT_INPROGRESS.ToString())
                        item.ToScout = false;
                    // if changing the state on the item scout, works => then continue
                    else
                        if (ChangeScout(true))
                            item.ToScout = true;

                    // Add it to the list
                    ShortListRowList.Add(item);

                    //On verifie les differents contrats

                    selectContract = new SelectContract();
                    // A fresh SelectContract per player, each hooked to SelectContractCompleted,
                    // so each player's contracts come back as a separate answer; the field ends up
                    // holding the last one created.
                    selectContract.Completed += new EventHandler<SelectContractCompletedEventArgs>(SelectContractCompleted);
                    selectContract.DoWork(new SqlFilterContract { IdPlayer = playerjoin.Id, IdWorld = Identifier.Instance.IdWorld }, this);

                    // News answers are turned into the row's State by SelectNewsCompleted.
                    SelectNews sn = new SelectNews();
                    sn.Completed += new EventHandler<SelectNewsCompletedEventArgs>(SelectNewsCompleted);
                    sn.DoWork(new SqlFilterNews { IdPlayer = playerjoin.Id, IdWorld = Identifier.Instance.IdWorld }, this); 
                }
            }
        }

        /// <summary>
        /// Whatever the result, StopWaiting is called once to pair with a StartWaiting from
        /// UpdatePlayerList.
        /// </summary>
        private void _GetPlayerTypeNumberCompleted(object sender, GetPlayerTypeNumberCompletedEventArgs e)
        {
            if(DBError.CheckDBResult(e, this))
            {
                PlayerTypeNumber.Clear();
                PlayerTypeNumber.Add(e.Result);
            }
            LoadingManager.Instance.StopWaiting();
        }

        /// <summary>
        /// Same as _GetPlayerTypeNumberCompleted, for the transferable counts.
        /// </summary>
        private void _GetPlayerTypeNumberCompleted2(object sender, GetPlayerTypeNumberCompletedEventArgs e)
        {
            if (DBError.CheckDBResult(e, this))
            {
                PlayerTypeNumber2.Clear();
                PlayerTypeNumber2.Add(e.Result);
            }
            LoadingManager.Instance.StopWaiting();
        }

        private void _SelectPlayerTransferableCompleted(object sender, SelectPlayerTransferableCompletedEventArgs e)
        {
            // Only answers whose user state is this view are handled, matching the this passed to
            // DoWork.
            if (e.UserState == this)
            {
                if (e.Error != null)
                {
                    // The argument is a message key shown by the current page.
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM");
                }
                else
                {
                    // The shared row list is emptied, dropping any free-agent rows it held.
                    PlayerRowList.Clear();

                    foreach (SqlPlayerJoin player in e.Result.Data.Values)
                    {
                        SqlPlayerMore sqlplayerMore = player.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlPlayerMore)) as SqlPlayerMore;

                        string teamname = "";
                        if (sqlplayerMore != null && sqlplayerMore.TeamName != null)
                            teamname = sqlplayerMore.TeamName;

                        // Mental data known only for scouted players, as in the free-agent list.
                        player.MentalKnown = ScoutListCommon.Instance.IsScouted(player.Id);
                        bool isInShortList = ShortListCommon.Instance.IsInShortList(player.Id);
                        PlayerRow playerRow = new PlayerRow(AddToShortList, RemoveFromShortList)
                        {
                            Player = player,
                            CurrentContract = player.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlContract)) as SqlContract,
                            TeamName = teamname,
                            IsInShortList = isInShortList,
                            IsBeingScouted = ScoutListCommon.Instance.IsBeingScouted(player.Id)
                        };

                        PlayerRowList.Add(playerRow);
                    }
                    // Type 2 copies the rows into Players2 and resets both shortlist dictionaries.
                    CopyListToModified(2);
                }
                LoadingManager.Instance.StopWaiting();
            }

            if (OnGetTransferableComplete != null)
                OnGetTransferableComplete();
        }

        /// <summary>
        /// Reads one player's news and keeps the most recent relevant entry, then turns its type
        /// into a numeric State on that player's shortlist row.
        /// </summary>
        private void SelectNewsCompleted(object sender, SelectNewsCompletedEventArgs e)
        {
            if (e.UserState == this && e.Error == null)
            {
                uint uiPlayerId = 0;
                ulong uiTeamId = 0;
                TypeDay day = 0;
                
                TypeNews typeNews = 0;

                ShortListRow foundItem = null;
                foreach (SqlNews sqlNews in e.Result.Data.Values)
                {
                    // Taken from every row, including rows skipped below; since the request is
                    // filtered on one player id, all rows name the same player.
                    uiPlayerId = (uint)sqlNews.IdPlayer.Value;
                    // day holds the week of the last row taken, starting at 0, so a row is looked
                    // at only if its week is not earlier. Example: rows for weeks 3, 5, 4 in that
                    // order, each taken, leave day at 5 and skip the week-4 row.
                    if (sqlNews.Week >= day)
                    {
                        switch (sqlNews.TypeNews.Value)
                        {
                            // On est dans une equipe differente que celle qui a propose
                            case TypeNews.TRANSFER:
                                // A transfer is taken only while the shortlisted player has no
                                // team (IdTeam 0 or null).
                                foundItem = _shortListRowList.FirstOrDefault(item => item.Player.Id == sqlNews.IdPlayer);
                                if (foundItem != null && (foundItem.Player.IdTeam == 0 || foundItem.Player.IdTeam == null))
                                {
                                    uiTeamId = sqlNews.IdTeam.Value;
                                    day = sqlNews.Week.Value;
                                    typeNews = sqlNews.TypeNews.Value;
                                }
                                break;
                            case TypeNews.SIGNATURE:
                                foundItem = _shortListRowList.FirstOrDefault(item => item.Player.Id == sqlNews.IdPlayer);
                                if (foundItem != null && (foundItem.Player.IdTeam == 0 || foundItem.Player.IdTeam == null))
                                {
                                    uiTeamId = sqlNews.IdTeam.Value;
                                    day = sqlNews.Week.Value;
                                    typeNews = sqlNews.TypeNews.Value;
                                    // Check if the player is linked to you
                                    foreach (SqlPlayer playerItem in _dicPlayerJoin.Data.Values)
                                    {
                                        if (playerItem.Id == sqlNews.IdPlayer &&
                                            playerItem.IdTeam == Identifier.Instance.IdTeam)
                                        {
                                            typeNews = TypeNews.TRANSFER_CONFIRMED;
                                            break;
                                        }
                                    }
                                    if (typeNews != TypeNews.TRANSFER_CONFIRMED)
                                        typeNews = TypeNews.TRANSFER_OFFER;
                                    
                                }
                                break;

                                // Ou pas encore d'offre d'emploi ou booked
                            case TypeNews.CONTRACT_OFFER:
                                // A contract offer is always taken, whatever the team.
                                uiTeamId = sqlNews.IdTeam.Value;
                                day = sqlNews.Week.Value;
                                typeNews = sqlNews.TypeNews.Value;
                                break;

                                // Le player est booke
                            case TypeNews.TRANSFER_OFFER:
                                // Transfer offers made by this team itself are ignored.
                                if (sqlNews.IdTeam.Value != Identifier.Instance.IdTeam)
                                {
                                    uiTeamId = sqlNews.IdTeam.Value;
                                    day = sqlNews.Week.Value;
                                    typeNews = sqlNews.TypeNews.Value;
                                }
                                break;
                        }
                    }
                }

                // Nothing changes unless some row was taken with a non-zero team and a non-zero
                // week.
                if (uiTeamId != 0 && day != 0)
                {
                    switch (typeNews)
                    {
                        // States set per news type: a transfer gives 2 if it went to this team and
                        // 1 otherwise, a signature 2, a transfer offer 5, a contract offer 6, a
                        // confirmed transfer 3.
                        case TypeNews.TRANSFER:
                            if (uiTeamId == Identifier.Instance.IdTeam)
                                UpdatePlayerState(uiPlayerId, 2);
                            else
                                UpdatePlayerState(uiPlayerId, 1);
                            break;
                        case TypeNews.SIGNATURE:
                            UpdatePlayerState(uiPlayerId, 2);
                            break;
                        case TypeNews.TRANSFER_OFFER:
                            UpdatePlayerState(uiPlayerId, 5);
                            break;
                        case TypeNews.CONTRACT_OFFER:
                            UpdatePlayerState(uiPlayerId, 6);
                            break;
                        case TypeNews.TRANSFER_CONFIRMED:
                            UpdatePlayerState(uiPlayerId, 3);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads one player's contracts; if any of them is an offer, sets State 4 when this team's
        /// offer has the highest signing bonus and State 3 otherwise.
        /// </summary>
        private void SelectContractCompleted(object sender, SelectContractCompletedEventArgs e)
        {
            if (e.UserState == this)
            {
                if (e.Error != null)
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM");
                }
                else
                {
                    bool isOfferMade = false;
                    uint mySigningBonus = 0;
                    uint max = 0;
                    
                    uint playerIndex = 0;

                    foreach (SqlContract sqlContract in e.Result.Data.Values)
                    {
                        // Taken from every row; the request is filtered on one player id, so all
                        // rows name the same player.
                        playerIndex = (uint)sqlContract.IdPlayer.Value;

                        if (sqlContract.IsOffer.Value)
                        {
                            isOfferMade = true;

                            if (sqlContract.IdTeam == Identifier.Instance.IdTeam)
                                mySigningBonus = sqlContract.SigningBonus.Value;

                            // Example: offers of 500 from this team and 800 from another give max
                            // 800, so State 3; if this team offered 800 too, the tie still gives
                            // 4. A bonus of 0 from this team always gives 3.
                            if (sqlContract.SigningBonus.Value > max)
                                max = sqlContract.SigningBonus.Value;
                        }
                    }

                    // On a fait une offre
                    if (isOfferMade)
                    {
                        // Une offre garantie
                        if (mySigningBonus > 0 && mySigningBonus == max)
                            UpdatePlayerState(playerIndex, 4);
                        else
                            UpdatePlayerState(playerIndex, 3);
                    }
                }
            }
        }

        /// <summary>
        /// Sets State on every shortlist row for that player; if none matches, nothing happens.
        /// </summary>
        public void UpdatePlayerState(uint uiIdPlayer, short state)
        {
            foreach (ShortListRow row in this._shortListRowList)
            {
                if (row.Player.Id == uiIdPlayer)
                    row.State = state;
            }
        }

        /// <summary>
        /// Like the transferable handler, but keeps only players ScoutListCommon reports as
        /// scouted.
        /// </summary>
        private void _SelectPlayerScoutedCompleted(object sender, SelectPlayerScoutedCompletedEventArgs e)
        {
            if (e.UserState == this)
            {
                if (e.Error != null)
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM");
                }
                else
                {
                    PlayerRowList.Clear();

                    foreach (SqlPlayerJoin player in e.Result.Data.Values)
                    {
                        // Players the team has not scouted are left out of the rows.
                        if (ScoutListCommon.Instance.IsScouted(player.Id))
                        {
                            SqlPlayerMore sqlplayerMore = player.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlPlayerMore)) as SqlPlayerMore;

                            string teamname = "";
                            if (sqlplayerMore != null && sqlplayerMore.TeamName != null)
                                teamname = sqlplayerMore.TeamName;

                            bool isInShortList = ShortListCommon.Instance.IsInShortList(player.Id);
                            player.MentalKnown = ScoutListCommon.Instance.IsScouted(player.Id);
                            PlayerRow playerRow = new PlayerRow(AddToShortList, RemoveFromShortList)
                            {
                                Player = player,
                                CurrentContract = player.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlContract)) as SqlContract,
                                TeamName = teamname,
                                IsInShortList = isInShortList,
                                IsBeingScouted = ScoutListCommon.Instance.IsBeingScouted(player.Id)
                            };

                            PlayerRowList.Add(playerRow);
                        }
                    }
                    // Type 3 fills neither Players nor Players2; only the dictionaries are reset.
                    CopyListToModified(3);
                }

                // Called whenever the answer belongs to this view, success or error.
                LoadingManager.Instance.StopWaiting();
            }
        }

        /// <summary>
        /// Example: no transfer row and team name "" gives FREE_AGENT, no transfer row with a team
        /// gives UNDER_CONTRACT, and any transfer row gives TRANSFERABLE whatever the team.
        /// </summary>
        public TypeShortListStatus GetStatus(SqlTransfert sqlTransfert, string teamName)
        {
            //Si il n'y a pas de transfer entrée dans la db table
            if (sqlTransfert == null)
                return teamName == "" ? TypeShortListStatus.FREE_AGENT : TypeShortListStatus.UNDER_CONTRACT;

            return TypeShortListStatus.TRANSFERABLE;
        }

        /// <summary>
        /// Re-bases the shortlist tracking on the newly loaded PlayerRowList and mirrors the rows
        /// into the list chosen by type.
        /// </summary>
        private void CopyListToModified(int type)
        {
            // Pending clicks are sent before the dictionaries are cleared, since clearing would
            // lose the difference the timer would have sent.
            if (_AddRemoveTimer.IsEnabled)
                SendAddRemoveFromShortList(this, EventArgs.Empty);

            ModifiedPlayersDictionary.Clear();
            SynchronizedPlayersDictionary.Clear();

            if (type == 1)
                Players.Clear();
            else if (type == 2)
                Players2.Clear();

            foreach (PlayerRow playerRow in PlayerRowList)
            {
                // Dictionary.Add throws ArgumentException on a repeated key, so each player id may
                // appear only once in PlayerRowList.
                ModifiedPlayersDictionary.Add(playerRow.Player.Id, playerRow.IsInShortList);
                SynchronizedPlayersDictionary.Add(playerRow.Player.Id, playerRow.IsInShortList);
                // The flag is copied onto the SqlPlayer so grids bound to Players and Players2
                // show it too.
                playerRow.Player.IsInShortList = playerRow.IsInShortList;
                UpdatePlayerPastille(playerRow.Player);

                if (type == 1)
                    Players.Add(playerRow.Player);
                else if (type == 2)
                    Players2.Add(playerRow.Player);
            }
        }

        /// <summary>
        /// Colours a player by Position divided by the count of players at its position: below 0.50
        /// Snow, below 0.70 DarkCyan, below 0.85 ForestGreen, below 0.95 Gold, otherwise OrangeRed.
        /// </summary>
        public void UpdatePlayerPastille(SqlPlayer sqlPlayer)
        {
            // Positions outside the cases below keep a divisor of 1.
            float total = 1;
            switch (sqlPlayer.PlayerType)
            {
                case Player_Type.QB:
                    total = totalQB;
                    break;
                case Player_Type.HB:
                    total = totalHB;
                    break;
                case Player_Type.FB:
                    total = totalFB;
                    break;
                case Player_Type.TE:
                    total = totalTE;
                    break;
                case Player_Type.WR:
                    total = totalWR;
                    break;
                case Player_Type.C:
                    total = totalC;
                    break;
                case Player_Type.G:
                    total = totalG;
                    break;
                case Player_Type.T:
                    total = totalT;
                    break;
                case Player_Type.NT:
                    total = totalNT;
                    break;
                case Player_Type.DT:
                    total = totalDT;
                    break;
                case Player_Type.DE:
                    total = totalDE;
                    break;
                case Player_Type.MLB:
                    total = totalMLB;
                    break;
                case Player_Type.OLB:
                    total = totalOLB;
                    break;
                case Player_Type.CB:
                    total = totalCB;
                    break;
                case Player_Type.SS:
                    total = totalSS;
                    break;
                case Player_Type.FS:
                    total = totalFS;
                    break;
                case Player_Type.P:
                    total = totalP;
                    break;
                case Player_Type.K:
                    total = totalK;
                    break;
            }

            // Example: a QB at Position 150 with totalQB 200 gives 0.75, which is ForestGreen; at
            // 195 it gives 0.975, which is OrangeRed.
            if ((sqlPlayer.Position/total) < 0.50)
            {
                 sqlPlayer.Pastille = Brushes.Snow;
            }
            else if ((sqlPlayer.Position / total) < 0.70)
            {
                sqlPlayer.Pastille = Brushes.DarkCyan;
            }
            else if ((sqlPlayer.Position / total) < 0.85)
            {
               sqlPlayer.Pastille = Brushes.ForestGreen;
            }
            else if ((sqlPlayer.Position / total) < 0.95)
            {
                sqlPlayer.Pastille = Brushes.Gold;
            }
            else
            {
                sqlPlayer.Pastille = Brushes.OrangeRed;
            }
        }

        /// <summary>
        /// Only a search-pack purchase by the current account and manager raises the scout limit;
        /// any other purchase, or null, sets it back to 2.
        /// </summary>
        public void GotPurchase(SqlPurchase purchase)
        {
            // Find if the purchase concerns the current manager
            if (purchase != null &&
               purchase.IdAccount == Identifier.Instance.IdAccount &&
               purchase.IdCharacter == Identifier.Instance.IdManager &&
               purchase.TypePurchase == TypePurchase.BuySearchPlayerPack)
            {
                // Premium: more scouts
                _maxScoutCount = 6;
                // Days left come from the shop for this purchase and are shown through the bound
                // property.
                ScoutsDayLeft = ShopView.Instance.GetDaysLeft(purchase);
            }
            else
            {
                _maxScoutCount = 2;
            }
        }

        /// <summary>
        /// Adds or releases one scout slot and reports whether it could. Example: with
        /// _maxScoutCount 2 and a count of 2, adding returns false and the count stays 2; releasing
        /// at 0 keeps 0 and returns true.
        /// </summary>
        public bool ChangeScout(bool bMore)
        {
            if(bMore)
            {
                if (_currentScoutCount >= _maxScoutCount)
                    return false;
                ++_currentScoutCount;
            }
            else
            {
                --_currentScoutCount;
                _currentScoutCount = Math.Max(0, _currentScoutCount);
            }

            return true;
        }

        /// <summary>
        /// Method called when "add to shortlist" is clicked in a player row
        /// </summary>
        /// <param name="IdPlayer"></param>
        public void AddToShortList(ulong IdPlayer)
        {
            // Starting only when idle means later clicks do not push the send back: the batch goes
            // out one second after the first click.
            if(!_AddRemoveTimer.IsEnabled)
                _AddRemoveTimer.Start();

            // The shared shortlist and the pending dictionary change at once; the server is told
            // later by SendAddRemoveFromShortList.
            ShortListCommon.Instance.ShortList.Add(IdPlayer);
            ModifiedPlayersDictionary[IdPlayer] = true;

            //Update shortlist
            //Recupere le joueur à partir de sa selection
            PlayerRow playerRow = PlayerRowList.FirstOrDefault(item => item.Player.Id == IdPlayer );
            // Expects IdPlayer to belong to a row in PlayerRowList, which holds for clicks coming
            // from those rows.
            SqlPlayer player = playerRow.Player;
            // A row added by click always shows FREE_AGENT and State 0; no contract or news
            // requests are sent for it.
            ShortListRow item2 = new ShortListRow
            {
                Player = player,

                TypeLeague = new LocalizedString(player.TypeLeague.ToString()),
                TypeScout = new LocalizedString(GetTypeScout(player.Id).ToString()),
                Status = new LocalizedString(TypeShortListStatus.FREE_AGENT.ToString()),
                State = 0
            };

            // if the scout is in progress (by someone else) then restrict me
            if (item2.TypeScout.ID != TypeShortTypeScout.TYPESCOUT_INPROGRESS.ToString())
                item2.ToScout = false;
                // if changing the state on the item scout, works => then continue
            else
                if (ChangeScout(true))
                    item2.ToScout = true;

            // Adding to the bound collection shows the new row in the shortlist view at once.
            ShortListRowList.Add(item2);
        }

        /// <summary>
        /// Method called when "remove from shortlist" is clicked in a player row
        /// </summary>
        /// <param name="IdPlayer"></param>
        public void RemoveFromShortList(ulong IdPlayer)
        {
            // Same timer rule as AddToShortList, so mixed adds and removes go out in one batch.
            if(!_AddRemoveTimer.IsEnabled)
                _AddRemoveTimer.Start();

            // The player may not be in the current search list; then only the shortlist is
            // updated.
            PlayerRow playerRow = PlayerRowList.FirstOrDefault(item => item.Player.Id == IdPlayer);
            if (playerRow != null)
            {
                playerRow.IsInShortList = false;
                playerRow.Player.IsInShortList = false;
            }

            // Remove this element from the players shortlisted
            ShortListRow item2 = ShortListRowList.FirstOrDefault(item => item.Player.Id == IdPlayer);
            // If no shortlist row matches, Remove receives null and removes nothing.
            ShortListRowList.Remove(item2);

            ShortListCommon.Instance.ShortList.Remove(IdPlayer);
            ModifiedPlayersDictionary[IdPlayer] = false;
        }

        /// <summary>
        /// Timer tick: compares each pending flag with the last sent flag and sends the players
        /// whose flag changed, as one add batch and one remove batch.
        /// </summary>
        private void SendAddRemoveFromShortList(object o, EventArgs e)
        {
            // Stopped first, so the next click starts a new one-second wait.
            _AddRemoveTimer.Stop();

            ObservableCollection<SqlTeamShortList> toAdd = new ObservableCollection<SqlTeamShortList>();
            ObservableCollection<SqlTeamShortList> toRemove = new ObservableCollection<SqlTeamShortList>();

            foreach (ulong key in ModifiedPlayersDictionary.Keys)
            {
                // Keys missing from SynchronizedPlayersDictionary, i.e. players not loaded by the
                // last CopyListToModified, are never sent.
                if (SynchronizedPlayersDictionary.ContainsKey(key))
                {
                    bool oldBool = SynchronizedPlayersDictionary[key];
                    SynchronizedPlayersDictionary[key] = ModifiedPlayersDictionary[key];

                    // Example: player 42 last sent as false, added then removed within the second,
                    // ends false again, so nothing is sent; added only, it goes into toAdd.
                    if (SynchronizedPlayersDictionary[key] != oldBool)
                    {
                        var item = new SqlTeamShortList { IdPlayer = key, IdTeam = Identifier.Instance.IdTeam };

                        if (SynchronizedPlayersDictionary[key])
                            toAdd.Add(item);
                        else
                            toRemove.Add(item);
                    }
                }
            }

            // Empty batches are not sent.
            if (toAdd.Count > 0)
            {
                AddListToShortList alts = new AddListToShortList();
                alts.DoWork(toAdd.ToList(), this, Identifier.Instance.IdWorld);
            }

            // Removals are a separate request from additions.
            if (toRemove.Count > 0)
            {
                RemoveListFromShortList rlfs = new RemoveListFromShortList();
                rlfs.DoWork(toRemove.ToList(), this, Identifier.Instance.IdWorld);
            }
        }
    }
}
