/*
 * Loads and shapes the data for a team's training screen: own and opponent players, the last
 * training, game and modifier results, and the trainings already planned. Init starts a chain of
 * server selects in which each completion handler starts the next request: stat match, then either
 * the two-team depth chart or the own depth chart, then players, training results, training game
 * results, player match modifiers, team match modifiers and finally the planned trainings. The
 * results go into bindable properties and into two registered training boxes, one for the head
 * coach fed with morning sessions and one for the undefined manager fed with afternoon sessions.
 * RegisterBoxes must run before InitBoxes, and Init starts once the shared game selector reports
 * that it is initialized. The waiting indicator starts in Init and stops when the stat match or
 * player step fails, or when the planned trainings arrive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Server.Sql;
using DataBaseLite;
using Client.Utils;
using System.Collections.ObjectModel;
using System.Windows;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Join;

namespace Client.DataView
{
    /// <summary>
    /// View model for the training screen. Each property setter that has a backing field raises
    /// PropertyChanged with its own name, so bindings refresh when a handler replaces a value.
    /// </summary>
    public class TrainingView : DataView
    {
        #region Attributes

        /// <summary>
        /// Starts as the shared tooltip singleton and is exposed for binding through the
        /// ToolTipView property.
        /// </summary>
        private ToolTipView _toolTipView = ToolTipView.Instance; 
        /// <summary>
        /// Own team's players keyed by player id, filled by _SelectPlayerCompleted. The result
        /// handlers later in the chain read player names from it, so that step has to come before
        /// them.
        /// </summary>
        private SqlDictionaryPlayer _teamPlayers;
        /// <summary>
        /// Own players as taken from a depth chart select, either the two-team one or the own-only
        /// one.
        /// </summary>
        private SqlDictionaryPlayerJoin _players;
        /// <summary>
        /// Opponent players from the last finished match; set to an empty dictionary when there is
        /// no finished match.
        /// </summary>
        private SqlDictionaryPlayerJoin _opponentPlayers;
        private string _bonus;
        /// <summary>
        /// Holds every result row. The morning list additionally gets training results and player
        /// match modifiers, and the afternoon list gets training game results and the team modifier
        /// row.
        /// </summary>
        private ObservableCollection<PlayerTraining> _lastTrainingResults;
        private ObservableCollection<PlayerTraining> _lastTrainingResultsMorning;
        private ObservableCollection<PlayerTraining> _lastTrainingResultsAfternoon;
        /// <summary>
        /// Head coach box. Stays null until RegisterBoxes runs; the handlers check it before
        /// touching either box.
        /// </summary>
        private TrainingBox _trainingBoxHC;
        private TrainingBox _trainingBoxUndef;
        /// <summary>
        /// One selector shared by both boxes through their View.Selector.
        /// </summary>
        private TrainingGameSelector _gameSelector;
        /// <summary>
        /// The five session choices with their tooltip keys, built in Init.
        /// _SelectTrainingCompleted walks it in this order to build the available lists.
        /// </summary>
        private ParameterLocalizedList<TrainingSession> _trainingSessions;
        /// <summary>
        /// While set, Init returns at once. _SelectTrainingCompleted clears it at the end of the
        /// chain.
        /// </summary>
        private bool m_IsInitializing;

        public ToolTipView ToolTipView { get { return _toolTipView; } set { _toolTipView = value; } }
        /// <summary>
        /// Maps each session to the training types it offers. Both boxes receive it, and
        /// _SelectTrainingCompleted uses it in reverse to find the session of a planned training.
        /// </summary>
        private Dictionary<TrainingSession, ParameterLocalizedList<TypeTraining>> _managerScheme;
        public SqlDictionaryPlayerJoin Players
        {
            get { return _players; }
            set { _players = value; RaisePropertyChanged("Players"); }
        }
        public SqlDictionaryPlayerJoin OpponentPlayers
        {
            get { return _opponentPlayers; }
            set { _opponentPlayers = value; RaisePropertyChanged("OpponentPlayers"); }
        }
        public string Bonus
        {
            get { return _bonus; }
            set { _bonus = value; RaisePropertyChanged("Bonus"); }
        }
        public ObservableCollection<PlayerTraining> LastTrainingResults
        {
            get { return _lastTrainingResults; }
            set { _lastTrainingResults = value; RaisePropertyChanged("LastTrainingResults"); }
        }
        public ObservableCollection<PlayerTraining> LastTrainingResultsMorning
        {
            get { return _lastTrainingResultsMorning; }
            set { _lastTrainingResultsMorning = value; RaisePropertyChanged("LastTrainingResultsMorning"); }
        }
        public ObservableCollection<PlayerTraining> LastTrainingResultsAfternoon
        {
            get { return _lastTrainingResultsAfternoon; }
            set { _lastTrainingResultsAfternoon = value; RaisePropertyChanged("LastTrainingResultsAfternoon"); }
        }

        /// <summary>
        /// Callback type for OnSelectedTraining, which runs after the planned trainings have loaded
        /// without error.
        /// </summary>
        public delegate void CallbackSelected();
        public CallbackSelected OnSelectedTraining;
        
        /// <summary>
        /// Sessions that still have room, rebuilt on each planned-training load. Each list starts
        /// with a blank undefined entry; the morning list goes to the head coach box and the
        /// afternoon list to the undefined box.
        /// </summary>
        public ParameterLocalizedList<TrainingSession> TrainingSessionsAvailable { get; set; }
        public ParameterLocalizedList<TrainingSession> TrainingSessionsAvailableMorning { get; set; }
        public ParameterLocalizedList<TrainingSession> TrainingSessionsAvailableAfternoon { get; set; }

        /// <summary>
        /// Maximum number of planned trainings for each session. A session stays on offer while its
        /// planned count is below this number.
        /// </summary>
        public Dictionary<TrainingSession, Int32> TrainingSessionsLimits { get; set; }

        private LocalizedFormatedString _buyTraining;
        private LocalizedFormatedString _buyTrainingAuto;
        private LocalizedFormatedString _buyTrainingBoost;

        public LocalizedFormatedString BuyTraining
        {
            get { return _buyTraining; }
            set { _buyTraining = value; RaisePropertyChanged("BuyTraining"); }
        }
        public LocalizedFormatedString BuyTrainingAuto
        {
            get { return _buyTrainingAuto; }
            set { _buyTrainingAuto = value; RaisePropertyChanged("BuyTrainingAuto"); }
        }
        public LocalizedFormatedString BuyTrainingBoost
        {
            get { return _buyTrainingBoost; }
            set { _buyTrainingBoost = value; RaisePropertyChanged("BuyTrainingBoost"); }
        }

        private uint _trainingDayLeft;
        private uint _trainingAutoDayLeft;
        private uint _trainingBoostDayLeft;

        public UInt32 TrainingDayLeft { get { return _trainingDayLeft; } set { _trainingDayLeft = value; RaisePropertyChanged("TrainingDayLeft"); } }
        public UInt32 TrainingAutoDayLeft { get { return _trainingAutoDayLeft; } set { _trainingAutoDayLeft = value; RaisePropertyChanged("TrainingAutoDayLeft"); } }
        public UInt32 TrainingBoostDayLeft { get { return _trainingBoostDayLeft; } set { _trainingBoostDayLeft = value; RaisePropertyChanged("TrainingBoostDayLeft"); } }

        #endregion

        public TrainingView()
        {
            DesignerProperties.GetIsInDesignMode(new DependencyObject());
        }

        #region Methods

        #region Register Boxes

        /// <summary>
        /// Used to set the local TrainingBoxs
        /// </summary>
        /// <param name="trainingBoxHC">The local trainingBoxHC</param>
        /// <param name="trainingBoxUndef">The local trainingBoxUndef</param>
        /// <param name="gameSelector">The local gameSelector</param>
        public void RegisterBoxes(TrainingBox trainingBoxHC, TrainingBox trainingBoxUndef, TrainingGameSelector gameSelector)
        {
            // Stores the boxes and selector so that InitBoxes and the select handlers can reach
            // them.
            _trainingBoxHC = trainingBoxHC;
            _trainingBoxUndef = trainingBoxUndef;
            _gameSelector = gameSelector;

            // Both boxes share one game selector.
            _trainingBoxHC.View.Selector = _gameSelector;
            _trainingBoxUndef.View.Selector = _gameSelector;
        }

        public void InitBoxes()
        {
            // The selector's view is initialized first. Its later IsInitialized change is what
            // starts this view's Init.
            _gameSelector.View.Init();
            _gameSelector.View.PropertyChanged += _GameSelectorPropertyChanged;

            // Both boxes send their reload requests to _LoadTraining through PropertyChanged.
            _trainingBoxHC.View.PropertyChanged += _LoadTraining;
            _trainingBoxUndef.View.PropertyChanged += _LoadTraining;
        }

        private void _LoadTraining(object sender, PropertyChangedEventArgs e)
        {
            // A box asks for a reload by setting ReloadRequired. Only the planned trainings are
            // fetched again, not the whole chain.
            if (e.PropertyName == "ReloadRequired")
            {
                // The sender is cast to TrainingBoxView, the type of the box views this handler is
                // attached to.
                TrainingBoxView boxView = sender as TrainingBoxView;

                if (boxView.ReloadRequired)
                {
                    // Same team and world filter as the last step of the Init chain.
                    SqlFilterTraining filter = new SqlFilterTraining
                    {
                        IdTeam = Identifier.Instance.IdTeam,
                        IdWorld = Identifier.Instance.IdWorld
                    };
                    SelectTraining select = new SelectTraining();
                    // The result goes through _SelectTrainingCompleted, which recounts the totals,
                    // rebuilds the available session lists and reinitializes both boxes.
                    select.Completed += _SelectTrainingCompleted;
                    select.DoWork(filter, this);
                    // The flag is cleared once the request has been sent, so a later request from
                    // the box sets it to true again.
                    boxView.ReloadRequired = false;
                }
            }
        }

        private void _GameSelectorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Acts only on the change that leaves the selector initialized. Other property changes
            // and a false value are ignored.
            if (e.PropertyName == "IsInitialized" && _gameSelector.View.IsInitialized)
            {
                // Unsubscribing first means a later IsInitialized change cannot start Init a
                // second time.
                _gameSelector.View.PropertyChanged -= _GameSelectorPropertyChanged;

                Init();
            }
        }

        /// <summary>
        /// Summary text of the planned trainings. Its placeholders are tied to the Total properties
        /// in Init.
        /// </summary>
        private LocalizedFormatedString _drillsInfosLabel;
        public LocalizedFormatedString DrillsInfosLabel
        {
            get { return _drillsInfosLabel; }
            private set { _drillsInfosLabel = value; RaisePropertyChanged("DrillsInfosLabel"); }
        }

        #endregion

        /// <summary>
        /// Builds the fixed session tables, hands the manager scheme to the boxes, and starts the
        /// select chain for the current team and world.
        /// </summary>
        public void Init()
        {
            if (m_IsInitializing)
                return;
            // Localized training session

            _trainingSessions = new ParameterLocalizedList<TrainingSession>
            {
                new ParameterLocalized(TrainingSession.PAGE_TRAINING_WORKSHOP ,  "TOOL_TIPS_INTERFACE_ENTRAINEMENT_DRILLS" ),
                new ParameterLocalized(TrainingSession.PAGE_TRAINING_PHYSICAL , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_PHYSICAL"  ),
                new ParameterLocalized(TrainingSession.PAGE_TRAINING_VIDEO , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_VIDEO"  ),
                new ParameterLocalized(TrainingSession.PAGE_TRAINING_SCRIMMAGE , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_SCRIMMAGE"  ),
                new ParameterLocalized(TrainingSession.PAGE_TRAINING_MEETING , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_MEETING"  )
            };

            // Fresh empty lists; _SelectTrainingCompleted fills them once the planned trainings
            // are known.
            TrainingSessionsAvailable = new ParameterLocalizedList<TrainingSession>();
            TrainingSessionsAvailableMorning = new ParameterLocalizedList<TrainingSession>();
            TrainingSessionsAvailableAfternoon = new ParameterLocalizedList<TrainingSession>();

            // Example: with 2 workshop trainings planned, 3 > 2 keeps workshop on offer; a third
            // one makes 3 > 3 false and removes it.
            TrainingSessionsLimits = new Dictionary<TrainingSession, Int32>();
            TrainingSessionsLimits.Add(TrainingSession.PAGE_TRAINING_WORKSHOP, 3);
            TrainingSessionsLimits.Add(TrainingSession.PAGE_TRAINING_PHYSICAL, 3);
            TrainingSessionsLimits.Add(TrainingSession.PAGE_TRAINING_VIDEO, 2);
            TrainingSessionsLimits.Add(TrainingSession.PAGE_TRAINING_SCRIMMAGE, 10);// scrimmage limit
            TrainingSessionsLimits.Add(TrainingSession.PAGE_TRAINING_MEETING, 2);

            // Every training type belongs to exactly one session here, which is what the reverse
            // lookup in _SelectTrainingCompleted depends on.
            _managerScheme = new Dictionary<TrainingSession, ParameterLocalizedList<TypeTraining>>();

            _managerScheme.Add(TrainingSession.PAGE_TRAINING_WORKSHOP, new ParameterLocalizedList<TypeTraining>
            {
                new ParameterLocalized(TypeTraining.TEAM_PLAY , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_TEAMPLAY" ),
                new ParameterLocalized(TypeTraining.ARM_TECHNIC , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_BRAS"  ),
                new ParameterLocalized(TypeTraining.HAND_TECHNIC , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_MAINS"  ),
                new ParameterLocalized(TypeTraining.FOOT_TECHNIC , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_PIEDS"  ),
                new ParameterLocalized(TypeTraining.KICK_TECHNIC , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_COUPSDEPIED"  )
            });
            _managerScheme.Add(TrainingSession.PAGE_TRAINING_PHYSICAL, new ParameterLocalizedList<TypeTraining>
            {
                new ParameterLocalized(TypeTraining.PROGRESSION , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_PROGRESSION" ),
                new ParameterLocalized(TypeTraining.RECOVERY , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_RECOVERY"  ),
                new ParameterLocalized(TypeTraining.STAMINA , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_STAMINA"  )
            });
            _managerScheme.Add(TrainingSession.PAGE_TRAINING_VIDEO, new ParameterLocalizedList<TypeTraining>
            {
                new ParameterLocalized(TypeTraining.OFFENSIVE_PLAYER_ANALYSIS , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_ANALYSEOFFENSE" ),
                new ParameterLocalized(TypeTraining.DEFENSIVE_PLAYER_ANALYSIS , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_ANALYSEDEFENSE"  ),
                new ParameterLocalized(TypeTraining.OFFENSIVE_GAME_FIT , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_OFFENSEGAME"  ),
                new ParameterLocalized(TypeTraining.DEFENSIVE_GAME_FIT , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_DEFENSEGAME"  ),
                new ParameterLocalized(TypeTraining.SPECIAL_TEAM_GAME_FIT , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_SPECIALTEAM"  )
            });
            _managerScheme.Add(TrainingSession.PAGE_TRAINING_SCRIMMAGE, new ParameterLocalizedList<TypeTraining>
            {
                new ParameterLocalized(TypeTraining.SCRIMMAGE_OFFENSE , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_SCRIMMAGEOFFENSE" ),
                new ParameterLocalized(TypeTraining.SCRIMMAGE_DEFENSE , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_SCRIMMAGEDEFENSE"  ),
                new ParameterLocalized(TypeTraining.SCRIMMAGE_SPECIAL_TEAM , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_SCRIMMAGESPECIALTEAM"  )
            });
            _managerScheme.Add(TrainingSession.PAGE_TRAINING_MEETING, new ParameterLocalizedList<TypeTraining>
            {
                new ParameterLocalized(TypeTraining.OFFENSIVE_PLAYER_FIT , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_OFFENSIVEFIT" ),
                new ParameterLocalized(TypeTraining.DEFENSIVE_PLAYER_FIT , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_DEFENSIVEFIT"  ),
                new ParameterLocalized(TypeTraining.ADVISE_OFFENSIVE_PLAYER , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_ADVISEOFFENSIVEPLAYER"  ),
                new ParameterLocalized(TypeTraining.ADVISE_DEFENSIVE_PLAYER , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_ADVISEDEFENSIVEPLAYER"  ),
                new ParameterLocalized(TypeTraining.CHOOSE_OFFENSIVE_LEADER , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_OFFENSIVELEADER"  ),
                new ParameterLocalized(TypeTraining.CHOOSE_DEFENSIVE_LEADER , "TOOL_TIPS_INTERFACE_ENTRAINEMENT_DEFENSIVELEADER"  )
            });
            // Both boxes are registered together by RegisterBoxes, so only one of them is checked.
            // Init can run without boxes; then only the data properties are filled.
            if (_trainingBoxHC != null)
            {
                _trainingBoxHC.View.InitManagerScheme(TypeManager.HEAD_COACH, _managerScheme);
                _trainingBoxUndef.View.InitManagerScheme(TypeManager.Undefined, _managerScheme);
            }
            // Each placeholder maps to the property at the same position, so $D shows TotalDrills,
            // $F TotalFitness, $V TotalVideos, $S TotalScrimmages and $M TotalMeetings.
            DrillsInfosLabel = new LocalizedFormatedString
                (
                     "NEWS_TRAININGS", new string[] { "$D", "$F", "$V", "$S", "$M" }, this, new string[] { "TotalDrills", "TotalFitness", "TotalVideos", "TotalScrimmages", "TotalMeetings" }
                );
            // Select statMatch for getting the opponent depth chart
            SqlFilterStatMatch filter = new SqlFilterStatMatch();
            // Only finished matches of the own team in the current world are asked for.
            filter.IdTeam = Identifier.Instance.IdTeam;
            filter.TypeStatus = TypeStatus.DONE;
            filter.IdWorld = Identifier.Instance.IdWorld;
            // A new select object is created on each Init and gets the first handler of the chain.
            selectStatMatch = new SelectStatMatch();
            selectStatMatch.Completed += _SelectStatMatchCompleted;
            // With no world id the request is not sent and the chain never starts, so waiting
            // starts only with the request. It is stopped either on an error in the chain or at
            // the end of _SelectTrainingCompleted.
            if (Identifier.Instance.IdWorld > 0)
            {
                LoadingManager.Instance.StartWaiting();
                selectStatMatch.DoWork(filter);
            }
        }

        #region Select

        /// <summary>
        /// Select objects for the chain. Several handlers replace their field with a new instance
        /// before subscribing.
        /// </summary>
        private SelectStatMatch selectStatMatch = new SelectStatMatch();
        private SelectTwoTeamDepthChart selectTwoTeamDepthChart = new SelectTwoTeamDepthChart();
        private SelectPlayerDepthChart selectPlayerDepthChart = new SelectPlayerDepthChart();
        private SelectPlayer selectPlayer = new SelectPlayer();
        private SelectTrainingResult selectTrainingResult = new SelectTrainingResult();
        private SelectTrainingGameResult selectTrainingGameResult = new SelectTrainingGameResult();
        private SelectInfoPlayerMatchModifier selectInfoPlayerMatchModifier = new SelectInfoPlayerMatchModifier();
        private SelectInfoTeamMatchModifier selectInfoTeamMatchModifier = new SelectInfoTeamMatchModifier();
        private SelectTraining selectTraining = new SelectTraining();

        /// <summary>
        /// First link of the chain. A finished match leads to the two-team depth chart; no match
        /// leads to the own depth chart alone.
        /// </summary>
        private void _SelectStatMatchCompleted(Object sender, SelectStatMatchCompletedEventArgs e)
        {
            // On an error or a null result the chain ends here, so the waiting started in Init is
            // stopped.
            if (e.Error == null && e.Result != null)
            {
                // If there is a statMatch, take the depth chart of the other team
                if (e.Result.Data.Count > 0)
                {
                    UInt32 idTeam;

                    // The opponent is the local team unless that is null or is the own team, in
                    // which case the visitor is used. Example: own team 12, local 12, visitor 30
                    // gives 30; local 30 also gives 30.
                    if (e.Result.Data.Values.First().IdTeamLocal != null && Identifier.Instance.IdTeam != e.Result.Data.Values.First().IdTeamLocal)
                        idTeam = (UInt32)e.Result.Data.Values.First().IdTeamLocal;
                    else
                        idTeam = (UInt32)e.Result.Data.Values.First().IdTeamVisitor.Value;
                    

                    // Own team id first, then the opponent; _SelectDepthChartCompleted reads the
                    // result in that order.
                    selectTwoTeamDepthChart = new SelectTwoTeamDepthChart();
                    selectTwoTeamDepthChart.Completed += _SelectDepthChartCompleted;
                    selectTwoTeamDepthChart.DoWork((UInt64)Identifier.Instance.IdTeam, idTeam, Identifier.Instance.IdWorld);
                }
                else
                {
                    // With no finished match there is no opponent, so only the own depth chart is
                    // requested.
                    SqlFilterPlayer filter = new SqlFilterPlayer();
                    filter.IdTeam = Identifier.Instance.IdTeam;
                    filter.IdWorld = Identifier.Instance.IdWorld;
                    selectPlayerDepthChart.Completed += _SelectPlayerDepthChartCompleted;
                    selectPlayerDepthChart.DoWork(filter);
                }
                // Unsubscribing keeps a later completion of this select from restarting the chain.
                selectStatMatch.Completed -= _SelectStatMatchCompleted;

            }
            else
                LoadingManager.Instance.StopWaiting();
        }

        /// <summary>
        /// Spreads the two depth charts to this view and the boxes, then moves on to the player
        /// select even if this step failed.
        /// </summary>
        private void _SelectDepthChartCompleted(Object sender, SelectTwoTeamDepthChartCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // Index 0 is read as the own team and index 1 as the opponent, matching the order
                // of the ids passed to DoWork.
                Players = e.Result[0];
                OpponentPlayers = e.Result[1];
                if (_trainingBoxHC != null)
                {
                    _trainingBoxHC.View.Players = Players;
                    _trainingBoxUndef.View.Players = Players;

                    _trainingBoxHC.View.OpponentPlayers = OpponentPlayers;
                    _trainingBoxUndef.View.OpponentPlayers = OpponentPlayers;
                }
            }
            // The next step runs even after an error, with Players left as before.
            selectTwoTeamDepthChart.Completed -= _SelectDepthChartCompleted;

            SqlFilterPlayer filter = new SqlFilterPlayer
            {
                IdTeam = Identifier.Instance.IdTeam,
                IdWorld = Identifier.Instance.IdWorld
            };
            // A new SelectPlayer with this view passed along; its completion fills _teamPlayers.
            selectPlayer = new SelectPlayer();
            selectPlayer.Completed += _SelectPlayerCompleted;
            selectPlayer.DoWork(filter, this);
        }

        /// <summary>
        /// Own-only variant of the depth chart step. Opponents become an empty dictionary so that
        /// the boxes receive an empty set rather than nothing.
        /// </summary>
        private void _SelectPlayerDepthChartCompleted(Object sender, SelectPlayerDepthChartCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                Players = e.Result;
                OpponentPlayers = new SqlDictionaryPlayerJoin();
                OpponentPlayers.Data = new Dictionary<UInt64, SqlPlayerJoin>();
                if (_trainingBoxHC != null)
                {
                    _trainingBoxHC.View.Players = Players;
                    _trainingBoxUndef.View.Players = Players;

                    _trainingBoxHC.View.OpponentPlayers = OpponentPlayers;
                    _trainingBoxUndef.View.OpponentPlayers = OpponentPlayers;

                }
            }
            // As in the two-team variant, the chain goes on to the player select whatever the
            // outcome.
            selectPlayerDepthChart.Completed -= _SelectPlayerDepthChartCompleted;
            SqlFilterPlayer filter = new SqlFilterPlayer
            {
                IdTeam = Identifier.Instance.IdTeam,
                IdWorld = Identifier.Instance.IdWorld
            };
            selectPlayer = new SelectPlayer();
            selectPlayer.Completed += _SelectPlayerCompleted;
            selectPlayer.DoWork(filter, this);
        }

        /// <summary>
        /// Keeps the team roster for name lookups and moves on to the last training results. On
        /// error the chain stops and waiting ends.
        /// </summary>
        private void _SelectPlayerCompleted(Object sender, SelectPlayerCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                _teamPlayers = e.Result;

                selectPlayer.Completed -= _SelectPlayerCompleted;
                // The filter carries only the team; the world is passed as a separate argument to
                // DoWork.
                SqlFilterTrainingResult lastFilter = new SqlFilterTrainingResult() { IdTeam = Identifier.Instance.IdTeam };
                selectTrainingResult.Completed += _SelectTrainingResultCompleted;
                selectTrainingResult.DoWork(lastFilter, Identifier.Instance.IdWorld);
            }
            else
                LoadingManager.Instance.StopWaiting();
        }

        /// <summary>
        /// Groups rows by player and by training type. It relies on rows of one player, and of one
        /// type within that player, coming one after another, since each row is only compared with
        /// the previous one. Values in a group are summed and the highest regis value is kept.
        /// Example: rows (player 7, A, 0.5, 1.2), (7, A, 0.25, 1.5), (7, B, 1, 2) give slot 0 = A
        /// with " + 0.75 (1.50) " and slot 1 = B.
        /// </summary>
        private void _SelectTrainingResultCompleted(Object sender, SelectTrainingResultCompletedEventArgs e)
        {
            // The three result collections are recreated here, so every later handler that adds to
            // them must run after this one.
            LastTrainingResults = new ObservableCollection<PlayerTraining>();
            LastTrainingResultsMorning = new ObservableCollection<PlayerTraining>();
            LastTrainingResultsAfternoon = new ObservableCollection<PlayerTraining>();
            if (e.Error == null)
            {

                // Running state of the group being summed: its player, type, value total and
                // largest regis value.
                PlayerTraining playerInfo = null;
                UInt64 idPlayer = 0;
                TypeTrainingResult type = 0;
                float value = 0;
                float regisValue = 0;

                foreach (SqlTrainingResult result in e.Result.Data.Values)
                {
                    if (idPlayer == result.IdPlayer)
                    {
                        // Same player and type: add to the group.
                        if (type == result.TypeTrainingResult.Value)
                        {
                            value += result.Value.Value;
                            if (regisValue < result.RegisValue.Value)
                                regisValue = result.RegisValue.Value;
                        }
                        else
                        {
                            // The type changed: the finished group is written into the next slot,
                            // and a new group starts from this row.
                            playerInfo.Training[playerInfo.Index] = new LocalizedString((type).ToString(), false);
                            playerInfo.Result[playerInfo.Index++] = " + " + value.ToString("0.00") + " (" + regisValue.ToString("0.00") + ") ";
                            type = result.TypeTrainingResult.Value;
                            value = result.Value.Value;
                            regisValue = result.RegisValue.Value;
                        }
                    }
                    else
                    {
                        // A new player: the previous player's last group is written and their card
                        // is finished before a new one starts.
                        if (playerInfo != null)
                        {
                            playerInfo.Training[playerInfo.Index] = new LocalizedString((type).ToString(), false);
                            playerInfo.Result[playerInfo.Index++] = " + " + value.ToString("0.00") + " (" + regisValue.ToString("0.00") + ") ";
                            // The text key depends on how many slots were filled. Example: Index 3
                            // selects TRAINING_RESULT_3, whose $TRAINING1..3 and $RESULT1..3 read
                            // Training1..3 and Result1..3.
                            playerInfo.Progression =
                                new LocalizedFormatedString 
                                (
                                    "TRAINING_RESULT_" + playerInfo.Index, 
                                    new string[] { "$TRAINING1", "$TRAINING2", "$TRAINING3", "$TRAINING4", "$TRAINING5", "$TRAINING6", "$TRAINING7", "$TRAINING8", "$TRAINING9", "$TRAINING10","$TRAINING11",
                                        "$RESULT1","$RESULT2","$RESULT3","$RESULT4","$RESULT5","$RESULT6","$RESULT7","$RESULT8","$RESULT9","$RESULT10","$RESULT11" },
                                    playerInfo,
                                    new string[] { "Training1", "Training2", "Training3", "Training4", "Training5", "Training6", "Training7", "Training8", "Training9", "Training10", "Training11",
                                        "Result1","Result2","Result3","Result4","Result5","Result6","Result7","Result8","Result9","Result10","Result11" }
                                );
                            LastTrainingResults.Add(playerInfo);
                            LastTrainingResultsMorning.Add(playerInfo);
                        }
                        // Starts a new group and a new card for this player.
                        idPlayer = result.IdPlayer.Value;
                        type = result.TypeTrainingResult.Value;
                        value = result.Value.Value;
                        regisValue = result.RegisValue.Value;

                        playerInfo = new PlayerTraining();
                        // The name is looked up in the roster by player id.
                        playerInfo.Name = _teamPlayers.Data[(result.IdPlayer).Value].PlayerProfileAndType;
                    }
                }
                // The loop never finishes the last player, so the last group and card are written
                // here.
                if (playerInfo != null)
                {
                    playerInfo.Training[playerInfo.Index] = new LocalizedString((type).ToString(), false);
                    playerInfo.Result[playerInfo.Index++] = " + " + value.ToString("0.00") + " (" + regisValue.ToString("0.00") + ") ";
                    playerInfo.Progression =
                        new LocalizedFormatedString
                        (
                            "TRAINING_RESULT_" + playerInfo.Index,
                            new string[] { "$TRAINING1", "$TRAINING2", "$TRAINING3", "$TRAINING4", "$TRAINING5", "$TRAINING6", "$TRAINING7", "$TRAINING8", "$TRAINING9", "$TRAINING10","$TRAINING11",
                                        "$RESULT1","$RESULT2","$RESULT3","$RESULT4","$RESULT5","$RESULT6","$RESULT7","$RESULT8","$RESULT9","$RESULT10","$RESULT11" },
                            playerInfo,
                            new string[] { "Training1", "Training2", "Training3", "Training4", "Training5", "Training6", "Training7", "Training8", "Training9", "Training10", "Training11",
                                        "Result1","Result2","Result3","Result4","Result5","Result6","Result7","Result8","Result9","Result10","Result11" }
                        );
                    LastTrainingResults.Add(playerInfo);
                    LastTrainingResultsMorning.Add(playerInfo);
                }
            }
            // Whatever the outcome, the next step loads the training game results.
            selectTrainingResult.Completed -= _SelectTrainingResultCompleted;

            // GameClause is set on this filter; the select decides what it means.
            SqlFilterTrainingGameResult lastGameResultFilter = new SqlFilterTrainingGameResult() { IdTeam = Identifier.Instance.IdTeam, GameClause = true };
            selectTrainingGameResult = new SelectTrainingGameResult();
            selectTrainingGameResult.Completed += _SelectTrainingGameResultCompleted;
            selectTrainingGameResult.DoWork(lastGameResultFilter, Identifier.Instance.IdWorld);
        }

        /// <summary>
        /// Builds one card per player from training game rows, one slot per row, with the game name
        /// as the training text. Rows of one player must be adjacent. The cards go to the afternoon
        /// list.
        /// </summary>
        private void _SelectTrainingGameResultCompleted(Object sender, SelectTrainingGameResultCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                PlayerTraining playerInfo = null;
                UInt64 idPlayer = 0;

                foreach (SqlTrainingGameResult result in e.Result.Data.Values)
                {
                    if (idPlayer == result.IdPlayer)
                    {
                        // The same player again: this row takes the next slot, with value and
                        // regis value written as they come, without formatting.
                        playerInfo.Training[playerInfo.Index] = new LocalizedString(result.GameName, false);
                        playerInfo.Result[playerInfo.Index++] = " + " + result.Value + " (" + result.RegisValue + ")";
                    }
                    else
                    {
                        if (playerInfo != null)
                        {
                            // The previous player's card is complete; its slot count picks the
                            // TRAINING_RESULT_ key.
                            playerInfo.Progression =
                                new LocalizedFormatedString
                                (
                                    "TRAINING_RESULT_" + playerInfo.Index, 
                                    new string[] { "$TRAINING1", "$TRAINING2", "$TRAINING3", "$TRAINING4", "$TRAINING5", "$TRAINING6", "$TRAINING7", "$TRAINING8", "$TRAINING9", "$TRAINING10","$TRAINING11",
                                        "$RESULT1","$RESULT2","$RESULT3","$RESULT4","$RESULT5","$RESULT6","$RESULT7","$RESULT8","$RESULT9","$RESULT10","$RESULT11" },
                                    playerInfo,
                                    new string[] { "Training1", "Training2", "Training3", "Training4", "Training5", "Training6", "Training7", "Training8", "Training9", "Training10", "Training11",
                                        "Result1","Result2","Result3","Result4","Result5","Result6","Result7","Result8","Result9","Result10","Result11" }
                                );
                            LastTrainingResults.Add(playerInfo);
                            LastTrainingResultsAfternoon.Add(playerInfo);
                        }
                        idPlayer = result.IdPlayer.Value;
                        playerInfo = new PlayerTraining();
                        playerInfo.Name = _teamPlayers.Data[(result.IdPlayer).Value].PlayerProfileAndType;
                        // The first row of a new player fills slot 0 at once. Its result is
                        // written without the " + " prefix that later rows get.
                        playerInfo.Training[playerInfo.Index] = new LocalizedString(result.GameName, false);
                        playerInfo.Result[playerInfo.Index++] = result.Value + " (" + result.RegisValue + ")";
                    }
                }
                if (playerInfo != null)
                {
                    playerInfo.Progression =
                        new LocalizedFormatedString
                        (
                           "TRAINING_RESULT_" + playerInfo.Index, 
                           new string[] { "$TRAINING1", "$TRAINING2", "$TRAINING3", "$TRAINING4", "$TRAINING5", "$TRAINING6", "$TRAINING7", "$TRAINING8", "$TRAINING9", "$TRAINING10","$TRAINING11",
                                        "$RESULT1","$RESULT2","$RESULT3","$RESULT4","$RESULT5","$RESULT6","$RESULT7","$RESULT8","$RESULT9","$RESULT10","$RESULT11" },
                           playerInfo,
                           new string[] { "Training1", "Training2", "Training3", "Training4", "Training5", "Training6", "Training7", "Training8", "Training9", "Training10", "Training11",
                                        "Result1","Result2","Result3","Result4","Result5","Result6","Result7","Result8","Result9","Result10","Result11" }
                        );
                    LastTrainingResults.Add(playerInfo);
                    LastTrainingResultsAfternoon.Add(playerInfo);
                }
            }
            // The chain goes on to the player match modifiers even after an error.
            selectTrainingGameResult.Completed -= _SelectTrainingGameResultCompleted;

            SqlFilterInfoPlayerMatchModifier lastModifiers = new SqlFilterInfoPlayerMatchModifier() { IdTeam = Identifier.Instance.IdTeam };
            selectInfoPlayerMatchModifier = new SelectInfoPlayerMatchModifier();
            selectInfoPlayerMatchModifier.Completed += _SelectInfoPlayerMatchModifierCompleted;
            selectInfoPlayerMatchModifier.DoWork(lastModifiers, Identifier.Instance.IdWorld);
        }

        /// <summary>
        /// Builds one card per player listing match modifier types in the Training slots only, with
        /// TRAINING_BONUS_ keys that have at most five placeholders. Rows of one player must be
        /// adjacent. The cards go to the morning list.
        /// </summary>
        private void _SelectInfoPlayerMatchModifierCompleted(Object sender, SelectInfoPlayerMatchModifierCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                PlayerTraining playerInfo = null;
                UInt64 idPlayer = 0;

                foreach (SqlInfoPlayerMatchModifier result in e.Result.Data.Values)
                {
                    // Each further modifier of the same player takes the next Training slot.
                    if (idPlayer == result.IdPlayer)
                        playerInfo.Training[playerInfo.Index++] = new LocalizedString(result.TypeMatchModifier.ToString(), false);
                    else
                    {
                        if (playerInfo != null)
                        {
                            // Example: a player with two modifiers ends at Index 2 and uses
                            // TRAINING_BONUS_2, whose $BONUS1 and $BONUS2 read Training1 and
                            // Training2.
                            playerInfo.Progression =
                                new LocalizedFormatedString
                                (
                                    "TRAINING_BONUS_" + playerInfo.Index, 
                                    new string[] { "$BONUS1", "$BONUS2", "$BONUS3", "$BONUS4", "$BONUS5" },
                                    playerInfo,
                                    new string[] { "Training1", "Training2", "Training3", "Training4", "Training5" }
                                );
                            LastTrainingResults.Add(playerInfo);
                            LastTrainingResultsMorning.Add(playerInfo);
                        }
                        idPlayer = result.IdPlayer.Value;

                        playerInfo = new PlayerTraining();
                        playerInfo.Training[playerInfo.Index++] = new LocalizedString(result.TypeMatchModifier.ToString(), false);
                        // A player missing from the roster is shown by name, surname and type from
                        // the modifier row itself.
                        playerInfo.Name = _teamPlayers.Data.ContainsKey(result.IdPlayer.Value) ? _teamPlayers.Data[(result.IdPlayer).Value].PlayerProfileAndType : result.Name + ", " + result.Surname + ", " + result.TypePlayer;
                    }
                }
                if (playerInfo != null)
                {
                    playerInfo.Progression =
                        new LocalizedFormatedString
                            (
                                "TRAINING_BONUS_" + playerInfo.Index, 
                                new string[] { "$BONUS1", "$BONUS2", "$BONUS3", "$BONUS4", "$BONUS5" },
                                playerInfo,
                                new string[] { "Training1", "Training2", "Training3", "Training4", "Training5" }
                            );
                    LastTrainingResults.Add(playerInfo);
                    LastTrainingResultsMorning.Add(playerInfo);
                }
            }
            // The team modifiers come next, whatever the outcome.
            selectInfoPlayerMatchModifier.Completed -= _SelectInfoPlayerMatchModifierCompleted;

            SqlFilterInfoTeamMatchModifier lastTeamModifiers = new SqlFilterInfoTeamMatchModifier() { IdTeam = Identifier.Instance.IdTeam };
            selectInfoTeamMatchModifier.Completed += _SelectInfoTeamMatchModifierCompleted;
            selectInfoTeamMatchModifier.DoWork(lastTeamModifiers, Identifier.Instance.IdWorld);
        }

        /// <summary>
        /// Collects all team match modifiers into a single card named Team in the afternoon list.
        /// No card is added when there are none.
        /// </summary>
        private void _SelectInfoTeamMatchModifierCompleted(Object sender, SelectInfoTeamMatchModifierCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                if (e.Result.Data.Values.Count > 0)
                {
                    PlayerTraining playerInfo = new PlayerTraining() { Name = "Team" };
                    String teamModifiers = String.Empty;
                    // Each modifier adds "TypeGame/FormationName/Name " to one string. Example:
                    // two rows give "A/F1/N1 A/F2/N2 ".
                    foreach (SqlInfoTeamMatchModifier result in e.Result.Data.Values)
                        teamModifiers += result.TypeGame + "/" + result.FormationName + "/" + result.Name + " ";
                    playerInfo.Result[0] = teamModifiers;

                    // TRAINING_ANYTHING has one placeholder, filled from Result1, the joined
                    // string.
                    playerInfo.Progression =
                        new LocalizedFormatedString("TRAINING_ANYTHING", "$ANYTHING", playerInfo, "Result1");
                    LastTrainingResults.Add(playerInfo);
                    LastTrainingResultsAfternoon.Add(playerInfo);
                }
            }
            selectInfoTeamMatchModifier.Completed -= _SelectInfoTeamMatchModifierCompleted;

            // The last link loads the planned trainings; _SelectTrainingCompleted ends the chain.
            SqlFilterTraining filter = new SqlFilterTraining
            {
                IdTeam = Identifier.Instance.IdTeam,
                IdWorld = Identifier.Instance.IdWorld
            };
            
                SelectTraining select = new SelectTraining();
                select.Completed += _SelectTrainingCompleted;
                select.DoWork(filter, this);
        }

        #region Totals

        /// <summary>
        /// Planned training counts by session, recomputed on each planned-training load and bound
        /// to DrillsInfosLabel.
        /// </summary>
        public Int32 TotalVideos
        {
            get { return _TotalVideos; }
            set { _TotalVideos = value; RaisePropertyChanged("TotalVideos"); }
        }
        
        public Int32 TotalScrimmages
        {
            get { return _TotalScrimmages; }
            set { _TotalScrimmages = value; RaisePropertyChanged("TotalScrimmages"); }
        }

        public Int32 TotalFitness
        {
            get { return _TotalFitness; }
            set { _TotalFitness = value; RaisePropertyChanged("TotalFitness"); }
        }

        public Int32 TotalDrills
        {
            get { return _TotalDrills; }
            set { _TotalDrills = value; RaisePropertyChanged("TotalDrills"); }
        }

        public Int32 TotalMeetings
        {
            get { return _TotalMeetings; }
            set { _TotalMeetings = value; RaisePropertyChanged("TotalMeetings"); }
        }

        #endregion

        /// <summary>
        /// Backing fields of the totals.
        /// </summary>
        Int32 _TotalVideos = 0;
        Int32 _TotalScrimmages = 0;
        Int32 _TotalFitness = 0;
        Int32 _TotalDrills = 0;
        Int32 _TotalMeetings = 0;


        /// <summary>
        /// Final handler, also used for box reloads. It counts planned trainings by session, offers
        /// each session that is still below its limit, and fills both boxes. It always clears the
        /// init flag and stops waiting, even after an error.
        /// </summary>
        private void _SelectTrainingCompleted(Object sender, SelectTrainingCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // Planned count per session, used for the limit check below.
                Dictionary<TrainingSession, Int32> numberTrainingSessions = new Dictionary<TrainingSession, Int32>();

                // The totals restart at zero, so a reload does not add to earlier counts.
                TotalDrills = TotalFitness = TotalMeetings = TotalScrimmages= TotalVideos = 0;
                foreach (SqlTraining training in e.Result.Data.Values)
                {
                    // Finds the first session whose scheme lists this training's type. If none
                    // lists it, corresponding is default(TrainingSession).
                    TrainingSession corresponding = _managerScheme.Keys.FirstOrDefault(key => _managerScheme[key].FirstOrDefault(value => (TypeTraining)value.Value == training.TypeTraining) != default(ParameterLocalized));
                    
                    switch (corresponding)
                    {
                        case TrainingSession.PAGE_TRAINING_WORKSHOP : TotalDrills += 1;
                            break;
                        case TrainingSession.PAGE_TRAINING_MEETING: TotalMeetings += 1;
                            break;
                        case TrainingSession.PAGE_TRAINING_PHYSICAL: TotalFitness += 1;
                            break;
                        case TrainingSession.PAGE_TRAINING_SCRIMMAGE : TotalScrimmages += 1;
                            break;
                        case TrainingSession.PAGE_TRAINING_VIDEO : TotalVideos += 1;
                            break;
                    }

                    // Sessions are added on first sight, so a missing key below means zero
                    // planned.
                    if (!numberTrainingSessions.ContainsKey(corresponding))
                        numberTrainingSessions.Add(corresponding, 0);
                    numberTrainingSessions[corresponding]++;
                }

                if (_trainingBoxHC != null)
                {
                    // The lists are cleared and refilled rather than replaced, so existing
                    // references to them stay valid.
                    TrainingSessionsAvailable.Clear();
                    TrainingSessionsAvailableAfternoon.Clear();
                    TrainingSessionsAvailableMorning.Clear();

                    // Each list starts with a blank undefined choice.
                    TrainingSessionsAvailable.Add(new ParameterLocalized(TrainingSession.TRAINING_SESSION_UNDEFINED , " "));
                    TrainingSessionsAvailableMorning.Add(new ParameterLocalized(TrainingSession.TRAINING_SESSION_UNDEFINED , " "));
                    TrainingSessionsAvailableAfternoon.Add(new ParameterLocalized(TrainingSession.TRAINING_SESSION_UNDEFINED , " "));

                    foreach (ParameterLocalized item in _trainingSessions)
                    {
                        // Example: scrimmage with 4 planned gives 10 > 4, so it stays available;
                        // meeting with 2 planned gives 2 > 2, which is false, so it is dropped.
                        if (TrainingSessionsLimits[(TrainingSession)item.Value] > (numberTrainingSessions.ContainsKey((TrainingSession)item.Value) ? numberTrainingSessions[(TrainingSession)item.Value] : 0))
                        {
                            TrainingSessionsAvailable.Add(item);
                            // Workshop and physical go to the morning list; video, scrimmage and
                            // meeting go to the afternoon list.
                            switch ((TrainingSession)item.Value)
                            {
                                case TrainingSession.PAGE_TRAINING_WORKSHOP:
                                case TrainingSession.PAGE_TRAINING_PHYSICAL:
                                    TrainingSessionsAvailableMorning.Add(item); break;
                                case TrainingSession.PAGE_TRAINING_VIDEO:
                                case TrainingSession.PAGE_TRAINING_SCRIMMAGE:
                                case TrainingSession.PAGE_TRAINING_MEETING:
                                    TrainingSessionsAvailableAfternoon.Add(item); break;
                            }
                        }
                    }
                    // The head coach box gets only head-coach trainings and the morning sessions.
                    _trainingBoxHC.View.Init(e.Result.Data.Values.Where(obj => obj.TypeManager == TypeManager.HEAD_COACH).ToList(), _trainingSessions, TrainingSessionsAvailableMorning);
                    // The undefined box gets trainings with an undefined manager and the afternoon
                    // sessions.
                    _trainingBoxUndef.View.Init(e.Result.Data.Values.Where(obj => obj.TypeManager == TypeManager.Undefined).ToList(), _trainingSessions, TrainingSessionsAvailableAfternoon); 
                }

                // Runs only after a load without error.
                if (OnSelectedTraining != null)
                    OnSelectedTraining();
            }
            selectTraining.Completed -= _SelectTrainingCompleted;
            m_IsInitializing = false;
            // Ends the waiting started in Init.
            LoadingManager.Instance.StopWaiting();
        }
        #endregion
        #endregion


        #region TrainingResult
        /// <summary>
        /// One row of the results list. It holds up to 11 training texts and 11 result texts,
        /// exposed as numbered properties so that the localized strings can read them by property
        /// name.
        /// </summary>
        public class PlayerTraining : DataView
        {
            public LocalizedString[] Training { get; private set; }
            public string[] Result { get; private set; }
            /// <summary>
            /// Next free slot. The handlers write a slot and then step this forward.
            /// </summary>
            private uint index;
            public UInt32 Index
            {
                get { return index; }
                // Values above 10 become 10, so Index always addresses one of the 11 slots of
                // Training and Result.
                set { index = (UInt32)(value < 10 ? value : 10); }
            }
            public String Name { get; set; }
            public LocalizedFormatedString Progression { get; set; }
            /// <summary>
            /// Fixed property names for the Result slots, used as the targets of the $RESULTn
            /// placeholders.
            /// </summary>
            public String Result1 { get { return Result[0]; } }
            public String Result2 { get { return Result[1]; } }
            public String Result3 { get { return Result[2]; } }
            public String Result4 { get { return Result[3]; } }
            public String Result5 { get { return Result[4]; } }
            public String Result6 { get { return Result[5]; } }
            public String Result7 { get { return Result[6]; } }
            public String Result8 { get { return Result[7]; } }
            public String Result9 { get { return Result[8]; } }
            public String Result10 { get { return Result[9]; } }
            public String Result11 { get { return Result[10]; } }
            /// <summary>
            /// Fixed property names for the Training slots, used as the targets of the $TRAININGn
            /// and $BONUSn placeholders.
            /// </summary>
            public LocalizedString Training1 { get { return Training[0]; } }
            public LocalizedString Training2 { get { return Training[1]; } }
            public LocalizedString Training3 { get { return Training[2]; } }
            public LocalizedString Training4 { get { return Training[3]; } }
            public LocalizedString Training5 { get { return Training[4]; } }
            public LocalizedString Training6 { get { return Training[5]; } }
            public LocalizedString Training7 { get { return Training[6]; } }
            public LocalizedString Training8 { get { return Training[7]; } }
            public LocalizedString Training9 { get { return Training[8]; } }
            public LocalizedString Training10 { get { return Training[9]; } }
            public LocalizedString Training11 { get { return Training[10]; } }
            /// <summary>
            /// Both arrays have 11 entries, matching the 11 numbered properties and the largest
            /// index Index allows.
            /// </summary>
            public PlayerTraining()
            {
                Training = new LocalizedString[11];
                Result = new string[11];
                Index = 0;
            }
        }

        #endregion
    }
}
