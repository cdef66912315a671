/*
 * Drives the replay screen of a recorded match. Setting SqlStatMatch runs UpdateData, which raises
 * InitStart, clears the current replay and starts three independent asynchronous loads: the two
 * full teams, the two player rosters and the compressed replay bytes. Each completion callback
 * stores its result and calls ManageInitDoneEvent, which raises InitDone only once both team
 * callbacks, both roster callbacks and a non-null MatchReplay are in, so the callbacks may arrive
 * in any order. Choosing a game through CurrentGameReplay resets the frame range, recomputes the
 * running scores and refreshes the per-game roster views. Playback is steered through the state
 * and timer of a ReplayManager.
 */
using System;
using Client.ReplayTools;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using System.Linq;
using Client.Utils;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Join;
using Server.Sql.Filter;
using SLReplay;
using DataBaseLite;
using DataBaseLite.Handler;

namespace Client.DataView
{
    /// <summary>
    /// Bindable view model for one match replay: it gathers team, roster and replay data, exposes
    /// the selected game's frame range and rosters, and forwards play, pause and stop requests to
    /// its ReplayManager.
    /// </summary>
    public class ReplayView : DataView
    {
        /// <summary>
        /// Index of the home side, both into each game's TeamsReplay array and as the team index
        /// passed to MatchReplay.GetTotalTeamScore.
        /// </summary>
        protected const int _localIdx = 0;
        /// <summary>
        /// Index of the away side, used the same way as _localIdx.
        /// </summary>
        protected const int _visitorIdx = 1;

        /// <summary>
        /// Static, so one dictionary is shared by every ReplayView: any instance's GetPlayers
        /// clears it and refills it from its own two rosters.
        /// </summary>
        private static Dictionary<ulong, SqlPlayerJoin> _playerDic = new Dictionary<ulong, SqlPlayerJoin>();

        public enum DisplayChoice
        {
            ROSTERS,
            PLAYS
        }

        public delegate void InitStartEventHandler(object sender, EventArgs e);
        private InitStartEventHandler ih;
        /// <summary>
        /// Custom accessors keep the handler list in ih and update it without a lock, so
        /// subscribers may be added or removed from several threads.
        /// </summary>
        public event InitStartEventHandler InitStart
        {
            add
            {
                InitStartEventHandler ihPrev;
                InitStartEventHandler ihOriginal = this.ih;
                do
                {
                    ihPrev = ihOriginal;
                    InitStartEventHandler ihNew = (InitStartEventHandler)Delegate.Combine(ihPrev, value);
                    // CompareExchange stores the combined delegate only if ih still holds the
                    // value read; if another thread changed it meanwhile, the loop retries with
                    // the newer list so neither change is lost.
                    ihOriginal = System.Threading.Interlocked.CompareExchange(ref this.ih, ihNew, ihPrev);
                } while (ihOriginal != ihPrev);
            }
            remove
            {
                InitStartEventHandler ihPrev;
                InitStartEventHandler ihOriginal = this.ih;
                do
                {
                    ihPrev = ihOriginal;
                    InitStartEventHandler ihNew = (InitStartEventHandler)Delegate.Remove(ihPrev, value);
                    // Same retry loop as in add: the removal is written only if no other thread
                    // replaced ih since it was read.
                    ihOriginal = System.Threading.Interlocked.CompareExchange(ref this.ih, ihNew, ihPrev);
                } while (ihOriginal != ihPrev);
            }
        }
        /// <summary>
        /// Raised by UpdateData before any loading starts. The handler list is first copied into a
        /// local, so a concurrent unsubscribe cannot turn it null between the check and the call.
        /// </summary>
        protected void RaiseInitStart()
        {
            //
            // Explicit null check supports either (1) one or more subscribers to the event
            // or (2) no subscribers to the event. Extremely important. Never omit it.
            //
            var hLocal = ih;
            if (hLocal != null)
                hLocal(this, new EventArgs());
        }

