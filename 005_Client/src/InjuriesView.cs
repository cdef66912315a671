/*
 * Loads the injured and suspended players of one team, or of the whole league, from the server and
 * sorts them into lists for display. It also lets the user move an injured player between playing
 * and resting. LoadPlayerInjury sends an asynchronous select, and its Completed handler rebuilds
 * ActivePlayers, TimeOffPlayers and NewInjPlayers. That handler also keeps the server injury
 * records in _injuredPlayers, keyed by injury id, refreshes the three counters and raises
 * OnSelectPlayerComplete. MovePlayer(PlayerInjury) asks for confirmation and passes the
 * parameterless MovePlayer as the dialog callback, which swaps the player's list, flips the stored
 * TimeOff flag and sends the update, so it needs a completed load first.
 */
namespace Client
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using DataBaseLite;

    using Server.Sql;
    using Server.Sql.Join;
    using Server.Sql.Filter;
    using Server.Sql.Object;

    using Client.DataView;
    using Client.Utils;

    public class InjuriesView : DataView.DataView
    {
        /// <summary>
        /// Injured players who still play: injuries whose TimeOff flag is false.
        /// </summary>
        private ObservableCollection<PlayerInjury> _ActivePlayers = new ObservableCollection<PlayerInjury>();
        /// <summary>
        /// Setting this raises a change notification, which the $A part of InjuriesInfosLabel is
        /// tied to.
        /// </summary>
        public int NbrActivePlayers { get { return _NbrActivePlayers; } 
            set { _NbrActivePlayers = value; RaisePropertyChanged("NbrActivePlayers"); } }
        private int _NbrActivePlayers;
        /// <summary>
        /// Only the completion handler updates this; the NewInjPlayers setter does not touch it.
        /// </summary>
        public int NbrNewInj { get { return _NbrNewsInj; } set { _NbrNewsInj = value; RaisePropertyChanged("NbrNewInj"); } }
        private int _NbrNewsInj;
        public int NbrTimeOffPlayers { get { return _NbrTimeOffPlayers; } set { _NbrTimeOffPlayers = value; 
            RaisePropertyChanged("NbrTimeOffPlayers"); } }
        private int _NbrTimeOffPlayers;
        public delegate void CallbackComplete();
        public event CallbackComplete OnSelectPlayerComplete;
        /// <summary>
        /// Maps each injury type to its consequence text; the lookup in the completion handler
        /// throws KeyNotFoundException for a type not added in the constructor.
        /// </summary>
        private Dictionary<TypeInjury, LocalizedString> _injuryConsequences;
        /// <summary>
        /// The private setter also refreshes the count; the constructor uses it to replace the
        /// field-initialized collection before subscribing to it.
        /// </summary>
        public ObservableCollection<PlayerInjury> ActivePlayers { get { return _ActivePlayers; } private set { 
            _ActivePlayers = value; NbrActivePlayers = _ActivePlayers.Count; } }
        private ObservableCollection<PlayerInjury> _TimeOffPlayers = new ObservableCollection<PlayerInjury>();
        public ObservableCollection<PlayerInjury> TimeOffPlayers { get { return _TimeOffPlayers; } private set { 
            _TimeOffPlayers = value; NbrTimeOffPlayers = _TimeOffPlayers.Count; } }
        private ObservableCollection<PlayerInjury> _NewInjPlayers = new ObservableCollection<PlayerInjury>();
        public ObservableCollection<PlayerInjury> NewInjPlayers { get { return _NewInjPlayers; } private set { 
            _NewInjPlayers = value; } }
        /// <summary>
        /// Set by the CollectionChanged handlers and never reset in this class, so callers must
        /// clear it after reacting.
        /// </summary>
        public bool ActivePlayersChanged { get; set; }
        public bool TimeOffPlayersChanged { get; set; }
        /// <summary>
        /// Null until the first successful load; MovePlayer indexes it by PlayerInjury.Id, which
        /// holds the injury record id.
        /// </summary>
        private SqlDictionaryPlayerInjury _injuredPlayers;
        private SelectPlayerJoinLight selectPlayerJoinLight = new SelectPlayerJoinLight();
        public ToolTipView ToolTipView { get { return _toolTipView; } set { _toolTipView = value; } }
        private ToolTipView _toolTipView = ToolTipView.Instance;
        #region "For the local"
        /// <summary>
        /// 0 selects the league-wide list instead of one team.
        /// </summary>
        public uint SelectedTeam { get { return _selectedTeam; } set { _selectedTeam = value; } }
        private uint _selectedTeam;
        #endregion
        #region "recovery"
        public uint InjuriesDayLeft { get { return _injuriesDayLeft; } set { _injuriesDayLeft = value; RaisePropertyChanged("InjuriesDayLeft"); } }
        private uint _injuriesDayLeft;
        #endregion
        #region Localized Strings
        public LocalizedFormatedString InjuriesInfosLabel { get; private set; }
        #endregion
        public InjuriesView()
        {
            _injuryConsequences = new Dictionary<TypeInjury, LocalizedString>();
            // The property setters reset both counters to 0, and the handlers below attach to
            // these new instances.
            ActivePlayers = new ObservableCollection<PlayerInjury>();
            TimeOffPlayers = new ObservableCollection<PlayerInjury>();
            ActivePlayers.CollectionChanged += new System.Collections.Specialized.
                NotifyCollectionChangedEventHandler(_ActivePlayersChanged);
            TimeOffPlayers.CollectionChanged += new System.Collections.Specialized.
                NotifyCollectionChangedEventHandler(_TimeOffPlayersChanged);
            // Dictionary.Add throws on a duplicate key, so each type may appear only once.
            _injuryConsequences.Add(TypeInjury.INJURY_MT, new LocalizedString("INJURY_MT_CONSEQUENCE", false));
            _injuryConsequences.Add(TypeInjury.INJURY_ACL, new LocalizedString("INJURY_ACL_CONSEQUENCE", false));
            _injuryConsequences.Add(TypeInjury.INJURY_CLT, new LocalizedString("INJURY_CLT_CONSEQUENCE", false));
            _injuryConsequences.Add(TypeInjury.INJURY_SA, new LocalizedString("INJURY_SA_CONSEQUENCE", false));
            _injuryConsequences.Add(TypeInjury.INJURY_SD, new LocalizedString("INJURY_SD_CONSEQUENCE", false));
            _injuryConsequences.Add(TypeInjury.INJURY_AS, new LocalizedString("INJURY_AS_CONSEQUENCE", false));
            _injuryConsequences.Add(TypeInjury.INJURY_NS, new LocalizedString("INJURY_NS_CONSEQUENCE", false));
            _injuryConsequences.Add(TypeInjury.INJURY_BS, new LocalizedString("INJURY_BS_CONSEQUENCE", false));
            _injuryConsequences.Add(TypeInjury.INJURY_HD, new LocalizedString("INJURY_HD_CONSEQUENCE", false));
            _injuryConsequences.Add(TypeInjury.INJURY_HP, new LocalizedString("INJURY_HP_CONSEQUENCE", false));
            _injuryConsequences.Add(TypeInjury.INJURY_HS, new LocalizedString("INJURY_HS_CONSEQUENCE", false));
            _injuryConsequences.Add(TypeInjury.INJURY_QC, new LocalizedString("INJURY_QC_CONSEQUENCE", false));
            _injuryConsequences.Add(TypeInjury.INJURY_FB, new LocalizedString("INJURY_FB_CONSEQUENCE", false));
            _injuryConsequences.Add(TypeInjury.INJURY_TO, new LocalizedString("INJURY_TO_CONSEQUENCE", false));
            _injuryConsequences.Add(TypeInjury.INJURY_FO, new LocalizedString("INJURY_FO_CONSEQUENCE", false));
            _injuryConsequences.Add(TypeInjury.INJURY_GR, new LocalizedString("INJURY_GR_CONSEQUENCE", false));
            _injuryConsequences.Add(TypeInjury.INJURY_FI, new LocalizedString("INJURY_FI_CONSEQUENCE", false));
            _injuryConsequences.Add(TypeInjury.INJURY_HA, new LocalizedString("INJURY_HA_CONSEQUENCE", false));
            #region Localized Strings
            // The three placeholders pair in order with the three property names, so $N shows
            // NbrNewInj, $A NbrActivePlayers and $R NbrTimeOffPlayers.
            InjuriesInfosLabel = new LocalizedFormatedString("NEWS_INJURIES", new string[] { "$N", "$A", "$R" }, this, 
                new string[] { "NbrNewInj", "NbrActivePlayers", "NbrTimeOffPlayers" });
            #endregion
        }
        private void _ActivePlayersChanged(object sender,
                       System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ActivePlayersChanged = true;
        }
        private void _TimeOffPlayersChanged(object sender,
                       System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            TimeOffPlayersChanged = true;
        }
        /// <summary>
        /// Event handler called when complete.
        /// </summary>
        private void _SelectPlayerJoinLightCompleted(object sender, SelectPlayerJoinLightCompletedEventArgs e)
        {
            // On error or a null result the lists keep their old content, but the counters, the
            // callback and StopWaiting below still run.
            if (e.Error == null && e.Result != null)
            {
                SqlPlayerJoin sqlObjectPlayer;
                PlayerInjury PlayerInj;

                // Clear the players.
                ActivePlayers.Clear();
                // Clearing raises CollectionChanged, so ActivePlayersChanged and
                // TimeOffPlayersChanged become true on every successful load, even if the data is
                // unchanged.
                TimeOffPlayers.Clear();
                NewInjPlayers.Clear();
                // A fresh dictionary drops records from the previous load, so stale ids cannot be
                // updated.
                _injuredPlayers = new SqlDictionaryPlayerInjury();
                _injuredPlayers.Data = new System.Collections.Generic.Dictionary<ulong, SqlPlayerInjury>();
                SqlPlayerSuspension playerSuspension;
                // Loop to store data.
                foreach (SqlPlayerJoin sqlObject in e.Result.Data.Values)
                {
                    // A suspension takes precedence: a player with both a suspension and an injury
                    // is listed only as suspended, and the injury is not kept in _injuredPlayers.
                    playerSuspension = sqlObject.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlPlayerSuspension)) as SqlPlayerSuspension;
                    if (playerSuspension != null)
                    {
                        PlayerInj = new PlayerInjury();
                        PlayerInj.Id = playerSuspension.Id;
                        PlayerInj.IdPlayer = sqlObject.Id;
                        PlayerInj.Position = sqlObject.IdPlayerType.Value;
                        PlayerInj.Name = sqlObject.FullName;
                        PlayerInj.Injury = new LocalizedString("EMPTY", false);
                        PlayerInj.Consequence = new LocalizedString("EMPTY", false);
                        PlayerInj.Duration = playerSuspension.Duration.Value;
                        TimeOffPlayers.Add(PlayerInj);
                        PlayerInj.Action = InjuryAction.Action.SUSPENDED;
                    }
                    else
                    {
                        // Reached only when the player has no suspension; players with neither
                        // record are skipped.
                        SqlPlayerInjury playerInjury = sqlObject.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlPlayerInjury)) as SqlPlayerInjury;
                        if (playerInjury != null)
                        {
                            PlayerInj = new PlayerInjury();
                            PlayerInj.Id = playerInjury.Id;
                            PlayerInj.IdPlayer = sqlObject.Id;
                            PlayerInj.Position = sqlObject.IdPlayerType.Value;
                            PlayerInj.Name = sqlObject.FullName;
                            // The injury label key is the enum member's name, e.g. INJURY_ACL.
                            PlayerInj.Injury = new LocalizedString(playerInjury.TypeInjury.Value.ToString(), false);
                            PlayerInj.Consequence = _injuryConsequences[playerInjury.TypeInjury.Value];
                            PlayerInj.Duration = playerInjury.Duration.Value;
                            // Detect if injury is new
                            if ((playerInjury.Day + 1) == Convert.ToUInt32(Identifier.Instance.Day))
                            {
                                // The same object also goes into ActivePlayers or TimeOffPlayers
                                // below, so it sits in two lists.
                                NewInjPlayers.Add(PlayerInj);
                            }
                            // A player who is not on time off keeps playing, and NEED_REST offers
                            // to rest him.
                            if (playerInjury.TimeOff.Value == false)
                            {
                                ActivePlayers.Add(PlayerInj);
                                PlayerInj.Action = InjuryAction.Action.NEED_REST;
                            }
                            else
                            {
                                TimeOffPlayers.Add(PlayerInj);
                                // Duration 2 or less gives TIME_OFF, which MovePlayer refuses;
                                // e.g. Duration 5 gives FORCE_PLAY, which lets the user send him
                                // back in.
                                PlayerInj.Action = PlayerInj.Duration <= 2 ? InjuryAction.Action.TIME_OFF :
                                InjuryAction.Action.FORCE_PLAY;
                            }
                            // Copies the player's ids onto the record so the later
                            // UpdatePlayerInjury call carries them.
                            playerInjury.IdPlayer = sqlObject.Id;
                            playerInjury.IdTeam = sqlObject.IdTeam;
                            // Add throws if two players return the same injury id.
                            _injuredPlayers.Data.Add(playerInjury.Id, playerInjury);
                        }
                    }
                }
            }
            // MAJ number of players
            NbrTimeOffPlayers = TimeOffPlayers.Count;
            NbrActivePlayers = ActivePlayers.Count;
            NbrNewInj = NewInjPlayers.Count;
            if (OnSelectPlayerComplete != null)
            {
                OnSelectPlayerComplete();
            }
            // Matches the StartWaiting in LoadPlayerInjury.
            LoadingManager.Instance.StopWaiting();
        }
        /// <summary>
        /// Load player injury.
        /// </summary>
        public void LoadPlayerInjury()
        {
            // A new request object on each call, so this handler is attached once per request
            // rather than piling up on a shared instance.
            selectPlayerJoinLight = new SelectPlayerJoinLight();
            // Event handler called when complete.
            selectPlayerJoinLight.Completed += new EventHandler<SelectPlayerJoinLightCompletedEventArgs>(_SelectPlayerJoinLightCompleted);
            // With IdWorld 0 no request is sent and Completed never fires, so waiting starts only
            // when the request is sent.
            if (Identifier.Instance.IdWorld != 0)
            {
                LoadingManager.Instance.StartWaiting();
                // SelectedTeam 0 is the league's list: its injured players, whatever their team.
                SqlFilterPlayerJoin filter = SelectedTeam != 0 ? new SqlFilterPlayerJoin() { IdTeam = SelectedTeam }
                    : new SqlFilterPlayerJoin() { IdWorld = Identifier.Instance.IdWorld, League = Identifier.Instance.TypeLeague, InjuryNotNull = true };
                selectPlayerJoinLight.DoWork(filter, null, Identifier.Instance.IdWorld);
            }
        }

        /// <summary>
        /// Raised after a move has been applied locally and its update sent.
        /// </summary>
        public event CallbackComplete OnMovedPlayer;

        /// <summary>
        /// Holds the player between the confirmation dialog and its callback; cleared once the move
        /// is done.
        /// </summary>
        private PlayerInjury _currentPlayerInjury;

        /// <summary>
        /// Picks the confirmation text from the player's current action; FORCE_PLAY and NEED_REST
        /// are the only actions that get one.
        /// </summary>
        public void MovePlayer(PlayerInjury playerInjury)
        {
            string sConfirm = string.Empty;
            _currentPlayerInjury = playerInjury;
            switch (_currentPlayerInjury.Action)
            {
                case InjuryAction.Action.FORCE_PLAY:
                    sConfirm = "CONFIRM_FORCE_PLAY";
                    break;
                case InjuryAction.Action.NEED_REST:
                    sConfirm = "CONFIRM_REST";
                    break;
            }
            // The parameterless overload is the dialog callback and works on _currentPlayerInjury.
            FootUsPage.CurrentPage.ShowMessageBox(DialBox.Buttons.YesNo, sConfirm, new DialBox.DialBoxChoice(MovePlayer), true);
        }

        private void MovePlayer()
        {
            DataBaseLite.UpdatePlayerInjury updatePlayerInjury;
            switch (_currentPlayerInjury.Action)
            {
                case InjuryAction.Action.FORCE_PLAY:
                    // Sending a resting player back to play makes him active, and NEED_REST then
                    // offers to rest him again.
                    TimeOffPlayers.Remove(_currentPlayerInjury);
                    ActivePlayers.Add(_currentPlayerInjury);
                    _currentPlayerInjury.Action = InjuryAction.Action.NEED_REST;
                    break;
                case InjuryAction.Action.NEED_REST:
                    ActivePlayers.Remove(_currentPlayerInjury);
                    TimeOffPlayers.Add(_currentPlayerInjury);
                    // Resting recomputes the action from Duration as the load does, e.g. Duration
                    // 1 gives TIME_OFF, which locks him out of further moves.
                    _currentPlayerInjury.Action = _currentPlayerInjury.Duration <= 2 ? InjuryAction.Action.TIME_OFF :
                        InjuryAction.Action.FORCE_PLAY;
                    break;
                case InjuryAction.Action.TIME_OFF:
                case InjuryAction.Action.SUSPENDED:
                    // Suspended players have no entry in _injuredPlayers, so this stops them
                    // before the dictionary lookup below.
                    throw new Exception("Player is in time off !!!");
                default:
                    break;
            }
            // Update Sql
            _injuredPlayers.Data[_currentPlayerInjury.Id].TimeOff = !_injuredPlayers.Data[_currentPlayerInjury.Id].TimeOff;
            updatePlayerInjury = new DataBaseLite.UpdatePlayerInjury();
            // Sends the changed record for the current world, passing this view as the second
            // argument.
            updatePlayerInjury.DoWork(_injuredPlayers.Data[_currentPlayerInjury.Id], this, Identifier.Instance.IdWorld);

            // The move goes through Add and Remove rather than the setters, so the counters are
            // refreshed here; NbrNewInj does not change.
            NbrActivePlayers = _ActivePlayers.Count;
            NbrTimeOffPlayers = _TimeOffPlayers.Count;
            _currentPlayerInjury = null;

            if (OnMovedPlayer != null)
            {
                OnMovedPlayer();
            }
        }
    }
}