        public delegate void InitialisationCompletedEventHandler(object sender, EventArgs e);
        private InitialisationCompletedEventHandler ii;
        /// <summary>
        /// Raised by ManageInitDoneEvent once teams, rosters and the replay are all available; uses
        /// the same lock-free add and remove pattern as InitStart.
        /// </summary>
        public event InitialisationCompletedEventHandler InitDone
        {
            add
            {
                InitialisationCompletedEventHandler iiPrev;
                InitialisationCompletedEventHandler iiOriginal = this.ii;
                do
                {
                    iiPrev = iiOriginal;
                    InitialisationCompletedEventHandler iiNew = (InitialisationCompletedEventHandler)Delegate.Combine(iiPrev, value);
                    iiOriginal = System.Threading.Interlocked.CompareExchange(ref this.ii, iiNew, iiPrev);
                } while (iiOriginal != iiPrev);
            }
            remove
            {
                InitialisationCompletedEventHandler iiPrev;
                InitialisationCompletedEventHandler iiOriginal = this.ii;
                do
                {
                    iiPrev = iiOriginal;
                    InitialisationCompletedEventHandler iiNew = (InitialisationCompletedEventHandler)Delegate.Remove(iiPrev, value);
                    iiOriginal = System.Threading.Interlocked.CompareExchange(ref this.ii, iiNew, iiPrev);
                } while (iiOriginal != iiPrev);
            }
        }
        /// <summary>
        /// Copies ii into a local for the same reason as RaiseInitStart.
        /// </summary>
        protected void RaiseInitDone()
        {
            //
            // Explicit null check supports either (1) one or more subscribers to the event
            // or (2) no subscribers to the event. Extremely important. Never omit it.
            //
            var hLocal = ii;
            if (hLocal != null)
                hLocal(this, new EventArgs());
        }

        public ObservableCollection<MatchDescriptor> MatchList { get; private set; }
        public ParameterLocalizedList<DisplayChoice> DisplayChoiceList { get; private set; }
        public ParameterLocalizedList<DisplayChoice> DisplayChoiceListNoReplay { get; private set; }

        private GetStatReplay getStatReplay = new GetStatReplay();

        /// <summary>
        /// When true, a missing replay on the server yields an empty MatchReplay rather than an
        /// error message, and selecting a game does not recompute the stored scores.
        /// </summary>
        public bool matchInteractif = false;

        private DisplayChoice _UserChoice;
        public DisplayChoice UserChoice
        {
            get
            {
                return _UserChoice;
            }
            set
            {
                _UserChoice = value;
                RaisePropertyChanged("UserChoice");
            }
        }

        private SqlStatMatch _SqlStatMatch;
        public SqlStatMatch SqlStatMatch
        {
            get
            {
                return _SqlStatMatch;
            }
            set
            {
                _SqlStatMatch = value;
                RaisePropertyChanged("SqlStatMatch");
                // Assigning a match restarts the whole load: UpdateData clears the replay and
                // re-queries teams, rosters and replay bytes for the new value.
                UpdateData();
            }
        }

        //=============================================================================================
        //                                          PLAYBACK
        //=============================================================================================

        private MatchReplay _MatchReplay;
        public MatchReplay MatchReplay
        {
            get
            {
                return _MatchReplay;
            }
            // Besides the property itself, notifies the team-name and game-list properties that
            // are computed from the replay, so bindings re-read them.
            set
            {
                _MatchReplay = value;
                RaisePropertyChanged("MatchReplay");
                RaisePropertyChanged("TeamName0");
                RaisePropertyChanged("TeamName1");
                RaisePropertyChanged("MatchContent");
            }
        }
        public string TeamName0
        {
            get
            {
                if (MatchReplay == null)
                    return null;
                return MatchReplay.TeamName0;
            }
        }
        public string TeamTrigram0
        {
            get
            {
                if (MatchReplay == null)
                    return null;
                return MatchReplay.TeamName0;
            }
        }
        public string TeamName1
        {
            get
            {
                if (MatchReplay == null)
                    return null;
                return MatchReplay.TeamName1;
            }
        }
        /// <summary>
        /// The list of games inside the loaded replay, or null while no replay is loaded.
        /// </summary>
        public List<GameReplay> MatchContent
        {
            get
            {
                if (MatchReplay == null)
                    return null;
                return MatchReplay.GamesReplay;
            }
        }

        private GameReplay _CurrentGameReplay;
        public GameReplay CurrentGameReplay
        {
            get
            {
                return _CurrentGameReplay;
            }
            // Setting a game also sets its index and the running scores, notifies all per-game
            // roster views and resets the frame range.
            set
            {
                _CurrentGameReplay = value;
                if (value != null && MatchReplay != null)
                {
                    // IndexOf returns -1 when the game is not in the current replay's list. The
                    // index must be set before the scores, because GetCurrentTeamScore reads
                    // CurrentGameReplayIndex.
                    CurrentGameReplayIndex = MatchReplay.GamesReplay.IndexOf(value);
                    if (!matchInteractif)
                    {
                        m_teamACurrentScore = GetCurrentTeamScore(_localIdx);
                        m_teamBCurrentScore = GetCurrentTeamScore(_visitorIdx);
                    }
                }
                RaisePropertyChanged("PlayerTeam0ForCurrentGame");
                RaisePropertyChanged("PlayerTeam0ForCurrentGame_FirstPart");
                RaisePropertyChanged("PlayerTeam0ForCurrentGame_SecondPart");
                RaisePropertyChanged("PlayerTeam0ForCurrentGame_ThirdPart");

                RaisePropertyChanged("PlayerTeam1ForCurrentGame");
                RaisePropertyChanged("PlayerTeam1ForCurrentGame_FirstPart");
                RaisePropertyChanged("PlayerTeam1ForCurrentGame_SecondPart");
                RaisePropertyChanged("PlayerTeam1ForCurrentGame_ThirdPart");

                RaisePropertyChanged("CurrentGameReplay");

                if (value != null)
                {
                    FrameIndex = 0;
                    // FrameCount holds the last valid frame index, not the number of frames: a
                    // game with 101 key frames gives FrameCount 100, so frames 0 to 100 can be
                    // shown.
                    FrameCount = value.BallReplay.KeyFrames.Count - 1;
                }
                else
                {
                    // Without a game, both the range and the position fall back to zero.
                    FrameCount = 0;
                    FrameIndex = 0;
                }
            }
        }

        private int _CurrentGameReplayIndex;
        /// <summary>
        /// Written only by the CurrentGameReplay setter and raises no change notification.
        /// </summary>
        public int CurrentGameReplayIndex
        {
            get
            {
                return _CurrentGameReplayIndex;
            }
            set
            {
                _CurrentGameReplayIndex = value;
            }
        }

        private int _FrameIndex;
        public int FrameIndex
        {
            get
            {
                return _FrameIndex;
            }
            set
            {
                _FrameIndex = value;                
                RaisePropertyChanged("FrameIndex");
            }
        }

        /// <summary>
        /// Playback time of the current frame, derived from the replay's fixed step: frame 50 with
        /// a step of 0.04 s gives 2.0 s. The FrameIndex setter raises no notification for this
        /// property.
        /// </summary>
        public double ElapsedTimeForCurrentGame
        {
            get
            {
                if (MatchReplay == null)
                    return 0;

                return FrameIndex * MatchReplay.StepInSeconds;
            }
        }

        private int _FrameCount;
        public int FrameCount
        {
            get
            {
                return _FrameCount;
            }
            set
            {
                _FrameCount = value;
                RaisePropertyChanged("FrameCount");
            }
        }

        private ReplayManager _replayManager;
        /// <summary>
        /// Created once in the constructor; the private setter keeps callers from swapping it.
        /// </summary>
        public ReplayManager CustomReplayManager
        {
            get
            {
                return _replayManager;
            }
            private set
            {
                _replayManager = value;
            }
        }

        SqlDictionaryPlayerJoin _playerTeam_0;
        public SqlDictionaryPlayerJoin PlayerTeam0
        {
            get
            {
                return _playerTeam_0;
            }
            // A new roster also changes every per-game slice of it, so all four derived properties
            // are notified.
            set
            {
                _playerTeam_0 = value;
                RaisePropertyChanged("PlayerTeam0");

                RaisePropertyChanged("PlayerTeam0ForCurrentGame");
                RaisePropertyChanged("PlayerTeam0ForCurrentGame_FirstPart");
                RaisePropertyChanged("PlayerTeam0ForCurrentGame_SecondPart");
                RaisePropertyChanged("PlayerTeam0ForCurrentGame_ThirdPart");
            }
        }
        /// <summary>
        /// With a game selected, keeps only the home players whose id appears in that game's home
        /// PlayerIDs; ids are cast to int for the comparison. Without a game, or without a replay,
        /// the whole roster is returned.
        /// </summary>
        public IEnumerable<SqlPlayerJoin> PlayerTeam0ForCurrentGame
        {
            get
            {
                if (PlayerTeam0 == null)
                    return null;

                if (CurrentGameReplay != null && MatchReplay != null)
                    return PlayerTeam0.Data.Values.Where(tmpPlayer => CurrentGameReplay.TeamsReplay[_localIdx].PlayerIDs.Contains((int)tmpPlayer.Id));
                else
                    return PlayerTeam0.Data.Values;
            }
        }
        /// <summary>
        /// Splits the filtered roster into display groups of at most four, four and three players:
        /// this part holds positions 0 to 3. With 9 players the parts hold 4, 4 and 1; with 3
        /// players they hold 3, 0 and 0.
        /// </summary>
        public IEnumerable<SqlPlayerJoin> PlayerTeam0ForCurrentGame_FirstPart
        {
            get
            {
                if (PlayerTeam0ForCurrentGame == null)
                    return null;

                // Each ToList call enumerates the lazy filter again, so every check and index
                // reads a fresh copy in the same order.
                List<SqlPlayerJoin> list = new List<SqlPlayerJoin>();
                if (PlayerTeam0ForCurrentGame.ToList().Count > 0)
                    list.Add(PlayerTeam0ForCurrentGame.ToList()[0]);
                if (PlayerTeam0ForCurrentGame.ToList().Count > 1)
                    list.Add(PlayerTeam0ForCurrentGame.ToList()[1]);
                if (PlayerTeam0ForCurrentGame.ToList().Count > 2)
                    list.Add(PlayerTeam0ForCurrentGame.ToList()[2]);
                if (PlayerTeam0ForCurrentGame.ToList().Count > 3)
                    list.Add(PlayerTeam0ForCurrentGame.ToList()[3]);
                return list;
            }            
        }
        /// <summary>
        /// Positions 4 to 7 of the filtered home roster; empty when it has four players or fewer.
        /// </summary>
        public IEnumerable<SqlPlayerJoin> PlayerTeam0ForCurrentGame_SecondPart
        {
            get
            {
                if (PlayerTeam0ForCurrentGame == null)
                    return null;

                List<SqlPlayerJoin> list = new List<SqlPlayerJoin>();
                if (PlayerTeam0ForCurrentGame.ToList().Count > 4)
                    list.Add(PlayerTeam0ForCurrentGame.ToList()[4]);
                if (PlayerTeam0ForCurrentGame.ToList().Count > 5)
                    list.Add(PlayerTeam0ForCurrentGame.ToList()[5]);
                if (PlayerTeam0ForCurrentGame.ToList().Count > 6)
                    list.Add(PlayerTeam0ForCurrentGame.ToList()[6]);
                if (PlayerTeam0ForCurrentGame.ToList().Count > 7)
                    list.Add(PlayerTeam0ForCurrentGame.ToList()[7]);
                return list;
            }
        }
        /// <summary>
        /// Positions 8 to 10 of the filtered home roster; players past position 10 appear in none
        /// of the three parts.
        /// </summary>
        public IEnumerable<SqlPlayerJoin> PlayerTeam0ForCurrentGame_ThirdPart
        {
            get
            {
                if (PlayerTeam0ForCurrentGame == null)
                    return null;

                List<SqlPlayerJoin> list = new List<SqlPlayerJoin>();
                if (PlayerTeam0ForCurrentGame.ToList().Count > 8)
                    list.Add(PlayerTeam0ForCurrentGame.ToList()[8]);
                if (PlayerTeam0ForCurrentGame.ToList().Count > 9)
                    list.Add(PlayerTeam0ForCurrentGame.ToList()[9]);
                if (PlayerTeam0ForCurrentGame.ToList().Count > 10)
                    list.Add(PlayerTeam0ForCurrentGame.ToList()[10]);
                return list;
            }
        }

        SqlDictionaryPlayerJoin _playerTeam_1;
        public SqlDictionaryPlayerJoin PlayerTeam1
        {
            get
            {
                return _playerTeam_1;
            }
            set
            {
                _playerTeam_1 = value;
                RaisePropertyChanged("PlayerTeam1");

                RaisePropertyChanged("PlayerTeam1ForCurrentGame");
                RaisePropertyChanged("PlayerTeam1ForCurrentGame_FirstPart");
                RaisePropertyChanged("PlayerTeam1ForCurrentGame_SecondPart");
                RaisePropertyChanged("PlayerTeam1ForCurrentGame_ThirdPart");
            }
        }
        /// <summary>
        /// Mirror of PlayerTeam0ForCurrentGame for the away side, filtered by the current game's
        /// away PlayerIDs.
        /// </summary>
        public IEnumerable<SqlPlayerJoin> PlayerTeam1ForCurrentGame
        {
            get
            {
                if (PlayerTeam1 == null)
                    return null;

                if (CurrentGameReplay != null && MatchReplay != null)
                    return PlayerTeam1.Data.Values.Where(tmpPlayer => CurrentGameReplay.TeamsReplay[_visitorIdx].PlayerIDs.Contains((int)tmpPlayer.Id));
                else
                    return PlayerTeam1.Data.Values;
            }
        }
        /// <summary>
        /// Positions 0 to 3 of the filtered away roster, grouped the same way as the home parts.
        /// </summary>
        public IEnumerable<SqlPlayerJoin> PlayerTeam1ForCurrentGame_FirstPart
        {
            get
            {
                if (PlayerTeam1ForCurrentGame == null)
                    return null;

                List<SqlPlayerJoin> list = new List<SqlPlayerJoin>();
                if (PlayerTeam1ForCurrentGame.ToList().Count > 0)
                    list.Add(PlayerTeam1ForCurrentGame.ToList()[0]);
                if (PlayerTeam1ForCurrentGame.ToList().Count > 1)
                    list.Add(PlayerTeam1ForCurrentGame.ToList()[1]);
                if (PlayerTeam1ForCurrentGame.ToList().Count > 2)
                    list.Add(PlayerTeam1ForCurrentGame.ToList()[2]);
                if (PlayerTeam1ForCurrentGame.ToList().Count > 3)
                    list.Add(PlayerTeam1ForCurrentGame.ToList()[3]);
                return list;
            }
        }
        /// <summary>
        /// Positions 4 to 7 of the filtered away roster.
        /// </summary>
        public IEnumerable<SqlPlayerJoin> PlayerTeam1ForCurrentGame_SecondPart
        {
            get
            {
                if (PlayerTeam1ForCurrentGame == null)
                    return null;

                List<SqlPlayerJoin> list = new List<SqlPlayerJoin>();
                if (PlayerTeam1ForCurrentGame.ToList().Count > 4)
                    list.Add(PlayerTeam1ForCurrentGame.ToList()[4]);
                if (PlayerTeam1ForCurrentGame.ToList().Count > 5)
                    list.Add(PlayerTeam1ForCurrentGame.ToList()[5]);
                if (PlayerTeam1ForCurrentGame.ToList().Count > 6)
                    list.Add(PlayerTeam1ForCurrentGame.ToList()[6]);
                if (PlayerTeam1ForCurrentGame.ToList().Count > 7)
                    list.Add(PlayerTeam1ForCurrentGame.ToList()[7]);
                return list;
            }
        }
        /// <summary>
        /// Positions 8 to 10 of the filtered away roster.
        /// </summary>
        public IEnumerable<SqlPlayerJoin> PlayerTeam1ForCurrentGame_ThirdPart
        {
            get
            {
                if (PlayerTeam1ForCurrentGame == null)
                    return null;

                List<SqlPlayerJoin> list = new List<SqlPlayerJoin>();
                if (PlayerTeam1ForCurrentGame.ToList().Count > 8)
                    list.Add(PlayerTeam1ForCurrentGame.ToList()[8]);
                if (PlayerTeam1ForCurrentGame.ToList().Count > 9)
                    list.Add(PlayerTeam1ForCurrentGame.ToList()[9]);
                if (PlayerTeam1ForCurrentGame.ToList().Count > 10)
                    list.Add(PlayerTeam1ForCurrentGame.ToList()[10]);
                return list;
            }
        }

        /// <summary>
        /// Raw away player ids recorded for the current game, or null when no game is selected.
        /// </summary>
        public IEnumerable<int> Team1PlayerID
        {
            get
            {
                if (CurrentGameReplay == null)
                    return null;

                return CurrentGameReplay.TeamsReplay[_visitorIdx].PlayerIDs;
            }
        }

        /// <summary>
        /// Total scores up to the current game, computed in the CurrentGameReplay setter when the
        /// match is not interactive and reset to zero by the constructor and Init. These are plain
        /// fields, so changes raise no notification.
        /// </summary>
        public ushort m_teamACurrentScore;
        public ushort m_teamBCurrentScore;

        public string HomePrimaryColor
        {
            get
            {
                return _homePrimaryColor;
            }
            set
            {
                _homePrimaryColor = value;
                RaisePropertyChanged("HomePrimaryColor");
            }
        }
        public string AwayPrimaryColor
        {
            get
            {
                return _awayPrimaryColor;
            }
            set
            {
                _awayPrimaryColor = value;
                RaisePropertyChanged("AwayPrimaryColor");
            }
        }

        /// <summary>
        /// Both colours default to black until the matching team callback computes the team's
        /// colour.
        /// </summary>
        private string _homePrimaryColor = Colors.Black.ToString();
        private string _awayPrimaryColor = Colors.Black.ToString();

        private FullTeam _TeamLocal;
        public FullTeam TeamLocal
        {
            get
            {
                return _TeamLocal;
            }
            set
            {
                _TeamLocal = value;
                RaisePropertyChanged("TeamLocal");
            }
        }

        private FullTeam _TeamVisitor;
        public FullTeam TeamVisitor
        {
            get
            {
                return _TeamVisitor;
            }
            set
            {
                _TeamVisitor = value;
                RaisePropertyChanged("TeamVisitor");
            }
        }

        /// <summary>
        /// Counts FullTeam callbacks since the last GetTeams; ManageInitDoneEvent waits for 2.
        /// </summary>
        int _fullTeamCallbackReceived;
        /// <summary>
        /// Counts roster callbacks since the last GetPlayers; ManageInitDoneEvent waits for 2.
        /// </summary>
        int _playerCallBackCount;

        //=============================================================================================
        //                                      BASIC METHODS
        //=============================================================================================

        public ReplayView()
        {
            MatchList = new ObservableCollection<MatchDescriptor>();

            m_teamACurrentScore = 0;
            m_teamBCurrentScore = 0;
            FrameCount = 0;

            // The playback manager exists from construction, so Start, Stop and Pause can use it
            // before any replay is loaded.
            CustomReplayManager = new ReplayManager();

            bool isInDesignMode = DesignerProperties.GetIsInDesignMode(new DependencyObject());
            // In a designer no server is reachable, so the replay completion handler is only
            // hooked up at run time.
            if (!isInDesignMode)
            {
                getStatReplay.Completed += new EventHandler<GetStatReplayCompletedEventArgs>(GetStatReplayCompleted);
            }
        }
        //-------------------------------------------------------------------------- CONTINUE  

        public void ContinueWithFullMatch()
        {
            // Forces the Playing state whatever the previous state was, then starts the update
            // timer.
            CustomReplayManager.PlaybackState = ReplayManager.PlaybackStates.Playing;
            CustomReplayManager.DTUpdate.Start();
        }
        //------------------------------------------------------------------------------ START


        public void Start()
        {
            // Without a loaded replay nothing can be played.
            if (MatchReplay == null)
                return;

            // Defaults to the first game when none is selected, which also resets FrameIndex and
            // FrameCount through the setter.
            if (CurrentGameReplay == null && MatchReplay.GamesReplay.Count > 0)
                CurrentGameReplay = MatchReplay.GamesReplay[0];

            // A paused playback is moved back to Pending before the timer restarts; Playing and
            // Pending are left as they are.
            if (CustomReplayManager.PlaybackState == ReplayManager.PlaybackStates.Pausing)
                CustomReplayManager.PlaybackState = ReplayManager.PlaybackStates.Pending;

            CustomReplayManager.DTUpdate.Start();
        }

        //--------------------------------------------------------------------------------STOP

        public void Stop()
        {
            // The timer is stopped before the state is set, so no update runs after the state goes
            // back to Pending.
            CustomReplayManager.DTUpdate.Stop();
            CustomReplayManager.PlaybackState = ReplayManager.PlaybackStates.Pending;
        }

        //---------------------------------------------------------------------------------PAUSE

        public void Pause()
        {
            // Toggles between playing and pausing: Playing becomes Pausing and Pending becomes
            // Playing. The second check cannot undo the first, because Pausing is not Pending; a
            // call while already Pausing changes nothing.
            if (CustomReplayManager.PlaybackState == ReplayManager.PlaybackStates.Playing)
                CustomReplayManager.PlaybackState = ReplayManager.PlaybackStates.Pausing;

            if(CustomReplayManager.PlaybackState == ReplayManager.PlaybackStates.Pending)
                CustomReplayManager.PlaybackState = ReplayManager.PlaybackStates.Playing;
        }

        //----------------------------------------------------------------------------------SEEK

        public void Seek(int indexFrame)
        {
            // Writes the backing field directly, so no FrameIndex change notification is raised
            // for a seek.
            _FrameIndex = indexFrame;
        }

        //----------------------------------------------------------------------------------INIT

        public void Init()
        {            
            // Resets the frame range and scores; the loaded replay, rosters and selected game are
            // kept.
            FrameCount = 0;
            FrameIndex = 0;

            m_teamACurrentScore = 0;
            m_teamBCurrentScore = 0;
        }

        //====================================================================
        //                             METHOD
        //====================================================================
        public static Dictionary<ulong, SqlPlayerJoin> GetPlayerDic()
        {
            // Returns the static dictionary itself, so readers see later clears and refills by any
            // ReplayView.
            return _playerDic;
        }

        //-----------------
        //  GENERAL METHODS
        //-----------------

        public void UpdateData()
        {
            // The game is cleared before the replay, which resets the frame range and notifies the
            // roster views while MatchReplay is still set.
            CurrentGameReplay = null;
            MatchReplay = null;
            RaiseInitStart();

            // With no match assigned, only the clearing and InitStart happen, and InitDone is not
            // raised.
            if (SqlStatMatch != null)
            {
                GetTeams();
                GetPlayers();
                GetStatReplay((ulong)SqlStatMatch.IdStatReplay);
            }
        }

        public void GetStatReplay(ulong replayID)
        {
            // Clearing the replay first keeps ManageInitDoneEvent from firing with data from an
            // earlier match until the new result arrives.
            MatchReplay = null;
            LoadingManager.Instance.StartWaiting();
            // Passing this as the user state lets GetStatReplayCompleted recognise its own
            // request's result.
            getStatReplay.DoWork(new SqlFilter() { Id = replayID }, this, Identifier.Instance.IdWorld);
        }

        /// <summary>
        /// Only a result tagged with this instance is applied. Whatever the outcome, the waiting
        /// indicator is stopped and the InitDone condition checked again.
        /// </summary>
        private void GetStatReplayCompleted(object sender, GetStatReplayCompletedEventArgs e)
        {
            if (e.UserState == this)
            {
                // An error shows a message and leaves MatchReplay null; bytes are deserialised and
                // decompressed; an empty result gives a blank replay for an interactive match so
                // initialisation can still finish; otherwise a message is shown and InitDone stays
                // pending.
                if (e.Error != null)
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                else if (e.Result != null)
                    MatchReplay = ConvertAndUnCompress(e.Result);
                else if (matchInteractif)
                    MatchReplay = new MatchReplay();
                else
                    FootUsPage.CurrentPage.ShowMessageBox("MATCH_TOO_OLD", true);
                    
            }
            LoadingManager.Instance.StopWaiting();
            ManageInitDoneEvent();
        }

        private void GetTeams()
        {
            if (SqlStatMatch != null)
            {
                // The counter is reset before either request is sent, so answers from both teams
                // of this match are counted from zero.
                _fullTeamCallbackReceived = 0;
                ServerData.Instance.SelectFullTeam((ulong)SqlStatMatch.IdTeamLocal, UpdateFullTeamLocal);
                ServerData.Instance.SelectFullTeam((ulong)SqlStatMatch.IdTeamVisitor, UpdateFullTeamVisitor);
            }
        }

        private void UpdateFullTeamLocal(FullTeam fullteamLocal)
        {
            _fullTeamCallbackReceived ++;
            TeamLocal = fullteamLocal;

            // The colour comes from the newly stored team's SqlTeam record before the InitDone
            // condition is checked.
            HomePrimaryColor = ComputePrimaryColor(TeamLocal.sqlTeam);

            ManageInitDoneEvent();
        }

        private void UpdateFullTeamVisitor(FullTeam fullTeamVisitor)
        {
            _fullTeamCallbackReceived ++;
            TeamVisitor = fullTeamVisitor;

            AwayPrimaryColor = ComputePrimaryColor(TeamVisitor.sqlTeam);

            ManageInitDoneEvent();
        }

        private String ComputePrimaryColor(SqlTeam team)
        {
            // The stored colour is packed into 32 bits with alpha in the top byte, as in
            // 0xAARRGGBB.
            uint temp = (uint)team.ColorPrimary;

            // GetBytes lists the bytes lowest first on a little-endian machine, so 0xFF112233
            // becomes 33, 22, 11, FF.
            byte[] argbByte = BitConverter.GetBytes(temp);

            // Reading the array backwards rebuilds alpha, red, green and blue: the example above
            // gives A=FF, R=11, G=22, B=33 and the string "#FF112233".
            return Color.FromArgb(argbByte[3], argbByte[2], argbByte[1], argbByte[0]).ToString();
        }

        public ushort GetCurrentTeamScore(int teamIndex)
        {
            if (MatchReplay == null)
                return 0;

            // Total for the given team up to the currently selected game, as worked out by the
            // replay.
            return MatchReplay.GetTotalTeamScore(CurrentGameReplayIndex, teamIndex);
        }

        private void GetPlayers()
        {
            if (SqlStatMatch != null)
                GetPlayers(SqlStatMatch.IdTeamLocal.Value, SqlStatMatch.IdTeamVisitor.Value);
        }

        /// <summary>
        /// Loads the two teams' rosters into the shared dictionary (GetPlayerDic) that the event
        /// texts take the players' names from: the replay's match, or the interactive match's.
        /// </summary>
        public void GetPlayers(ulong idTeamLocal, ulong idTeamVisitor)
        {
            // The counter, the shared dictionary and both rosters are reset before the requests go
            // out, so earlier data is not mixed with the new match.
            _playerCallBackCount = 0;
            _playerDic.Clear();
            PlayerTeam0 = null;
            PlayerTeam1 = null;

            PlayerCommon.Instance.GetDictionary(CallbackTeam0Players, idTeamLocal, null);
            PlayerCommon.Instance.GetDictionary(CallbackTeam1Players, idTeamVisitor, null);
        }

        private void CallbackTeam0Players(SqlDictionaryPlayerJoin sqlDictionaryPlayerJoin, Object data)
        {
            PlayerTeam0 = sqlDictionaryPlayerJoin;
            foreach(SqlPlayerJoin tmpSqlPlayerJoin in sqlDictionaryPlayerJoin.Data.Values)
            {
                // Dictionary.Add throws on a key already present, so an id shared by both rosters
                // would stop the second callback before it counts.
                _playerDic.Add(tmpSqlPlayerJoin.Id,tmpSqlPlayerJoin);
            }
            // The counter is raised only after the roster has been copied, so InitDone never fires
            // with a half-filled dictionary.
            _playerCallBackCount ++;
            ManageInitDoneEvent();
        }

        private void CallbackTeam1Players(SqlDictionaryPlayerJoin sqlDictionaryPlayerJoin, Object data)
        {
            PlayerTeam1 = sqlDictionaryPlayerJoin;
            foreach (SqlPlayerJoin tmpSqlPlayerJoin in sqlDictionaryPlayerJoin.Data.Values)
            {
                _playerDic.Add(tmpSqlPlayerJoin.Id, tmpSqlPlayerJoin);
            }
            _playerCallBackCount ++;
            ManageInitDoneEvent();
        }
 
        private void ManageInitDoneEvent()
        {
            // The three conditions can be met in any order; whichever callback completes the set
            // raises InitDone.
            if (_fullTeamCallbackReceived == 2 && _playerCallBackCount == 2 && MatchReplay != null)
            {
                RaiseInitDone();
            }
        }

        //--------------
        // LOCAL METHODS
        //--------------

        public IEnumerable<GameReplay> Quarter(int i)
        {
            if (MatchReplay == null)
                return null;

            // Lazy filter on the replay's game list: it returns the games whose state records
            // quarter i, and is re-evaluated on each enumeration.
            return MatchReplay.GamesReplay.Where(gReplay => gReplay.State.Quarter == i);
        }
        //--------------
        // LOCAL METHODS
        //--------------

        private void UnCompressReplay(MatchReplay replay)
        {
            ReplayDeCompressor uncompressor = new ReplayDeCompressor();

            // Decompresses the replay in place; the object passed in is the one modified.
            uncompressor.UnCompressMatchReplay(replay);
        }

        private MatchReplay ConvertAndUnCompress(byte[] matchReplayBytes)
        {
            // The raw bytes are first turned back into a MatchReplay, which is then decompressed
            // before being returned.
            MatchReplay matchReplay = SerializedObject.GetFromByteArray<MatchReplay>(matchReplayBytes);

            UnCompressReplay(matchReplay);

            return matchReplay;
        }

        //--------------
        // ANIMATION

        public double dtInSeconds { get; set; }
        /// <summary>
        /// Moves currentPos one time step toward targetPos, with speed proportional to the
        /// remaining distance. Within satisfactionRadius the position stays put.
        /// </summary>
        public static double ArriveBehavior(double targetPos, double currentPos, double dt, double satisfactionRadius, double maxSpeed, double timeToTarget)
        {
            double returnedPos;
            double deltaPos = targetPos - currentPos;

            if (System.Math.Abs(deltaPos) < satisfactionRadius)
                return currentPos;

            // Turns the remaining distance into a speed that would cover it in timeToTarget
            // seconds.
            deltaPos /= timeToTarget;

            // Only positive speeds are capped; a movement toward a lower target is not limited by
            // maxSpeed.
            if (deltaPos >= maxSpeed)
                deltaPos = maxSpeed;

            // Example: target 10, current 0, timeToTarget 0.5 gives speed 20; with maxSpeed 20 it
            // stays 20, and dt 0.1 returns position 2.
            returnedPos = currentPos + deltaPos * dt;

            return returnedPos;
        }
    }
}
