/*
 * Runs one simulated football match between a local and a visitor team as a state machine that
 * cycles through GameTransition, Placement and Game once per play. Start calls Init, which builds
 * the simulation subsystems and loads the teams, playbook and lookup tables from SQL. It then
 * calls PlayFullMatch, which loops over plays: it settles quarter, down, possession and formation,
 * exchanges messages with another process over a named pipe, and calls Play1Game to pick the plays
 * and step PlayStep until the play ends. Inside the Game state, UpdateGame runs logic and physics
 * steps, and HandleGameRules turns ball and tackle state into scores, field position, fouls and
 * possession switches. ExitGame folds each play's outcome into progressions, replay statistics and
 * the motivation and momentum lists, and Release writes teams and replay in one SQL transaction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Server.Sql.Object;
using SimulationServer.Sql;
using Sanford.StateMachineToolkit;
using SimulationServer.Utils;
using SimulationServer.PlaybookDefinition;
using SimulationServer.Randomize;
using Rand = SimulationServer.Randomize.Rand;
using SimulationServer.Enums;
using System.Windows.Media.Media3D;
using SimulationServer.Replay;
using SimulationServer.Structs;
using System.IO.Pipes;
using SimulationServer.ServerConfig;
using SimulationServer.ExecuterSimulator;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Table;
using Tool;
using SLReplay;
using SimulationServer.Simulation.Events;
using SimulationServer.Simulation.Stats;
using SimulationServer.Editor;

namespace SimulationServer.Simulation
{
    /// <summary>
    /// State changes are driven from PlayStep, which calls Execute and then Update with MatchData;
    /// the handlers registered in the constructor receive that same MatchData as their data
    /// argument.
    /// </summary>
    public class Match : PassiveStateMachine
    {

        public SqlStatMatch SqlStatMatch { get; private set; }

        public GameBook GameBook { get; private set; }

        public GameBookLight GameBookLight { get; private set; }

        /// <summary>
        /// Filled by Play1Game before each play from BuildCriteria, from the attacking team's
        /// viewpoint; CriteriaDefense holds the defending team's viewpoint.
        /// </summary>
        public SqlGamePlanCriteria CriteriaAttack { get; private set; }

        public SqlGamePlanCriteria CriteriaDefense { get; private set; }

        /// <summary>
        /// Set by PlayFullMatch after a play that ends in EndType.Touchdown, and cleared after the
        /// following play. While it is true, the next play is a conversion: PlayFullMatch forces
        /// the FieldGoal formation, quarter changes are held back, and HandleGameRules scores a
        /// Touchdown result as TwoPoint and a FieldGoal result as ExtraPoint.
        /// </summary>
        public bool TouchdownHappen { get; private set; }

        /// <summary>
        /// Selects which pair of player-logic visitors InitPlayersLogic and UpdatePlayersLogic
        /// attach to the attacking and defending team for the current play.
        /// </summary>
        public enum GameFormationType
        {
            Normal,
            Punt,
            KickOff,
            FieldGoal
        }

        /// <summary>
        /// The constructor wires the states into a cycle: Game goes to GameTransition when a play
        /// ends, GameTransition goes to Placement, and Placement goes to Game.
        /// </summary>
        public enum StateID
        {
            GameTransition = 0,
            Placement = 1,
            Game = 2
        }

        /// <summary>
        /// The first three values drive state changes. Snap, Foul, TimeOut, Fumble and
        /// BallCarrierFall are registered on the Game state with no target state, so they only run
        /// their handlers. TimesUp and Injury get no transition in the constructor.
        /// </summary>
        public enum EventID
        {
            GameTransition = 0,
            Placement = 1,
            Game = 2,
            TimesUp = 3,
            Snap = 4,
            Injury = 5,
            BallCarrierFall,
			Fumble,
            Foul,
            TimeOut
        }

        public enum FormationType
        {
            Attack,
            Defense
        }

        /// <summary>
        /// Outcome of one play. HandleGameRules sets it, and PlayFullMatch reads it after the play
        /// to choose the next formation, whether the down repeats, and whether possession changes.
        /// </summary>
        public enum EndType
        {
            Undefined,
            Tackle,
            Touchdown,
            Safety,
            FieldGoal,
            TwoPoint,
            ExtraPoint,
            Foul,
            TimeOut
        }

        public enum Quarters
        {
            Quarter1,
            Quarter2,
            Quarter3,
            Quarter4,
            Undefined
        }

        /// <summary>
        /// Argument to UpdateScore, which maps each value to a Constant score amount and a replay
        /// score entry.
        /// </summary>
        public enum ScoreEvent
        {
            TouchDown,
            TwoPoint,
            Safety,
            FieldGoal,
            ExtraPoint
        }

        /// <summary>
        /// Index of each side in Scores, Teams, TeamsData, PossessionTime and Progressions. Every
        /// per-team array in the class uses 0 for local and 1 for visitor.
        /// </summary>
        protected const int _localIdx = 0;
        protected const int _visitorIdx = 1;

        /// <summary>
        /// Starts at 0, before the first play. PlayFullMatch increments it at each quarter
        /// boundary, so 1 to 4 are regular quarters and 5 is the value used for overtime.
        /// </summary>
        public int CurrentQuarter { get; private set; }
        /// <summary>
        /// PlayFullMatch resets this to 0 when a new series starts and raises it before each play.
        /// The down does not advance on a repeated down, on a pending conversion or on a kickoff,
        /// except from 0.
        /// </summary>
        public int CurrentDown { get; private set; }
        public int CurrentDrive { get; private set; }
        public int[] Scores { get; private set; }
        public int ScoreLocal { get { return Scores[_localIdx]; } }
        public int ScoreVisitor { get { return Scores[_visitorIdx]; } }
        public Field Field { get; private set; }
        public EndType EndGameType { get; private set; }
        public ResolutionLogger ResoLogger { get; private set; }
        public Logger Logger { get; private set; }
        public Rand Rand { get; private set; }
        public Solver Solver { get; private set; }
        public GameTime GameTime { get; private set; }
        public Collision Collision { get; private set; }
        public FieldOfVision FieldOfVision { get; private set; }
        public EditorFormula Formula { get; private set; }

        /// <summary>
        /// Length of both _baseGaps and _gaps. Gap accepts numbers 1 to 11 and returns the element
        /// at that number minus one.
        /// </summary>
        private const int _nbGaps = 11;
        private uint _idWorld;
        private bool _realTime;
        /// <summary>
        /// Counts down the Placement updates. EnterPlacement sets it to 2. The first
        /// UpdatePlacement does a full initialization and the second one moves on to Game.
        /// </summary>
        private uint _nbPlacementUpdate;

        protected BallFSM _ballFSM;
        protected PlayerBodyFSM _playerBodyFSM;
        protected PlayerLogicAttack _playerLogicAttack;
        protected PlayerLogicDefense _playerLogicDefense;
        protected PlayerLogicFieldGoal _playerLogicFieldGoal;
        protected PlayerLogicFieldGoalBlock _playerLogicFieldGoalBlock;
        protected PlayerLogicPunt _playerLogicPunt;
        protected PlayerLogicPuntReturn _playerLogicPuntReturn;
        protected PlayerLogicKickOff _playerLogicKickOff;
        protected PlayerLogicKickOffReturn _playerLogicKickOffReturn;
        protected GameClearer _gameClearer;
        protected FormationType _localFormation;
        protected FormationType _visitorFormation;

        protected int _teamLocalID;
        protected int _teamVisitorID;

        public BallData BallData { get; protected set; }
        public TeamData[] TeamsData { get; private set; }
        public Team[] Teams { get; private set; }

        /// <summary>
        /// Reset to Constant.PreSnapTimer by InitNewGame at the start of each play, and also by
        /// Init.
        /// </summary>
        public float PreSnapDelay { get; set; }

        private State _gameTransition;
        private State _placement;
        private State _game;


        /// <summary>
        /// Ball spot and line of scrimmage in metres, with Y = 0 at midfield and the two end zones
        /// at opposite signs of Y. Rule handling, fouls, quarter changes, kickoffs and safeties all
        /// move it, and many distance checks measure from it.
        /// </summary>
        public Point3D GamePosition { get; protected set; }

        /// <summary>
        /// Copies of _baseGaps that InitGaps mirrors for the attack direction and moves to
        /// GamePosition. They must be rebuilt whenever GamePosition or the end zones change,
        /// otherwise Gap returns positions from an earlier spot.
        /// </summary>
        private Point3D[] _gaps;
        private Point3D[] _baseGaps;

        /// <summary>
        /// Set when the other team must take the attack before the next play. PlayFullMatch reads
        /// it to flip attack and defense and to start a new series.
        /// </summary>
        private bool _isSwitchEvent = false;
        /// <summary>
        /// One-shot flag: IsNewGame returns true once after SetNewGame(true) and then resets it.
        /// </summary>
        private bool _isNewGame = false;

        private GameRules _gameRules;
        /// <summary>
        /// HandleGameRules acts only when the rule result differs from this value. Because of that,
        /// an outcome that persists over many physics steps is scored or penalised only once.
        /// InitNewGame resets it to Continue.
        /// </summary>
        private GameRules.RuleResult _previousRuleResult;
        /// <summary>
        /// Set by OnBallCarrierFall outside forecasts. HandleGameRules reads it through
        /// GetColAction and then clears it whenever no sticky foul is active.
        /// </summary>
        private bool _tackleHappen;
        private bool _isTimeOut;
        /// <summary>
        /// First foul reported during the play. OnFoulDone ignores later fouls while this is not
        /// None, and InitNewGame resets it. Play1Game may preset it to DelayOfGame.
        /// </summary>
        private Foul _foul;

        private ISimulatorDisplay _iSimulatorDisplay;

        /// <summary>
        /// Route actions grouped by route type id, built once by InitDictionaries.
        /// </summary>
        public Dictionary<int, List<RouteAction>> RoutesDictionary { get; private set; }
        public Dictionary<ulong, SqlRouteType> RoutesTypeDictionary { get; private set; }
        public Dictionary<ulong, SqlZone> ZoneDictionary { get; private set; }
        public Dictionary<ulong, SqlMotion> MotionDictionary { get; private set; }
        public Dictionary<ulong, SqlShift> ShiftDictionary { get; private set; }
        public ulong IDRouteRollOut { get { return 1; } }
        public ulong IDRouteOptionPlay { get { return 36; } }

        public MatchLogger MatchLogger { get; private set; }
        public ReplayLogger ReplayLogger { get; private set; }

        public MatchData MatchData { get; private set; }

        /// <summary>
        /// Plays chosen by Play1Game for the attacking and defending side. They are used after the
        /// play to fill the replay's play and formation names.
        /// </summary>
        private Game _gameAttack;
        private Game _gameDefense;
        /// <summary>
        /// PlayFullMatch sets this before each play, and Play1Game may turn a kick into Normal.
        /// EnterGameTransition resets it to Normal when a play ends, and PlayFullMatch sets Normal
        /// again after each play unless the outcome requires a kickoff or punt.
        /// </summary>
        public GameFormationType CurrentGameFormationType { get; set; }

        /// <summary>
        /// True while Solver has a pushed context, that is while a forecast run is in progress.
        /// Logging, scoring checks, tackle and foul capture and time-outs are skipped then, so
        /// forecasts do not change the real match.
        /// </summary>
        public bool IsFuturSimulationRunning { get { return !(Solver.ContextStack.Count == 0); } }


        private bool _inPause = false;
        private bool _isGameOver;
        protected Playbook _playbook;
        public bool LocalAlreadyUseGame = false;
        public bool VisitorAlreadyUseGame = false;
        /// <summary>
        /// Copy of the autoMatch argument of PlayFullMatch. The DelayOfGame foul branch reads it to
        /// decide whether to apply the penalty.
        /// </summary>
        private bool _automatch;
        /// <summary>
        /// Set when the interactive client replies "DelayOfGame". Play1Game then presets _foul, and
        /// HandleGameRules clears this flag once it handles that foul.
        /// </summary>
        private bool _delayOfGame;

        public ProgressionState Statistics { get; set; }

        /// <summary>
        /// When ManageFoul or a time-out sets this, PlayFullMatch does not advance CurrentDown for
        /// the next play. It is cleared before every play.
        /// </summary>
        public bool RepeatDown { get; private set; }

        /// <summary>
        /// Set by ManageFoul for fouls that grant a first down. PlayFullMatch then starts a new
        /// series for the same attacking team, because only the switch-event flag changes which
        /// side attacks.
        /// </summary>
        public bool FoulBackFirstDown { get; private set; }

        /// <summary>
        /// Per-player event lists keyed by player id, filled by TeamModification after each play.
        /// ExitGameTransition empties the lists but keeps the keys.
        /// </summary>
        public Dictionary<ulong, List<TypeMatchMomentumEvent>> MomentumEventsOff { get; private set; }
        public Dictionary<ulong, List<TypeMatchMomentumEvent>> MomentumEventsDef { get; private set; }

        /// <summary>
        /// Team-level motivation events for the side that attacked the last play;
        /// MotivationEventsDef holds those for the defending side.
        /// </summary>
        public List<TypeMatchMotivationEvent> MotivationEventsOff { get; private set; }
        public List<TypeMatchMotivationEvent> MotivationEventsDef { get; private set; }

        /// <summary>
        /// Player ids from successful tackles, split by side. Both the tackler and the tackled
        /// player are added to their own side's list.
        /// </summary>
        public List<ulong> ShapeMalusOff { get; private set; }
        public List<ulong> ShapeMalusDef { get; private set; }

        /// <summary>
        /// Time of possession per team, accumulated by BallData_PlayerChanged when the ball passes
        /// from one team to the other.
        /// </summary>
        public TimeSpan[] PossessionTime { get; private set; }
        public TimeSpan PossessionTimeLocal
        {
            get
            {
                return PossessionTime[0];
            }
            set
            {
                PossessionTime[0] = value;
            }
        }
        public TimeSpan PossessionTimeVisitor
        {
            get
            {
                return PossessionTime[1];
            }
            set
            {
                PossessionTime[1] = value;
            }
        }

        /// <summary>
        /// Net progression per team. ExitGame adds each play's DownProgressionInYard to the
        /// attacking team and subtracts it from the other, so the two values stay opposite.
        /// </summary>
        public float[] Progressions { get; private set; } 
        public float ProgressionsLocal
        {
            get
            {
                return Progressions[0];
            }
            set
            {
                Progressions[0] = value;
            }
        }
        public float ProgressionsVisitor
        {
            get
            {
                return Progressions[1];
            }
            set
            {
                Progressions[1] = value;
            }
        }

        /// <summary>
        /// Both lists are cleared at every quarter change in PlayFullMatch.
        /// </summary>
        private List<int> LocalTeamQuarterGame = new List<int>();
        private List<int> VisitorTeamQuarterGame =  new List<int>();

        //init globale où l'on initialise toute les valeurs qui ne change pas
        //correspond à initi tous le match
        public Match(SqlStatMatch sqlStatMatch, bool realTime, ISimulatorDisplay iSimulatorDisplay)
        {
            SqlStatMatch = sqlStatMatch;

            // Registers each state with its entry, exit and update handlers. Placement has no exit
            // handler.
            _gameTransition = new State((int)StateID.GameTransition, new EntryHandler(EnterGameTransition), new ExitHandler(ExitGameTransition), new UpdateHandler(UpdateGameTransition));
            _placement = new State((int)StateID.Placement, new EntryHandler(EnterPlacement), null, new UpdateHandler(UpdatePlacement));
            _game = new State((int)StateID.Game, new EntryHandler(EnterGame), new ExitHandler(ExitGame), new UpdateHandler(UpdateGame));

            _teamLocalID = (int)sqlStatMatch.IdTeamLocal.Value;
            _teamVisitorID = (int)sqlStatMatch.IdTeamVisitor.Value;
            _realTime = realTime;

            _idWorld = (uint)sqlStatMatch.IdWorld.Value;

            // Ending a play sends GameTransition from Game. Its action handler sets _isGameOver,
            // which ends the step loop in Play1Game.
            DefineTransition((int)EventID.GameTransition, _game, _gameTransition, new ActionHandler(OnGameTransition));
            DefineTransition((int)EventID.Placement, _gameTransition, _placement, null);
            DefineTransition((int)EventID.Game, _placement, _game, null);

            // These Game-state events have a null target, so they only run their action handler
            // and the match stays in Game.
            DefineTransition((int)EventID.Snap, _game, null, new ActionHandler(OnSnapDone));
            DefineTransition((int)EventID.Foul, _game, null, new ActionHandler(OnFoulDone));
            DefineTransition((int)EventID.TimeOut, _game, null, new ActionHandler(OnTimeOut));
			DefineTransition((int)EventID.Fumble, _game, null, new ActionHandler(OnFumble));
            DefineTransition((int)EventID.BallCarrierFall, _game, null, new ActionHandler(OnBallCarrierFall));

            _gameRules = new GameRules();

            Statistics = new ProgressionState();

            MatchData = new MatchData();
            // The machine starts in the GameTransition state, so the first Update sends Placement.
            MatchData.Initialize(_gameTransition, MatchData);

            _iSimulatorDisplay = iSimulatorDisplay;
        }

        public void Init(bool forFullPerformance, int seedChainGame)
        {
            // Every component built below receives this Match, and random choices in Match go
            // through this Rand seeded from seedChainGame.
            Rand = new Rand(seedChainGame);
            Logger = new Logger(this);
            ReplayLogger = new ReplayLogger(this);
            Solver = new Solver(this);
            GameTime = new GameTime(_realTime);
            Collision = new Collision(this);
            FieldOfVision = new FieldOfVision(this);

            _ballFSM = new BallFSM(this);
            _playerBodyFSM = new PlayerBodyFSM(this);
            _playerLogicAttack = new PlayerLogicAttack(this);
            _playerLogicDefense = new PlayerLogicDefense(this);
            _playerLogicPunt = new PlayerLogicPunt(this);
            _playerLogicPuntReturn = new PlayerLogicPuntReturn(this);
            _playerLogicKickOff = new PlayerLogicKickOff(this);
            _playerLogicKickOffReturn = new PlayerLogicKickOffReturn(this);
            _playerLogicFieldGoal = new PlayerLogicFieldGoal(this);
            _playerLogicFieldGoalBlock = new PlayerLogicFieldGoalBlock(this);
            _gameClearer = new GameClearer();

            BallData = new BallData();
            // Subscribing here, before any play, lets each change of ball holder feed
            // PossessionTime.
            BallData.PlayerChanged += BallData_PlayerChanged;
            GamePosition = new Point3D();

            TeamsData = new TeamData[2];
            TeamsData[0] = new TeamData();
            TeamsData[1] = new TeamData();

            MatchLogger = new MatchLogger();
            ResoLogger = new ResolutionLogger();

            Field = new Field();
            Scores = new int[2];


            // One connection serves all loading and is closed at TerminateConnection below.
            // Anything that reads SQL during setup must run between these two calls.
            SqlHandler sqlHandler = new SqlHandler(ServerConfiguration.ConnectionParameters);
            sqlHandler.OpenConnection();

            GameBook = new GameBook(Rand, sqlHandler);
            GameBookLight = new GameBookLight(Rand, sqlHandler);

            Teams = new Team[2];
            SqlTeam sqlTeamLocal = SqlQuery.SelectUnique<SqlTeam, SqlTableTeam>(new SqlFilterTeam { Id = (uint)_teamLocalID }, sqlHandler);
            SqlTeam sqlTeamVisitor = SqlQuery.SelectUnique<SqlTeam, SqlTableTeam>(new SqlFilterTeam { Id = (uint)_teamVisitorID }, sqlHandler);

            // Each Team gets its TeamData slot and its index, so Team index, TeamData index and
            // Scores index all line up.
            Teams[_localIdx] = new Team(this, sqlTeamLocal, TeamsData[_localIdx], _localIdx);
            Teams[_visitorIdx] = new Team(this, sqlTeamVisitor, TeamsData[_visitorIdx], _visitorIdx);

            Teams[_localIdx].Init(sqlHandler);
            Teams[_visitorIdx].Init(sqlHandler);
            

            Formula = EditorFormula.GetInstance(ResoLogger, forFullPerformance, sqlHandler);
            _playbook = new Playbook();
            _playbook.Init(sqlHandler);
            InitDictionaries(sqlHandler);
            
            sqlHandler.TerminateConnection();


            Logger.Init();
            Solver.Init();
            ReplayLogger.Init();

            CurrentQuarter = 0;
            CurrentDown = 0;
            CurrentDrive = 0;
            EndGameType = EndType.Undefined;

            Scores[_localIdx] = 0;
            Scores[_visitorIdx] = 0;

            // The visitor starts on attack. The local team defends the bottom end zone, so
            // GetTeamDirection gives it +Y and gives the visitor -Y.
            _localFormation = FormationType.Defense;
            _visitorFormation = FormationType.Attack;

            Teams[_localIdx].EndZone = Field.EndZone.EndZoneBottom;
            Teams[_visitorIdx].EndZone = Field.EndZone.EndZoneTop;
            Teams[_localIdx].Direction = GetTeamDirection(Teams[_localIdx].EndZone);
            Teams[_visitorIdx].Direction = GetTeamDirection(Teams[_visitorIdx].EndZone);

            PossessionTime = new TimeSpan[2];
            PossessionTime[_localIdx] = new TimeSpan();
            PossessionTime[_visitorIdx] = new TimeSpan();

            Progressions = new float[2];

            ShapeMalusOff = new List<ulong>();
            ShapeMalusDef = new List<ulong>();
            MotivationEventsOff = new List<TypeMatchMotivationEvent>();
            MotivationEventsDef = new List<TypeMatchMotivationEvent>();
            MomentumEventsOff = new Dictionary<ulong, List<TypeMatchMomentumEvent>>();
            MomentumEventsDef = new Dictionary<ulong, List<TypeMatchMomentumEvent>>();

            // TimeSpan(hours, minutes, seconds), so the total is MaxQuarter times QuarterDuration
            // minutes.
            PreSnapDelay = Constant.PreSnapTimer;
            GameTime.TotalGameTime = new TimeSpan(0, Constant.MaxQuarter * Constant.QuarterDuration, 0);

            // InitBaseGaps allocates _gaps, so it must come first. InitGaps then needs the end
            // zones and GamePosition set above.
            InitBaseGaps();
            InitGaps();
        }

        public void Release(bool automatch)
        {
            // Logger, solver, replay and both teams are released inside one transaction, so their
            // writes are committed together.
            SqlHandler sqlHandler = new SqlHandler(ServerConfiguration.ConnectionParameters);
            bool commit = true;
            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();

            Logger.Release();
            ResoLogger.Release();
            Solver.Release();
            ReplayLogger.Release(sqlHandler, automatch); // Release replayLogger need Solver
            Teams[_localIdx].Release(_idWorld, sqlHandler);
            Teams[_visitorIdx].Release(_idWorld, sqlHandler);

            if (commit)
            {
                sqlHandler.CommitTransaction();
            }
            else
            {
                sqlHandler.RollbackTransaction();
            }

            sqlHandler.TerminateConnection();
        }

        /// <summary>
        /// When the ball moves to a player of the other team, the previous team is credited with
        /// all elapsed time not yet given to either side. For example, elapsed 10:00 with local
        /// 4:00 and visitor 3:00: on a visitor-to-local change the visitor gains 3:00 and reaches
        /// 6:00. Nothing happens when either holder is null or both holders are on the same team.
        /// </summary>
        void BallData_PlayerChanged()
        {
            if (BallData.Player != null && BallData.PreviousPlayer != null)
            {
                if (BallData.Player.TeamIndex != BallData.PreviousPlayer.TeamIndex)
                {
                    PossessionTime[BallData.PreviousPlayer.TeamIndex] += GameTime.ElapsedGameTime - (PossessionTimeVisitor + PossessionTimeLocal);
                }
            }

        }

        /// <summary>
        /// Replaces the playbook that Init creates, so calling it after Init makes Play1Game pick
        /// plays from the new one.
        /// </summary>
        public void SetPlaybook(Playbook playbook)
        {
            _playbook = playbook;
        }

        /// <summary>
        /// Resets per-play state before Play1Game starts a play. Gaps are rebuilt because
        /// GamePosition may have moved since the last play.
        /// </summary>
        public void InitNewGame()
        {
            BallData.Player = null;

            PreSnapDelay = Constant.PreSnapTimer;
            EndGameType = EndType.Undefined;

            _previousRuleResult = GameRules.RuleResult.Continue;
            _isSwitchEvent = false;
            _tackleHappen = false;
            _isGameOver = false;
            _isTimeOut = false;

            _foul = Foul.None;

            SetNewGame(true);
            InitGaps();
        }

        /// <summary>
        /// Swaps the two end zones, recomputes both directions and mirrors GamePosition through the
        /// field centre, so the ball keeps the same distance from each team's goal. For example,
        /// (2, -10) becomes (-2, 10). Gaps are rebuilt for the new orientation.
        /// </summary>
        public void SwitchFieldPart()
        {
            if (Teams[_localIdx].EndZone == Field.EndZone.EndZoneTop)
            {
                Teams[_localIdx].EndZone = Field.EndZone.EndZoneBottom;
                Teams[_visitorIdx].EndZone = Field.EndZone.EndZoneTop;
            }
            else
            {
                Teams[_localIdx].EndZone = Field.EndZone.EndZoneTop;
                Teams[_visitorIdx].EndZone = Field.EndZone.EndZoneBottom;
            }

            Teams[_localIdx].Direction = GetTeamDirection(Teams[_localIdx].EndZone);
            Teams[_visitorIdx].Direction = GetTeamDirection(Teams[_visitorIdx].EndZone);

            GamePosition = new Point3D(-GamePosition.X, -GamePosition.Y, 0);
            InitGaps();
        }

        /// <summary>
        /// Direction.Y times GamePosition.Y is the ball's distance past midfield toward the
        /// attacking team's target, positive in the opponent's half. A field goal is allowed only
        /// beyond 10 yards into that half.
        /// </summary>
        public bool IsFieldGoalPossible()
        {
            double distanceHypotenuse = Tools.YardToMeter(10f);

            // GetAttackIndex => number distance away from end zone
            return (Teams[GetAttackIndex()].Direction.Y * GamePosition.Y) > distanceHypotenuse;
        }

        public bool IsSwitchEvent()
        {
            return _isSwitchEvent;
        }

        public void SetSwitchEvent(bool switchEvent)
        {
            _isSwitchEvent = switchEvent;
        }

        public void SetNewGame(bool isNewGame)
        {
            _isNewGame = isNewGame;
        }

        /// <summary>
        /// Read-and-clear: the first call after SetNewGame(true) returns true, and later calls
        /// return false until the flag is set again.
        /// </summary>
        public bool IsNewGame()
        {
            if (_isNewGame)
            {
                _isNewGame = false;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Touchdowns and two-point plays credit the scoring player's team, which need not be the
        /// attacking team. A safety credits the defense and uses a placeholder Player for the
        /// replay when no player is given. Field goals and extra points credit the attack and log
        /// its lowest-numbered K. Any other value changes nothing.
        /// </summary>
        private void UpdateScore(Player player, ScoreEvent scoreEvent)
        {
            switch (scoreEvent)
            {
                case ScoreEvent.TouchDown:
                    Scores[player.TeamIndex] += Constant.ScoreTouchDown;
                    ReplayLogger.AddScoreEvent(scoreEvent, player, 0);
                    break;
                case ScoreEvent.TwoPoint:
                    Scores[player.TeamIndex] += Constant.ScoreTwoPoint;
                    ReplayLogger.AddScoreEvent(scoreEvent, player, 0);
                    break;
                case ScoreEvent.Safety:
                    Scores[GetDefenseIndex()] += Constant.ScoreSafety;
                    if (player != null)
                        ReplayLogger.AddScoreEvent(scoreEvent, player, GetDefenseIndex()); // get carrier in endzone
                    else
                        ReplayLogger.AddScoreEvent(scoreEvent, new Player(new Server.Sql.Join.SqlPlayerJoin(), 0, TypeLeague.Undefined), GetDefenseIndex());
                    break;
                case ScoreEvent.FieldGoal:
                    int idx = GetAttackIndex();
                    Scores[idx] += Constant.ScoreFieldGoal;
                    ReplayLogger.AddScoreEvent(scoreEvent, GetPlayerInTeamFromPlayerType(idx, Player_Type.K), 0);
                    break;
                case ScoreEvent.ExtraPoint:
                    idx = GetAttackIndex();
                    Scores[idx] += Constant.ScoreExtraPoint;
                    ReplayLogger.AddScoreEvent(scoreEvent, GetPlayerInTeamFromPlayerType(idx, Player_Type.K), 0);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Route actions are grouped by IdRouteType in the order the query returns them, and each
        /// keeps its Order field. The other tables are taken directly as id-keyed dictionaries.
        /// </summary>
        public void InitDictionaries(SqlHandler sqlHandler)
        {
            SqlDictionary<SqlRouteAction> routeActionSqlDictionary = SqlQuery.Select<SqlTableRouteAction, SqlDictionary<SqlRouteAction>>(sqlHandler);
            RoutesDictionary = new Dictionary<int, List<RouteAction>>();

            foreach (SqlRouteAction routeAction in routeActionSqlDictionary.DataList)
            {
                if (!RoutesDictionary.ContainsKey(routeAction.IdRouteType))
                    RoutesDictionary.Add(routeAction.IdRouteType, new List<RouteAction>());
                RoutesDictionary[routeAction.IdRouteType].Add(new RouteAction(routeAction.RouteActionType, routeAction.Args, routeAction.Order, routeAction.Id));
            }

            RoutesTypeDictionary = SqlQuery.Select<SqlTableRouteType, SqlDictionary<SqlRouteType>>(sqlHandler).Data;
            ZoneDictionary = SqlQuery.Select<SqlTableZone, SqlDictionary<SqlZone>>(sqlHandler).Data;
            ShiftDictionary = SqlQuery.Select<SqlTableShift, SqlDictionary<SqlShift>>(sqlHandler).Data;
            MotionDictionary = SqlQuery.Select<SqlTableMotion, SqlDictionary<SqlMotion>>(sqlHandler).Data;
        }

        public void InitBaseGaps()
        {
            // Lateral offsets only, with Y and Z at 0: index 0 is the centre and the later entries
            // are mirrored pairs at growing distance. Gap(1) is the centre, Gap(2) and Gap(3) are
            // the first pair, and so on.
            _baseGaps = new Point3D[]
            {
                new Point3D(0,0,0),
                new Point3D(-0.7,0,0),
                new Point3D(0.7,0,0),
                new Point3D(-1.75,0,0),
                new Point3D(1.75,0,0),
                new Point3D(-2.8,0,0),
                new Point3D(2.8,0,0),
                new Point3D(-3.85,0,0),
                new Point3D(3.85,0,0),
                new Point3D(-10.5,0,0),
                new Point3D(10.5,0,0)
            };
            _gaps = new Point3D[_nbGaps];
        }

        private Vector3D GetTeamDirection(Field.EndZone teamEndZone)
        {
            // A team defending the bottom end zone moves toward +Y, the other toward -Y.
            return new Vector3D(0, (teamEndZone == Field.EndZone.EndZoneBottom) ? 1 : -1, 0);
        }

        public bool IsLocalAttack()
        {
            return _localFormation == FormationType.Attack;
        }

        public bool IsVisitorAttack()
        {
            return _visitorFormation == FormationType.Attack;
        }

        /// <summary>
        /// Only _localFormation is consulted. SwitchAttackDefense toggles both formation fields
        /// together, so they stay opposite.
        /// </summary>
        public int GetAttackIndex()
        {
            if (_localFormation == FormationType.Attack)
                return _localIdx;
            return _visitorIdx;
        }

        public int GetDefenseIndex()
        {
            if (_localFormation == FormationType.Defense)
                return _localIdx;
            return _visitorIdx;
        }

        public Game GetAttackGame()
        {
            return Teams[GetAttackIndex()].CurrentGame;
        }

        public Game GetDefenseGame()
        {
            return Teams[GetDefenseIndex()].CurrentGame;
        }
        
        /// <summary>
        /// Mirrors X for Direction.Right, turns the point by 180 degrees when way points to -Y,
        /// optionally rescales depth, and finally translates by GamePosition. The point given is
        /// copied, so the caller's value is not modified.
        /// </summary>
        private Point3D GetConvertedPoint(Point3D pointBase, Direction direction, Vector3D way, bool scaleY)
        {
            Point3D convertedPoint = new Point3D(pointBase.X, pointBase.Y, pointBase.Z);

            if (direction == Direction.Right)
                convertedPoint.X = -convertedPoint.X;

            if (way.Y < 0)
            {
                convertedPoint.X = -convertedPoint.X;
                convertedPoint.Y = -convertedPoint.Y;
            }

            if (scaleY)
            {
                // We have to scale zone because the play is not edited at full field : in X that can vary by +- 3.25 Yards but in Y some routes never move
                double distYOfEndZone = Constant.FieldLengthHalf - GamePosition.Y * -way.Y;
                if (distYOfEndZone < Constant.DistanceMaxFromOriginZoneCover)
                {
                    double factor = Math.Abs(convertedPoint.Y) / Constant.DistanceMaxFromOriginZoneCover;
                    convertedPoint.Y = factor * distYOfEndZone * -way.Y;
                }
            }

            convertedPoint.X += GamePosition.X;
            convertedPoint.Y += GamePosition.Y;
            convertedPoint.Z += GamePosition.Z;

            return convertedPoint;
        }

        /// <summary>
        /// Motion and shift points are not depth-scaled, unlike zone centres. An id missing from
        /// the dictionary throws KeyNotFoundException.
        /// </summary>
        public Point3D GetMotionPoint(int idMotion, Direction direction, Vector3D way)
        {
            SqlMotion motion;
            motion = MotionDictionary[(ulong)idMotion];

            return GetConvertedPoint(new Point3D(motion.X, motion.Y, 0), direction, way, false);
        }

        public Point3D GetShiftPoint(int idShift, Direction direction, Vector3D way)
        {
            SqlShift shift;
            shift = ShiftDictionary[(ulong)idShift];

            return GetConvertedPoint(new Point3D(shift.X, shift.Y, 0), direction, way, false);
        }

        /// <summary>
        /// Zone centres are depth-scaled so that coverage zones fit the space left before the end
        /// of the field.
        /// </summary>
        public Point3D GetZoneCenter(int idZone, Direction direction, Vector3D way)
        {
            SqlZone zone;
            zone = ZoneDictionary[(ulong)idZone];
            Point3D convertedPoint = new Point3D(zone.X, zone.Y, 0);

            return GetConvertedPoint(convertedPoint, direction, way, true);
        }

        public Zones_Type GetZoneType(int idZone)
        {
            SqlZone zone;
            zone = ZoneDictionary[(ulong)idZone];

            return zone.ZoneType;
        }

        /// <summary>
        /// Counts the players of the given team whose current playbook action is ZONE_COVER_DEEP.
        /// Players with no current action are not counted.
        /// </summary>
        public int GetNumberDeep(int team)
        {
            int numberDeep = 0;

            foreach (PlayerJob playerJob in Teams[team].PlayerAndJob.Keys)
            {
                Player player = Teams[team].PlayerAndJob[playerJob];
                if (player.LogicData.CurrentAction != null && player.LogicData.CurrentAction.Action == PlaybookAction.ZONE_COVER_DEEP)
                    numberDeep++;
            }

            return numberDeep;
        }

        /// <summary>
        /// Returns the first player in PlayerAndJob flagged as ball carrier, or null if nobody
        /// carries the ball.
        /// </summary>
        public Player GetCarrier(int team)
        {
            foreach (PlayerJob playerJob in Teams[team].PlayerAndJob.Keys)
            {
                Player player = Teams[team].PlayerAndJob[playerJob];

                if (player.BodyData.IsBallCarrier)
                    return player;
            }
            return null;
        }

        public bool IsBallCarried()
        {
            if (GetCarrier(_localIdx) != null)
                return true;

            if (GetCarrier(_visitorIdx) != null)
                return true;

            return false;
        }

        /// <summary>
        /// Among players whose job has the requested type, picks the one with the lowest job
        /// number. It returns null if there is none or if every number is 999 or higher.
        /// </summary>
        public Player GetPlayerInTeamFromPlayerType(int team, Player_Type playerType)
        {
            Player selectedPlayer = null;
            int minNumber = 999;

            foreach (PlayerJob playerJob in Teams[team].PlayerAndJob.Keys)
            {
                if (playerJob.type == playerType)
                    if (playerJob.number < minNumber)
                    {
                        minNumber = playerJob.number;
                        selectedPlayer = Teams[team].PlayerAndJob[playerJob];
                    }
            }
            return selectedPlayer;
        }

        /// <summary>
        /// Splits the field width into nine equal corridors numbered from the -X side. For example,
        /// if FieldWidth were 54, corridor 1 would span -27 to -21. When the attack moves toward -Y
        /// both bounds are negated, so min becomes greater than max.
        /// </summary>
        public Corridor GetCorridor(Parameter_Corridor corridor)
        {
            float unit = Field.FieldWidth / 9;

            float gapMin = unit * ((int)corridor - 1) - (Field.FieldWidth / 2);
            float gapMax = unit * ((int)corridor) - (Field.FieldWidth / 2);

            if (Teams[GetAttackIndex()].EndZone == Field.EndZone.EndZoneBottom)
                return new Corridor(gapMin, gapMax);
            return new Corridor(-gapMin, -gapMax);
        }

        /// <summary>
        /// Same idea with thirds of the width: Left is the first third, Center the second, and any
        /// other value the third. The bounds are mirrored the same way for an attack moving toward
        /// -Y.
        /// </summary>
        public Corridor GetCorridor(Parameter_SpecialTeam_Direction direction)
        {
            int numThird;

            switch (direction)
            {
                case Parameter_SpecialTeam_Direction.Left:
                    numThird = 1;
                    break;
                case Parameter_SpecialTeam_Direction.Center:
                    numThird = 2;
                    break;
                default:
                    numThird = 3;
                    break;
            }

            float unit = Field.FieldWidth / 3;

            float gapMin = unit * (numThird - 1) - (Field.FieldWidth / 2);
            float gapMax = unit * numThird - (Field.FieldWidth / 2);

            if (Teams[GetAttackIndex()].EndZone == Field.EndZone.EndZoneBottom)
                return new Corridor(gapMin, gapMax);
            return new Corridor(-gapMin, -gapMax);
        }

        /// <summary>
        /// Gap numbers start at 1, and values outside 1 to _nbGaps throw.
        /// </summary>
        public Point3D Gap(int gapNumber)
        {
            if ((gapNumber < 1) || (gapNumber > _nbGaps))
                throw (new Exception("Invalid Gap Number!! "));

            return _gaps[gapNumber - 1];
        }

        public void InitGaps()
        {
            // X offsets flip for an attack toward -Y, so a given gap number keeps the same side
            // relative to the attacking team. Y and Z come from GamePosition, so every gap lies on
            // the line of scrimmage.
            int directionFactor = (Teams[GetAttackIndex()].EndZone == Field.EndZone.EndZoneBottom) ? 1 : -1;
            for (int x = 0; x < _nbGaps; x++)
            {
                _gaps[x] = new Point3D(_baseGaps[x].X * directionFactor + GamePosition.X,
                                       _baseGaps[x].Y + GamePosition.Y,
                                       _baseGaps[x].Z + GamePosition.Z);
            }
        }

        /// <summary>
        /// True only beyond 10 yards from GamePosition in the player's team direction, with a
        /// strict comparison. A zero Direction.Y gives false.
        /// </summary>
        public bool PassFirstDown(Player player, Point3D position)
        {
            Vector3D direction = Teams[player.TeamIndex].Direction;

            if ((direction.Y > 0 && position.Y > GamePosition.Y + Tools.YardToMeter(10)) ||
                 (Teams[player.TeamIndex].Direction.Y < 0 && position.Y < GamePosition.Y - Tools.YardToMeter(10)))
            {
                return true;
            }

            return false;
        }

        public bool PassScrimmageLine(Player player, Point3D position)
        {
            Vector3D direction = Teams[player.TeamIndex].Direction;

            if ((direction.Y > 0 && position.Y > GamePosition.Y) ||
                 (Teams[player.TeamIndex].Direction.Y < 0 && position.Y < GamePosition.Y))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Counts as passed from half a yard behind the line of scrimmage, not only beyond it.
        /// </summary>
        public bool PassScrimmageLineHalfYard(Player player, Point3D position)
        {
            Vector3D direction = Teams[player.TeamIndex].Direction;

            if ((direction.Y > 0 && position.Y > GamePosition.Y - Tools.YardToMeter(0.5f)) ||
                 (Teams[player.TeamIndex].Direction.Y < 0 && position.Y < GamePosition.Y + Tools.YardToMeter(0.5f)))
            {
                return true;
            }

            return false;
        }

        public bool IsInOpponentEndZone(Player player)
        {
            return IsInOpponentEndZone(player, player.BodyData.Position);
        }

        /// <summary>
        /// A team moving toward -Y attacks the bottom end zone, and one moving toward +Y attacks
        /// the top. A zero direction returns false.
        /// </summary>
        public bool IsInOpponentEndZone(Player player, Point3D position)
        {
            bool result = false;

            Vector3D direction = Teams[player.TeamIndex].Direction;

            if (direction.Y < 0)
            {
                return Field.IsInEndZone(position, Field.EndZone.EndZoneBottom);
            }
            else if (Teams[player.TeamIndex].Direction.Y > 0)
            {
                return Field.IsInEndZone(position, Field.EndZone.EndZoneTop);
            }

            return result;
        }

        /// <summary>
        /// More than 30 yards past midfield toward the team's target, which on a 50-yard half puts
        /// the ball inside the opponent's 20.
        /// </summary>
        public bool IsInOpponent20Yards(int teamIndex, Point3D position)
        {
            return Teams[teamIndex].Direction.Y * position.Y > Tools.YardToMeter(30);
        }

        public bool IsInOpponentEndZone(int teamIndex, Point3D position)
        {
            bool result = false;

            Vector3D direction = Teams[teamIndex].Direction;

            if (direction.Y < 0)
            {
                return Field.IsInEndZone(position, Field.EndZone.EndZoneBottom);
            }
            else if (Teams[teamIndex].Direction.Y > 0)
            {
                return Field.IsInEndZone(position, Field.EndZone.EndZoneTop);
            }

            return result;
        }

        public GoalPost GetOpponentGoalPost(Player player)
        {
            return Field.GetGoalPost(Teams[player.OpponentIndex].EndZone);
        }

        /// <summary>
        /// Each team runs Update and then Execute on its own TeamData, local first.
        /// </summary>
        protected virtual void UpdateTeams()
        {
            Teams[_localIdx].Update(TeamsData[_localIdx]);
			Teams[_localIdx].Execute(TeamsData[_localIdx]);
           
            Teams[_visitorIdx].Update(TeamsData[_visitorIdx]);
			Teams[_visitorIdx].Execute(TeamsData[_visitorIdx]);
        }

        /// <summary>
        /// Called once per play from InitGame when its init argument is true. UpdatePlayersLogic
        /// runs the same visitors on every logic step.
        /// </summary>
        protected virtual void InitPlayersLogic()
        {
            switch (CurrentGameFormationType)
            {
                case GameFormationType.Normal:
                    Teams[GetAttackIndex()].Init(_playerLogicAttack);
                    Teams[GetDefenseIndex()].Init(_playerLogicDefense);
                    break;
                case GameFormationType.Punt:
                    Teams[GetAttackIndex()].Init(_playerLogicPunt);
                    Teams[GetDefenseIndex()].Init(_playerLogicPuntReturn);
                    break;
                case GameFormationType.KickOff:
                    Teams[GetAttackIndex()].Init(_playerLogicKickOff);
                    Teams[GetDefenseIndex()].Init(_playerLogicKickOffReturn);
                    break;
                case GameFormationType.FieldGoal:
                    Teams[GetAttackIndex()].Init(_playerLogicFieldGoal);
                    Teams[GetDefenseIndex()].Init(_playerLogicFieldGoalBlock);
                    break;
            }
        }

        protected virtual void UpdatePlayersLogic()
        {
            switch (CurrentGameFormationType)
            {
                case GameFormationType.Normal:
                    Teams[GetAttackIndex()].Accept(_playerLogicAttack);
                    Teams[GetDefenseIndex()].Accept(_playerLogicDefense);
                    break;
                case GameFormationType.Punt:
                    Teams[GetAttackIndex()].Accept(_playerLogicPunt);
                    Teams[GetDefenseIndex()].Accept(_playerLogicPuntReturn);
                    break;
                case GameFormationType.KickOff:
                    Teams[GetAttackIndex()].Accept(_playerLogicKickOff);
                    Teams[GetDefenseIndex()].Accept(_playerLogicKickOffReturn);
                    break;
                case GameFormationType.FieldGoal:
                    Teams[GetAttackIndex()].Accept(_playerLogicFieldGoal);
                    Teams[GetDefenseIndex()].Accept(_playerLogicFieldGoalBlock);
                    break;
            }
        }

        /// <summary>
        /// When init is false, only the team update and the body, logger and replay passes run. The
        /// ball FSM, player logic and body FSM setup happen only on the first placement update.
        /// </summary>
        protected virtual void InitGame(bool init)
        {
            UpdateTeams();

            // Initializing two times the game with : UpdateTeams(); Init();
            if (init)
            {
                BallData.Init(_ballFSM);
                InitPlayersLogic();
                Teams[_localIdx].Init(_playerBodyFSM);
                Teams[_visitorIdx].Init(_playerBodyFSM);
            }

            Teams[_localIdx].Accept(_playerBodyFSM);
            Teams[_visitorIdx].Accept(_playerBodyFSM);

            Teams[_localIdx].Accept(Logger);
            Teams[_visitorIdx].Accept(Logger);

            Teams[_localIdx].Accept(ReplayLogger);
            Teams[_visitorIdx].Accept(ReplayLogger);
        }

        /// <summary>
        /// Clears per-play state in collision, solver, logger, ball and both teams and resets
        /// MatchData. It runs from ExitGame after the play's stats are read.
        /// </summary>
        protected virtual void ReleaseGame()
        {
            Collision.Clear();
            Solver.Clear();
            Logger.Clear();
            BallData.Accept(_gameClearer);
            Teams[_localIdx].Accept(_gameClearer);
            Teams[_visitorIdx].Accept(_gameClearer);

            MatchData.Reset();
        }

        /// <summary>
        /// Each logic step updates teams, field of vision, player logic and forecasts, and then
        /// runs nbPhysicSteps physics sub-steps. Each sub-step resolves the solver, moves bodies
        /// and ball, has teams visit Collision on both sides of Collision.Update, records replay
        /// data, and advances time.
        /// </summary>
        protected virtual bool UpdateGame()
        {
            long nbLogicSteps = GameTime.GetNumLogicSteps;
            long nbPhysicSteps = GameTime.GetNumPhysicPerLogicSteps;
            bool realtime = GameTime.RealTime;

            for (long s = 0; s < nbLogicSteps; s++)
            {
                UpdateTeams();

                Teams[_localIdx].Accept(FieldOfVision);
                Teams[_visitorIdx].Accept(FieldOfVision);

                UpdatePlayersLogic();    
                Solver.UpdateForecasts();

                GameTime.IncrementLogic();

                for (long ms = 0; ms < nbPhysicSteps; ms++)
                {
                    Solver.Resolve();    
                    
                    Teams[_localIdx].Accept(_playerBodyFSM);
                    Teams[_visitorIdx].Accept(_playerBodyFSM);
                    BallData.Accept(_ballFSM);
                    
                    Teams[_localIdx].Accept(Collision);
                    Teams[_visitorIdx].Accept(Collision);
                    Collision.Update();
                    Teams[_localIdx].Accept(Collision);
                    Teams[_visitorIdx].Accept(Collision);


                    // The frame logger is fed only in real time, while the replay logger records
                    // every physics step.
                    if (realtime)
                    {
                        Teams[_localIdx].Accept(Logger);
                        Teams[_visitorIdx].Accept(Logger);
                        BallData.Accept(Logger);
                    }
                    Teams[_localIdx].Accept(ReplayLogger);
                    Teams[_visitorIdx].Accept(ReplayLogger);
                    BallData.Accept(ReplayLogger);
                    GameTime.Increment();
                    
                    // Outside forecasts, rules are checked after every physics step, and an ending
                    // result sends GameTransition.
                    if (IsFuturSimulationRunning == false && !HandleGameRules())
                    {
                        MatchData.Send(EventID.GameTransition, null);
                    }
                }
            }
            // True when at least one logic step ran this frame. The UpdateGame state handler then
            // checks the rules once more.
            return nbLogicSteps > 0;
        }

        /// <summary>
        /// The match ends when the full time has run. It also ends as soon as time is past the
        /// start of the last regular quarter and the scores differ. For example, with 4 quarters of
        /// 15 minutes, any lead after 45:00 ends it. PlayFullMatch checks this only between plays.
        /// </summary>
        public virtual bool IsMatchOver()
        {
            if (GameTime.ElapsedGameTime >= GameTime.TotalGameTime)
                return true;
  
            if (GameTime.ElapsedGameTime > new TimeSpan(0, (Constant.MaxQuarter - 1) * Constant.QuarterDuration, 0))
                if (Scores[0] != Scores[1])
                    return true;

            return false;
        }

        /// <summary>
        /// Quarter 0 counts as over, so the first pass of PlayFullMatch opens quarter 1. Otherwise
        /// the quarter is over once elapsed time minus its start reaches one quarter. For example,
        /// with 3600 s in total, quarter 2 ends at 1800 s.
        /// </summary>
        public virtual bool IsQuarterOver(int quarter)
        {
            if (quarter == 0)
                return true;

            float quarterDuration = GameTime.TotalGameTimeInSecond / Constant.MaxQuarter;
            return quarterDuration <= GameTime.ElapsedGameTimeInSecond - (quarterDuration * (quarter - 1));
        }

        private void LaunchFumble(Player player)
        {
            AddStatisticEvent("Match", "Fumble ");

            TeamsData[_localIdx].SendMessageToAll(Player.EventID.Fumble, null);
            TeamsData[_visitorIdx].SendMessageToAll(Player.EventID.Fumble, null);
            ReplayLogger.BeginFumble(player);
        }

        /// <summary>
        /// Takes a distance in yards, signs it along the attack direction, moves GamePosition by it
        /// and returns the yards actually applied, again relative to the attack. The move is halved
        /// when it heads toward an end zone the ball is already more than 30 yards near and it is
        /// either over 5 yards or the ball is beyond 40. The result is clamped to 49 yards from
        /// midfield.
        /// </summary>
        private float GetPenaltyDistance(float distance)
        {
            float value = distance * (float)(Teams[GetAttackIndex()].Direction).Y;
            if (((value < 0 && GamePosition.Y < Tools.YardToMeter(-30)) || (value > 0 && GamePosition.Y > Tools.YardToMeter(30))) && (Math.Abs(value) > 5 || Math.Abs(GamePosition.Y) > Tools.YardToMeter(40)))
                value = value / 2;

            // Worked example with the attack moving to +Y: from +35 yards, a 15-yard defensive
            // penalty is halved to 7.5 and the ball lands at 42.5. From +48, 5 is halved to 2.5,
            // which gives 50.5; that is clamped to 49, so 1 is returned.
            var newYPosition = (float)GamePosition.Y + Tools.YardToMeter(value);

            if (Math.Abs(newYPosition) > Tools.YardToMeter(49))
            {
                newYPosition = (newYPosition > 0) ? Tools.YardToMeter(49) : Tools.YardToMeter(-49);
            }

            value = Tools.MeterToYard(newYPosition - (float)GamePosition.Y) * (float)(Teams[GetAttackIndex()].Direction).Y;

            GamePosition = new Point3D(GamePosition.X, newYPosition, 0);

            return value;
        }

        /// <summary>
        /// isAttack means the attacking team committed the foul, so the distance is applied
        /// backwards. attackerIndex is the offending team, which is charged the lost yards.
        /// GamePosition is already moved by GetPenaltyDistance, and the applied yards are added to
        /// this down's progression.
        /// </summary>
        private void ManageFoul(int penaltyDistance, bool isAttack, bool firstDown, bool repeatDown, Foul type)
        {
            float value = GetPenaltyDistance(isAttack ? -penaltyDistance : penaltyDistance);
            RepeatDown = repeatDown;
            FoulBackFirstDown = firstDown;

            var attackerIndex = isAttack ? GetAttackIndex() : GetDefenseIndex();
            ReplayLogger.AddFoul(attackerIndex, (int)Math.Abs(value));
            Teams[attackerIndex].LostYardOnFoul += (int)Math.Abs(value);
            if (!isAttack)
            {
                // For a defensive foul, a first down is logged when the series was short of
                // ToCoverInYard before the penalty and the foul either grants one or the penalty
                // carries past it. For example, with 10 to cover, 4 gained and 7.5 applied, 11.5
                // exceeds 10.
                if (firstDown)
                    ReplayLogger.AddFirstDownAttempt(GetAttackIndex(), CurrentDown);

                // si c'etais premier down avant la penalite
                if (Statistics.ToCoverInYard >= Statistics.DownProgressionInYard)
                {
                    // si c'etais premier down apres la penalite ou premier down avec la penalite
                    if (firstDown || (Statistics.ToCoverInYard < Statistics.DownProgressionInYard + value))
                        ReplayLogger.AddFirstDownOnFoul(GetAttackIndex(), CurrentDown);
                }
            }

            Statistics.DownProgressionInYard += value;
            AddStatisticEvent("Match", GetMessage(type) + " : DownProgression =  " + value);
            ReplayLogger.AddFoul(type, value);
        }

        /// <summary>
        /// Label used only in the statistic text. Fouls without an entry give an empty string.
        /// </summary>
        private string GetMessage(Foul type)
        {
            switch (type)
            {
                case Foul.PersonalOffense:
                    return "Personal Foul Offense";
                case Foul.Holding:
                    return "Holding";
                case Foul.PersonalDefense:
                    return "Personal Foul Defense";
                case Foul.IllegalUseOfHands:
                    return "Illegal Use Of Hands";
                case Foul.OffsideOffense:
                    return "Offside Offense";
                case Foul.DelayOfGame:
                    return "Delay Of Game";
                case Foul.OffsideDefense:
                    return "Offside Defense";
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Called every physics step outside forecasts and once more after each frame. It returns
        /// false when the play must end, and GameTransition is then sent. A time-out overrides
        /// everything. Delay and offside fouls force the Foul result, so a play with one of them
        /// ends on the first check.
        /// </summary>
        private bool HandleGameRules()
        {
            GameRules.RuleResult ruleResult;
            GameRules.ColZone colZone = _gameRules.GetColZone(BallData, Teams[GetAttackIndex()].EndZone);
            GameRules.ColBall colBall = _gameRules.GetColBall(BallData, GetAttackIndex());
            GameRules.ColAction colAction = _gameRules.GetColAction(BallData, _tackleHappen);

            if (_isTimeOut)
            {
                ruleResult = GameRules.RuleResult.TimeOut;
            }
            else
            {
                switch (_foul)
                {
                    // Dans le cas des pertes d'essai à cause de fautes, le ruleResult sera toujours le même si il n'y a pas de nouvelle faute...
                    case Foul.DelayOfGame:
                    case Foul.OffsideOffense:
                    case Foul.OffsideDefense:
                        ruleResult = GameRules.RuleResult.Foul;
                        break;
                    default:
                        // colAction was already computed above, so the tackle flag is consumed by
                        // this call.
                        _tackleHappen = false;
                        ruleResult = _gameRules.GetRuleResult(colZone, colBall, colAction);
                        break;
                }
            }

            var result = true;
            // Only a change of result is acted on. A repeated result returns true without
            // reapplying scoring or penalties. Continue, PuntOnFloor and Fumble keep the play
            // going, and every other handled result ends it.
            if (ruleResult != _previousRuleResult)
            {
                result = false;

                switch (ruleResult)
                {
                    case GameRules.RuleResult.Continue:
                        result = true;
                        break;
                    // On an incomplete play, offensive fouls are enforced with the down repeated
                    // and defensive ones with a first down. Without a foul, progression is zeroed
                    // and an incomplete pass is logged.
                    case GameRules.RuleResult.NoProgress:
                        switch (_foul)
                        {
                            case Foul.PersonalOffense:
                                ManageFoul(Constant.PersonalDistance, true, false, true, _foul);
                                break;
                            case Foul.Holding:
                                ManageFoul(Constant.HoldingDistance, true, false, true, _foul);
                                break;
                            case Foul.PersonalDefense:
                                ManageFoul(Constant.PersonalDistance, false, true, false, _foul);
                                break;
                            case Foul.IllegalUseOfHands:
                                ManageFoul(Constant.IllegalUseOfHandsDistance, false, true, false, _foul);
                                break;
                            case Foul.None:
                                Statistics.DownProgressionInYard = 0;
                                AddStatisticEvent("Match", "No progression");
                                ReplayLogger.EndPassFaillure(ReplayLogger.TypePassFaillure.TouchedFloor, 0);
                                break;
                        }
                        break;
                    // On a completed run or catch, defensive fouls keep the gain only when it is
                    // at least HoldingDistance and still short of ToCoverInYard; otherwise the
                    // penalty with first down applies. Holding keeps the gain only when the
                    // carrier lost more than the holding distance. Every branch ends the play as a
                    // tackle.
                    case GameRules.RuleResult.Progress:
                        switch (_foul)
                        {
                            case Foul.PersonalOffense:
                                ManageFoul(Constant.PersonalDistance, true, false, true, _foul);
                                break;
                            case Foul.Holding:
                                double distProgressionHolding = ComputeProgression(BallData.Player);
                                if (distProgressionHolding >= -Constant.HoldingDistance)
                                {
                                    ManageFoul(Constant.HoldingDistance, true, false, true, _foul);
                                }
                                else
                                {
                                    Statistics.DownProgressionInYard = distProgressionHolding;
                                    GamePosition = Field.ClampInHashMarks(BallData.Player.BodyData.Position, false);
                                    AddStatisticEvent("Match", "DownProgression =  " + Statistics.DownProgressionInYard);
                                }
                                break;
                            case Foul.PersonalDefense:
                                double distProgressionPersonalDefense = ComputeProgression(BallData.Player);
                                if (distProgressionPersonalDefense >= Constant.HoldingDistance && Statistics.ToCoverInYard > distProgressionPersonalDefense)
                                {
                                    Statistics.DownProgressionInYard = ComputeProgression(BallData.Player);
                                    GamePosition = Field.ClampInHashMarks(BallData.Player.BodyData.Position, false);
                                    AddStatisticEvent("Match", "DownProgression =  " + Statistics.DownProgressionInYard);
                                }
                                else
                                {
                                    ManageFoul(Constant.PersonalDistance, false, true, false, _foul);
                                }
                                break;
                            case Foul.IllegalUseOfHands:
                                double distProgressionIllegalUseOfHands = ComputeProgression(BallData.Player);
                                if (distProgressionIllegalUseOfHands >= Constant.HoldingDistance && Statistics.ToCoverInYard > distProgressionIllegalUseOfHands)
                                {
                                    Statistics.DownProgressionInYard = ComputeProgression(BallData.Player);
                                    GamePosition = Field.ClampInHashMarks(BallData.Player.BodyData.Position, false);
                                    AddStatisticEvent("Match", "DownProgression =  " + Statistics.DownProgressionInYard);
                                }
                                else
                                {
                                    ManageFoul(Constant.IllegalUseOfHandsDistance, false, true, false, _foul);
                                }
                                break;
                            case Foul.None:
                                // Without a foul the gain is measured from the old spot, the new
                                // spot is clamped into the hash marks, and a first-down attempt is
                                // logged, counted as completed when the gain exceeds
                                // ToCoverInYard.
                                Statistics.DownProgressionInYard = ComputeProgression(BallData.Player);
                                GamePosition = Field.ClampInHashMarks(BallData.Player.BodyData.Position, false);

                                // on compte le premier down avec ReplayLogger qui nous offre des statistiques précises
                                ReplayLogger.AddFirstDownAttempt(GetAttackIndex(), CurrentDown);
                                if (Statistics.ToCoverInYard < Statistics.DownProgressionInYard)
                                    ReplayLogger.AddFirstDownCompleted(GetAttackIndex(), CurrentDown);

                                AddStatisticEvent("Match", "DownProgression =  " + Statistics.DownProgressionInYard);
                                break;
                        }
                        EndGameType = EndType.Tackle;
                        break;
                    // Possession passes at the ball's spot unless a defensive foul is enforced
                    // instead. An offensive personal foul is enforced and still hands over the
                    // ball. During a conversion no switch is flagged.
                    case GameRules.RuleResult.SwitchProgress:
                        switch (_foul)
                        {
                            case Foul.PersonalOffense:
                                ManageFoul(Constant.PersonalDistance, true, false, true, _foul);
                                if (!TouchdownHappen) { SetSwitchEvent(true); }
                                break;
                            case Foul.PersonalDefense:
                                ManageFoul(Constant.PersonalDistance, false, true, false, _foul);
                                break;
                            case Foul.IllegalUseOfHands:
                                ManageFoul(Constant.IllegalUseOfHandsDistance, false, true, false, _foul);
                                break;
                            case Foul.None:
                            case Foul.Holding:
                                GamePosition = Field.ClampInHashMarks(BallData.Position, false);
                                if (!TouchdownHappen) { SetSwitchEvent(true); }
                                break;
                        }
                        break;
                    case GameRules.RuleResult.SwitchProgressFault:
                        GamePosition = Field.ClampInHashMarks(BallData.Position, false);
                        SetSwitchEvent(true);
                        break;
                    case GameRules.RuleResult.SwitchNoProgress:
                        SetSwitchEvent(true);
                        break;
                    // Same as SwitchProgress, except that the spot is clamped with the flag set to
                    // true.
                    case GameRules.RuleResult.SwitchProgressClamp:
                        switch (_foul)
                        {
                            case Foul.PersonalOffense:
                                ManageFoul(Constant.PersonalDistance, true, false, true, _foul);
                                if (!TouchdownHappen) { SetSwitchEvent(true); }
                                break;
                            case Foul.PersonalDefense:
                                ManageFoul(Constant.PersonalDistance, false, true, false, _foul);
                                break;
                            case Foul.IllegalUseOfHands:
                                ManageFoul(Constant.IllegalUseOfHandsDistance, false, true, false, _foul);
                                break;
                            case Foul.None:
                            case Foul.Holding:
                                GamePosition = Field.ClampInHashMarks(BallData.Position, true);
                                if (!TouchdownHappen) { SetSwitchEvent(true); }
                                break;
                        }
                        break;
                    // Like Progress, but the spot is clamped with the flag set to true and no
                    // tackle end type or first-down statistic is recorded.
                    case GameRules.RuleResult.ProgressClamp:
                        switch (_foul)
                        {
                            case Foul.PersonalOffense:
                                ManageFoul(Constant.PersonalDistance, true, false, true, _foul);
                                break;
                            case Foul.Holding:
                                ManageFoul(Constant.HoldingDistance, true, false, true, _foul);
                                break;
                            case Foul.PersonalDefense:
                                double distProgressionPersonalDefense = ComputeProgression(BallData.Player);
                                if (distProgressionPersonalDefense >= Constant.HoldingDistance && Statistics.ToCoverInYard > distProgressionPersonalDefense)
                                {
                                    Statistics.DownProgressionInYard = ComputeProgression(BallData.Player);
                                    GamePosition = Field.ClampInHashMarks(BallData.Player.BodyData.Position, false);
                                    AddStatisticEvent("Match", "DownProgression =  " + Statistics.DownProgressionInYard);
                                }
                                else
                                {
                                    ManageFoul(Constant.PersonalDistance, false, true, false, _foul);
                                }
                                break;
                            case Foul.IllegalUseOfHands:
                                double distProgressionIllegalUseOfHands = ComputeProgression(BallData.Player);
                                if (distProgressionIllegalUseOfHands >= Constant.HoldingDistance && Statistics.ToCoverInYard > distProgressionIllegalUseOfHands)
                                {
                                    Statistics.DownProgressionInYard = ComputeProgression(BallData.Player);
                                    GamePosition = Field.ClampInHashMarks(BallData.Player.BodyData.Position, false);
                                    AddStatisticEvent("Match", "DownProgression =  " + Statistics.DownProgressionInYard);
                                }
                                else
                                {
                                    ManageFoul(Constant.IllegalUseOfHandsDistance, false, true, false, _foul);
                                }
                                break;
                            case Foul.None:
                                Statistics.DownProgressionInYard = ComputeProgression(BallData.Player);
                                GamePosition = Field.ClampInHashMarks(BallData.Player.BodyData.Position, true);
                                break;
                        }
                        break;
                    // A punt landing before any bounce tells every player a fumble happened, so
                    // the ball becomes loose; later bounces change nothing, and play continues in
                    // both cases.
                    case GameRules.RuleResult.PuntOnFloor:
                        if (BallData.NumberBounce == 0)
                        {
                            AddStatisticEvent("Match", "Punt on floor ");
                            TeamsData[_localIdx].SendMessageToAll(Player.EventID.Fumble, null);
                            TeamsData[_visitorIdx].SendMessageToAll(Player.EventID.Fumble, null);
                        }
                        result = true;
                        break;
                    // The next spot is the defending team's end zone point moved toward midfield
                    // by OffsetTouchback; -Y/|Y| gives the sign pointing to the centre. The attack
                    // then switches.
                    case GameRules.RuleResult.Touchback:
                        Point3D endZonePoint = Field.GetEndZonePoint(Teams[GetDefenseIndex()].EndZone);
                        endZonePoint.Y += -endZonePoint.Y / Math.Abs(endZonePoint.Y) * Constant.OffsetTouchback;
                        GamePosition = endZonePoint;
                        Statistics.DownProgressionInYard = 0;
                        AddStatisticEvent("Match", "Touchback");
                        SetSwitchEvent(true);
                        break;
                    case GameRules.RuleResult.Fumble:
                        if (BallData.NumberBounce == 0)
                        {
                            LaunchFumble(BallData.PreviousPlayer);
                        }
                        result = true;
                        break;
                    // The first touchdown scores, sets the ball OffsetTouchdown out from the
                    // opponent's end zone point for the conversion, and flags a switch if the
                    // scorer was defending. That way the scoring team attacks the conversion. A
                    // touchdown during a conversion counts as two points.
                    case GameRules.RuleResult.Touchdown:
                        if (!TouchdownHappen)
                        {
                            Statistics.DownProgressionInYard = ComputeProgression(BallData.Player);
                            AddStatisticEvent("Match", "Touchdown ! by " + BallData.Player.Job);
                            UpdateScore(BallData.Player, ScoreEvent.TouchDown);
                            EndGameType = EndType.Touchdown;
                            Point3D target = Field.GetEndZonePoint(Teams[BallData.Player.OpponentIndex].EndZone);
                            target.Y += -target.Y / Math.Abs(target.Y) * Constant.OffsetTouchdown;
                            GamePosition = target;
                            ManageSwitchEvent(BallData.Player);
                        }
                        else
                        {
                            Statistics.DownProgressionInYard = ComputeProgression(BallData.Player);
                            AddStatisticEvent("Match", "TwoPoint ! by " + BallData.Player.Job);
                            UpdateScore(BallData.Player, ScoreEvent.TwoPoint);
                            EndGameType = EndType.TwoPoint;
                        }
                        break;
                    // The defending team scores. PlayFullMatch then has the team that conceded
                    // punt from its own 30.
                    case GameRules.RuleResult.Safety:
                        if(BallData.Player != null)
                            AddStatisticEvent("Match", "Safety undergone by " + BallData.Player);
                        else
                            AddStatisticEvent("Match", "Safety undergone by attack team");
                        UpdateScore(BallData.Player, ScoreEvent.Safety);
                        EndGameType = EndType.Safety;
                        break;
                    // During a conversion a successful kick counts as an extra point, and
                    // otherwise as a field goal.
                    case GameRules.RuleResult.FieldGoal:
                        if (!TouchdownHappen)
                        {
                            UpdateScore(null, ScoreEvent.FieldGoal);
                            EndGameType = EndType.FieldGoal;
                            AddStatisticEvent("Match", "Field Goal !");
                        }
                        else
                        {
                            UpdateScore(null, ScoreEvent.ExtraPoint);
                            EndGameType = EndType.ExtraPoint;
                            AddStatisticEvent("Match", "Extra Point !");
                        }
                        break;
                    // A missed field goal hands the ball over, but a missed conversion kick does
                    // not.
                    case GameRules.RuleResult.FieldGoalFailed:
                        if (!TouchdownHappen)
                        {
                            SetSwitchEvent(true);
                        }
                        break;
                    // Offside fouls repeat the down. Delay of game is enforced only in automatic
                    // matches, when the defending team is the user's, or when the client asked for
                    // it. The request flag is then cleared.
                    case GameRules.RuleResult.Foul:
                        switch (_foul)
                        {
                            case Foul.OffsideOffense:
                                ManageFoul(Constant.OffsideDistance, true, false, true, _foul);
                                break;
                            case Foul.DelayOfGame:
                                if (_automatch || Teams[GetDefenseIndex()].isUserTeam || _delayOfGame)
                                    ManageFoul(Constant.DelayOfGameDistance, true, false, true, _foul);
                                if (_delayOfGame)
                                    _delayOfGame = false;
                                break;
                            case Foul.OffsideDefense:
                                ManageFoul(Constant.OffsideDistance, false, false, true, _foul);
                                break;
                        }
                        EndGameType = EndType.Foul;
                        break;
                    case GameRules.RuleResult.TimeOut:
                        EndGameType = EndType.TimeOut;
                        break;
                    default:
                        throw (new Exception("Unknow Game Rule : " + ruleResult));
                }
            }

            _previousRuleResult = ruleResult;
            return result;
        }

        /// <summary>
        /// Reads the first statistic of each type from the last play and turns them into motivation
        /// and momentum entries for the sides of that play. It must run before any attack switch,
        /// because GetAttackIndex decides which side is Off. Pass, rush, field goal, punt and
        /// kickoff return are an else-if chain, so only the first present one is evaluated.
        /// </summary>
        private void TeamModification()
        {
            StatisticEventList statEventList = ReplayLogger.MatchStats.LastGameStat.Content;

            FoulStatistic foulStat = statEventList.Content.FirstOrDefault(statEvent => statEvent.GetType() == typeof(FoulStatistic)) as FoulStatistic;
            ScoreStatistic scoreStat = statEventList.Content.FirstOrDefault(statEvent => statEvent.GetType() == typeof(ScoreStatistic)) as ScoreStatistic;
            SackStatistic sackStat = statEventList.Content.FirstOrDefault(statEvent => statEvent.GetType() == typeof(SackStatistic)) as SackStatistic;
            PassStatistic passStat = statEventList.Content.FirstOrDefault(statEvent => statEvent.GetType() == typeof(PassStatistic)) as PassStatistic;
            RushStatistic rushStat = statEventList.Content.FirstOrDefault(statEvent => statEvent.GetType() == typeof(RushStatistic)) as RushStatistic;
            FirstDownOnPassStatistic firstDownOnPassStat = statEventList.Content.FirstOrDefault(statEvent => statEvent.GetType() == typeof(FirstDownOnPassStatistic)) as FirstDownOnPassStatistic;
            FirstDownOnRunStatistic firstDownOnRunStat = statEventList.Content.FirstOrDefault(statEvent => statEvent.GetType() == typeof(FirstDownOnRunStatistic)) as FirstDownOnRunStatistic;
            PuntStatistic puntStat = statEventList.Content.FirstOrDefault(statEvent => statEvent.GetType() == typeof(PuntStatistic)) as PuntStatistic;
            FieldGoalStatistic fieldGoalStat = statEventList.Content.FirstOrDefault(statEvent => statEvent.GetType() == typeof(FieldGoalStatistic)) as FieldGoalStatistic;
            KickOffReturnStatistic kickOffReturnStat = statEventList.Content.FirstOrDefault(statEvent => statEvent.GetType() == typeof(KickOffReturnStatistic)) as KickOffReturnStatistic;
            ReceptionStatistic receptionStat;

            // A foul motivates the team opposing the one that committed it.
            if (foulStat != null)
            {
                if (foulStat.TeamIndex == GetAttackIndex())
                    MotivationEventsDef.Add(TypeMatchMotivationEvent.OPPONENT_FOUL);
                else
                    MotivationEventsOff.Add(TypeMatchMotivationEvent.OPPONENT_FOUL);
            }

            if (scoreStat != null)
            {
                switch (scoreStat.Type)
                {
                    case ScoreEvent.TouchDown:
                        if (scoreStat.TeamIndex == GetAttackIndex())
                            MotivationEventsOff.Add(TypeMatchMotivationEvent.TOUCHDOWN);
                        else
                            MotivationEventsDef.Add(TypeMatchMotivationEvent.TOUCHDOWN);
                        break;
                    case ScoreEvent.Safety:
                        if (scoreStat.TeamIndex == GetAttackIndex())
                            MotivationEventsOff.Add(TypeMatchMotivationEvent.SAFETY);
                        else
                            MotivationEventsDef.Add(TypeMatchMotivationEvent.SAFETY);
                        break;
                    case ScoreEvent.FieldGoal:
                        MotivationEventsOff.Add(TypeMatchMotivationEvent.FIELD_GOAL);
                        break;
                }
            }

            // A first down and a sack are exclusive here: the sack is considered only when no
            // first-down statistic exists.
            if (firstDownOnPassStat != null || firstDownOnRunStat != null)
            {
                MotivationEventsOff.Add(TypeMatchMotivationEvent.FIRSTDOWN);
            }
            else if (sackStat != null)
            {
                MotivationEventsDef.Add(TypeMatchMotivationEvent.SACK);
            }

            if (passStat != null)
            {
                // A successful pass requires a ReceptionStatistic and throws without one. A gain
                // of 15 yards or more gives the passer momentum, and 5 yards or less motivates the
                // defense. The receiver gets RECEIVING for any successful pass.
                if (passStat.IsSuccessFull)
                {
                    receptionStat = statEventList.Content.FirstOrDefault(statEvent => statEvent.GetType() == typeof(ReceptionStatistic)) as ReceptionStatistic;
                    if (receptionStat == null)
                        throw (new Exception("Error in pass stats missing receiver stat"));

                    if (receptionStat.IsSuccessFull)
                    {
                        if (passStat.TotalProgressionInYards >= 15.0f)
                        {
                            MotivationEventsOff.Add(TypeMatchMotivationEvent.PASS_15YDS_MORE);

                            if (passStat.TotalProgressionInYards >= 15.0f)
                            {
                                if (!MomentumEventsOff.ContainsKey((ulong)passStat.PlayerID))
                                    MomentumEventsOff.Add((ulong)passStat.PlayerID, new List<TypeMatchMomentumEvent> { });
                                MomentumEventsOff[(ulong)passStat.PlayerID].Add(TypeMatchMomentumEvent.PASS_15YDS_MORE);
                            }
                        }
                        else
                        {
                            if (passStat.TotalProgressionInYards <= 5)
                                MotivationEventsDef.Add(TypeMatchMotivationEvent.OPPONENT_PASS_5YDS_LESS);
                        }
                    }

                    if (!MomentumEventsOff.ContainsKey((ulong)passStat.ReceverID))
                        MomentumEventsOff.Add((ulong)passStat.ReceverID, new List<TypeMatchMomentumEvent> {});
                    MomentumEventsOff[(ulong)passStat.ReceverID].Add(TypeMatchMomentumEvent.RECEIVING);
                }
                else if (passStat.IsIntercepted || passStat.IsDeflected)
                {
                    if (passStat.IsIntercepted)
                        MotivationEventsDef.Add(TypeMatchMotivationEvent.INTERCEPTION);
                    
                    InterceptionStatistic interceptionStat = statEventList.Content.FirstOrDefault(statEvent => statEvent.GetType() == typeof(InterceptionStatistic)) as InterceptionStatistic;
                    if (interceptionStat == null)
                        throw (new Exception("Error in pass stats missing interceptor stat"));
                    
                    if (!MomentumEventsDef.ContainsKey((ulong)interceptionStat.PlayerID))
                        MomentumEventsDef.Add((ulong)interceptionStat.PlayerID, new List<TypeMatchMomentumEvent> {});
                    MomentumEventsDef[(ulong)interceptionStat.PlayerID].Add(TypeMatchMomentumEvent.INTERCEPTION_DEFLECTION);
                }
            }
            else if (rushStat != null)
            {
                // A successful rush of 4.5 yards or more motivates the offense. From 7 yards the
                // runner and the attacking team's MLB, CB and FS job holders gain momentum. At 2
                // yards or less the defense is motivated, and on a loss the runner's tackler gains
                // TACKLE momentum.
                if (rushStat.IsSuccessFull)
                {
                    if (rushStat.ProgressionInYards >= 4.5f)
                    {
                        MotivationEventsOff.Add(TypeMatchMotivationEvent.RUN_4_5YDS_MORE);
                        if (rushStat.ProgressionInYards >= 7.0f)
                        {
                            if (!MomentumEventsOff.ContainsKey((ulong)rushStat.PlayerID))
                                MomentumEventsOff.Add((ulong)rushStat.PlayerID, new List<TypeMatchMomentumEvent> { });
                            MomentumEventsOff[(ulong)rushStat.PlayerID].Add(TypeMatchMomentumEvent.RUN_7YDS_MORE);

                            foreach (var playerJob in Teams[GetAttackIndex()].PlayerAndJob.Keys)
                            {
                                switch (playerJob.type)
                                {
                                    case Player_Type.MLB:
                                    case Player_Type.CB:
                                    case Player_Type.FS:
                                        ulong bonusPlayerID = Teams[GetAttackIndex()].PlayerAndJob[playerJob].Id;
                                        if (!MomentumEventsOff.ContainsKey(bonusPlayerID))
                                            MomentumEventsOff.Add(bonusPlayerID, new List<TypeMatchMomentumEvent> { });
                                        MomentumEventsOff[bonusPlayerID].Add(TypeMatchMomentumEvent.RUN_7YDS_MORE);
                                        break;
                                }
                            }
                        }
                    }
                    else if (rushStat.ProgressionInYards <= 2.0f)
                    {
                        if (rushStat.ProgressionInYards < 0.0f)
                        {
                            TackleStatistic tackleStatistic = statEventList.Content.
                                FirstOrDefault(statEvent => statEvent.GetType() == typeof(TackleStatistic) && (long)((TackleStatistic)statEvent).IdTarget == rushStat.PlayerID) as TackleStatistic;
                            
                            if (tackleStatistic != null)
                            {
                                if (!MomentumEventsDef.ContainsKey((ulong)tackleStatistic.PlayerID))
                                    MomentumEventsDef.Add((ulong)tackleStatistic.PlayerID, new List<TypeMatchMomentumEvent> { });
                                MomentumEventsDef[(ulong)tackleStatistic.PlayerID].Add(TypeMatchMomentumEvent.TACKLE);
                            }
                        }
                        MotivationEventsDef.Add(TypeMatchMotivationEvent.OPPONENT_RUN_2YDS_LESS);
                    }
                }
            }
            else if (fieldGoalStat != null)
            {
                if (!fieldGoalStat.IsSuccessFull)
                {
                    MotivationEventsDef.Add(TypeMatchMotivationEvent.OPPONENT_FIELD_GOAL_FAILED);
                }
            }
            else if (puntStat != null)
            {
                MotivationEventsDef.Add(TypeMatchMotivationEvent.OPPONENT_PUNT);
                PuntReturnStatistic puntReturnStat = statEventList.Content.FirstOrDefault(statEvent => statEvent.GetType() == typeof(PuntReturnStatistic)) as PuntReturnStatistic;
                if (puntReturnStat != null && puntReturnStat.ProgressionInYards >= 10.0f)
                    MotivationEventsDef.Add(TypeMatchMotivationEvent.GO_BACK_ON_PUNT_10YDS_MORE);
            }
            else if (kickOffReturnStat != null)
            {
                if (kickOffReturnStat.ProgressionInYards >= 22.0f)
                    MotivationEventsDef.Add(TypeMatchMotivationEvent.GO_BACK_ON_KICK_22YDS_MORE);
            }

            // All events are scanned. Successful tackles give the tackler momentum and add the
            // tackler and the tackled player to the shape malus lists. Fumble recoveries and
            // injuries motivate the side opposing the team in the statistic.
            foreach (var event_ in statEventList.Content)
            {
                // Détecte les tackles réussie
                if (event_.GetType() == typeof(TackleStatistic) && ((TackleStatistic)event_).IsSuccessFull)
                {
                    if (event_.TeamIndex == GetAttackIndex())
                    {
                        if (!MomentumEventsOff.ContainsKey((ulong)event_.PlayerID))
                            MomentumEventsOff.Add((ulong)event_.PlayerID, new List<TypeMatchMomentumEvent> { });
                        MomentumEventsOff[(ulong)event_.PlayerID].Add(TypeMatchMomentumEvent.TACKLE);

                        ShapeMalusOff.Add((ulong)((TackleStatistic)event_).PlayerID);
                        ShapeMalusDef.Add(((TackleStatistic)event_).IdTarget);
                    }
                    else
                    {
                        if (!MomentumEventsDef.ContainsKey((ulong)event_.PlayerID))
                            MomentumEventsDef.Add((ulong)event_.PlayerID, new List<TypeMatchMomentumEvent> { });
                        MomentumEventsDef[(ulong)event_.PlayerID].Add(TypeMatchMomentumEvent.TACKLE);

                        ShapeMalusDef.Add((ulong)((TackleStatistic)event_).PlayerID);
                        ShapeMalusOff.Add(((TackleStatistic)event_).IdTarget);
                    }
                }
                else if (event_.GetType() == typeof(FumbleRecoveryStatistic))
                {
                    if (event_.TeamIndex == GetAttackIndex())
                        MotivationEventsDef.Add(TypeMatchMotivationEvent.OPPONENT_FUMBLE_RECOVERY);
                    else
                        MotivationEventsOff.Add(TypeMatchMotivationEvent.OPPONENT_FUMBLE_RECOVERY);
                }
                else if (event_.GetType() == typeof(InjuryStatistic))
                {
                    if (event_.TeamIndex == GetAttackIndex())
                        MotivationEventsDef.Add(TypeMatchMotivationEvent.OPPONENT_INJURED);
                    else
                        MotivationEventsOff.Add(TypeMatchMotivationEvent.OPPONENT_INJURED);
                }
            }
            
        }

        /// <summary>
        /// Only ever sets the flag, so a switch already flagged earlier stays in place.
        /// </summary>
        private void ManageSwitchEvent(Player lastCarrier)
        {
            if (lastCarrier.TeamIndex != GetAttackIndex())
            {
                _isSwitchEvent = true;
            }
        }

        /// <summary>
        /// Signed distance in position units from GamePosition to the player along the player's
        /// team direction. It is positive for a gain.
        /// </summary>
        private double ComputeProgression(Player player)
        {
            Point3D carrierPosition = player.BodyData.Position;
            return (carrierPosition.Y - GamePosition.Y) * Teams[player.TeamIndex].Direction.Y;
        }

        /// <summary>
        /// Suppressed during forecasts and stamped with the elapsed game time.
        /// </summary>
        public void AddStatisticEvent(string sender, string text)
        {
            if (IsFuturSimulationRunning == false)
            {
                MatchLogger.AddEvent(GameTime.ElapsedGameTime, sender, text, MatchEvent.EventType.Statistic);
            }
        }

        public void AddEvent(string sender, string text)
        {
            if (IsFuturSimulationRunning == false)
            {
                MatchLogger.AddEvent(GameTime.ElapsedGameTime, sender, text);
            }
        }

        public void AddEvent(string sender, string state, string text)
        {
            if (IsFuturSimulationRunning == false)
            {
                MatchLogger.AddEvent(GameTime.ElapsedGameTime, sender, state, text);
            }
        }

        // Events handlers
        private void OnGameTransition(object[] args, StateMachineData data)
        {
            // These wrappers cast the state machine arguments; args[0] must carry the matching
            // event argument type or the cast throws.
            OnGameTransition((MatchData)data, (IEventArgument)args[0]);
        }

        private void OnBallCarrierFall(object[] args, StateMachineData data)
        {
            OnBallCarrierFall((MatchData)data);
        }

        private void OnFumble(object[] args, StateMachineData data)
        {
            OnFumble((MatchData)data, (EvArgBallCarrierFall)args[0]);
        }

        private void OnSnapDone(object[] args, StateMachineData data)
        {
            OnSnapDone((MatchData)data);
        }

        private void OnFoulDone(object[] args, StateMachineData data)
        {
            OnFoulDone((MatchData)data, (EvArgPlayerFoul)args[0]);
        }

        private void OnTimeOut(object[] args, StateMachineData data)
        {
            OnTimeOut((MatchData)data, (EvArgTimeOut)args[0]);
        }

        /// <summary>
        /// Marks the end of the play; Play1Game's step loop stops on this flag.
        /// </summary>
        protected virtual void OnGameTransition(MatchData data, IEventArgument arg)
        {
            _isGameOver = true;
        }

        // We need to make difference between tackle or other ball carrier fall
        protected virtual void OnBallCarrierFall(MatchData data)
        {
            if (IsFuturSimulationRunning == false)
            {
                _tackleHappen = true;
            }
        }

        protected virtual void OnFumble(MatchData data, EvArgBallCarrierFall arg)
        {
            LaunchFumble(arg.target);
        }

        /// <summary>
        /// Empty hook for subclasses; the Snap event is accepted but does nothing here.
        /// </summary>
        protected virtual void OnSnapDone(MatchData data)
        {

        }

        /// <summary>
        /// Only the first foul of a real play is kept, so later fouls in the same play and fouls
        /// seen during forecasts are ignored.
        /// </summary>
        private void OnFoulDone(MatchData data, EvArgPlayerFoul arg)
        {
            if (IsFuturSimulationRunning == false && _foul == Foul.None)
            {
                _foul = arg.foul;
            }
        }

        /// <summary>
        /// The flag makes HandleGameRules return TimeOut, which ends the play as EndType.TimeOut,
        /// and PlayFullMatch then repeats the down.
        /// </summary>
        private void OnTimeOut(MatchData data, EvArgTimeOut arg)
        {
            if (IsFuturSimulationRunning == false)
            {
                ReplayLogger.AddTimeOut(Teams[arg.teamIndex].TeamName);
                _isTimeOut = true;
            }
        }

        private void EnterGameTransition(StateMachineData data)
        {
            // Runs as a play ends, before PlayFullMatch chooses the next play's formation.
            CurrentGameFormationType = GameFormationType.Normal;
        }

        private void UpdateGameTransition(StateMachineData data)
        {
            // GameTransition lasts a single update and moves straight on to Placement.
            MatchData.Send(EventID.Placement, null);
        }

        /// <summary>
        /// Clears the events TeamModification produced for the previous play, just as the next play
        /// begins, so they can be read between plays. Momentum keys stay and only their lists are
        /// emptied.
        /// </summary>
        private void ExitGameTransition(StateMachineData data)
        {
            ShapeMalusDef.Clear();
            ShapeMalusOff.Clear();
            MotivationEventsOff.Clear();
            MotivationEventsDef.Clear();
            foreach (var list in MomentumEventsOff.Values)
            {
                list.Clear();
            }
            foreach (var list in MomentumEventsDef.Values)
            {
                list.Clear();
            }
        }

        private void EnterPlacement(StateMachineData data)
        {
            // The ball is placed at GamePosition and each team is told whether it attacks.
            BallData.Send(BallFSM.EventID.Placement, new EvArgBallPlacement(GamePosition));
            TeamsData[_localIdx].Send(Team.EventID.Placement, new EvArgTeamPlacement(IsLocalAttack()));
            TeamsData[_visitorIdx].Send(Team.EventID.Placement, new EvArgTeamPlacement(IsVisitorAttack()));

            _nbPlacementUpdate = 2;
        }

        private void UpdatePlacement(StateMachineData data)
        {
            // InitGame gets true only on the first of the two updates.
            InitGame(_nbPlacementUpdate == 2);

            if (--_nbPlacementUpdate == 0)
            {
                MatchData matchData = data as MatchData;
                matchData.Send(EventID.Game, null);
            }
        }

        private void EnterGame(StateMachineData data)
        {
            TeamsData[_localIdx].Send(Team.EventID.Announcement, null);
            TeamsData[_visitorIdx].Send(Team.EventID.Announcement, null);
        }

        /// <summary>
        /// After the frame's steps, outside forecasts, one more rule check can end the play.
        /// </summary>
        private void UpdateGame(StateMachineData data)
        {
            MatchData matchData = data as MatchData;

            if (UpdateGame())
            {
                if (IsFuturSimulationRunning == false)
                {
                    if(!HandleGameRules())
                        matchData.Send(EventID.GameTransition, null);
                }
            }
        }

        /// <summary>
        /// Runs when the play ends, while attack and defense are still those of the finished play.
        /// The replay gets a field position of 0 if any foul occurred, and otherwise the
        /// progression seen from the local team. Stats are read before ReleaseGame clears the
        /// per-play state, and the final UpdateTeams lets the teams process ReInit.
        /// </summary>
        protected virtual void ExitGame(StateMachineData data)
        {
            _isGameOver = true;

            if (GetAttackIndex() == _localIdx)
            {
                ProgressionsLocal += (float)Statistics.DownProgressionInYard;
                ProgressionsVisitor -= (float)Statistics.DownProgressionInYard;
            }
            else
            {
                ProgressionsLocal -= (float)Statistics.DownProgressionInYard;
                ProgressionsVisitor += (float)Statistics.DownProgressionInYard;
            }

            float fieldPosition = _foul != Foul.None ? 0 : (GetAttackIndex() == _localIdx ? (float)Statistics.DownProgressionInYard : -(float)Statistics.DownProgressionInYard);
            ReplayLogger.ExitGame(Teams[_localIdx].CurrentGame.ID, Teams[_visitorIdx].CurrentGame.ID, fieldPosition);
            TeamModification();
            ReleaseGame();
            TeamsData[_localIdx].Send(Team.EventID.ReInit, null);
            TeamsData[_visitorIdx].Send(Team.EventID.ReInit, null);

            UpdateTeams();
        }

        private void InitManagedMatch(int seedChainGame)
        {
            Init(true, seedChainGame);
        }

        /// <summary>
        /// A null game throws. The playbook initializes the game before the team takes it.
        /// </summary>
        public void InitTeamGame(int teamIndex, Game game)
        {
            if (game == null)
            {
                throw (new NullReferenceException("Test game does not exist !!!"));
            }
            _playbook.InitOneGame(game);
            Teams[teamIndex].SetGame(game);
        }

        public bool IsGameOver()
        {
            return _isGameOver;
        }

        /// <summary>
        /// While paused, each call sleeps 100 ms and returns without advancing. RealTime is off
        /// during forecasts or when forceStepTime is set, and it is restored to the match setting
        /// after the step.
        /// </summary>
        public void PlayStep(bool forceStepTime )
        {
            if (_inPause)
            {
                System.Threading.Thread.Sleep(100);
                return;
            }

            GameTime.RealTime = !IsFuturSimulationRunning && _realTime && !forceStepTime;
            GameTime.Loop();
            Execute(MatchData);
            Update(MatchData);
            GameTime.RealTime = _realTime;

            // The display sees only real steps, never forecast ones.
            if (IsFuturSimulationRunning == false && _iSimulatorDisplay != null)
            {
                _iSimulatorDisplay.UpdateDisplay(this);
            }
        }

        /// <summary>
        /// Applies to kickoff quarters only. For quarters 1 and 5 it returns true when the team
        /// with firstKickOffTeam as its id is not on attack, so that after the flip it attacks the
        /// kickoff play. For quarter 3 the opposite team is put on attack. firstKickOffTeam is
        /// compared with the local team's database id, not an index.
        /// </summary>
        private bool IsSwitchQuarter(int firstKickOffTeam, int newQuarter)
        {
            bool switchQuarter = false;

            switch (newQuarter)
            {
                case 1:
                case 5:
                    if (firstKickOffTeam == _teamLocalID)
                    {
                        switchQuarter = _localFormation == FormationType.Attack ? false : true;
                    }
                    else
                    {
                        switchQuarter = _localFormation == FormationType.Attack ? true : false;
                    }
                    break;
                case 3:
                    if (firstKickOffTeam == _teamLocalID)
                    {
                        switchQuarter = _localFormation == FormationType.Attack ? true : false;
                    }
                    else
                    {
                        switchQuarter = _localFormation == FormationType.Attack ? false : true;
                    }
                    break;
                default:
                    break;
            }
            return switchQuarter;
        }

        /// <summary>
        /// The drive counter is raised on the team that attacks after the flip.
        /// </summary>
        private void SwitchAttackDefense()
        {
            _localFormation = (_localFormation == FormationType.Attack) ? FormationType.Defense : FormationType.Attack;
            _visitorFormation = (_visitorFormation == FormationType.Attack) ? FormationType.Defense : FormationType.Attack;
            Teams[GetAttackIndex()].CurrentDriveIncrease();
        }

        /// <summary>
        /// Describes the situation for play selection: down, quarter, yards still to cover, score
        /// gap and field position. The down falls back to First for 0 or for values above 4.
        /// Quarter 0 leaves the clock type at its default.
        /// </summary>
        private SqlGamePlanCriteria BuildCriteria(TypeGameGeneral typeGameGeneral)
        {
            SqlGamePlanCriteria criteria = new SqlGamePlanCriteria();

            switch (CurrentDown)
            {
                case 1:
                    criteria.TypeAttempt = TypeAttempt.First;
                    break;
                case 2:
                    criteria.TypeAttempt = TypeAttempt.Second;
                    break;
                case 3:
                    criteria.TypeAttempt = TypeAttempt.Third;
                    break;
                case 4:
                    criteria.TypeAttempt = TypeAttempt.Fourth;
                    break;
                default:
                    criteria.TypeAttempt = TypeAttempt.First;
                    break;
            }

            switch (CurrentQuarter)
            {
                case 1:
                    criteria.TypeClock = TypeClock.Q1_2;
                    break;
                case 2:
                    criteria.TypeClock = TypeClock.Q2_2;
                    break;
                case 3:
                    criteria.TypeClock = TypeClock.Q3_2;
                    break;
                case 4:
                    criteria.TypeClock = TypeClock.Q4_2;
                    break;
                case 5:
                    criteria.TypeClock = TypeClock.Overtime;
                    break;
                default:
                    break;
            }

            // Remaining yards are MinYardProgress minus the series' accumulated progression. For
            // example, if MinYardProgress were 10 and 5 had been gained, 5 remains, which gives
            // Y3_6.
            if ((Constant.MinYardProgress - Statistics.CummulateProgressionInYard) <= 2.0f)
            {
                criteria.TypeYardToCover = TypeYardToCover.Y1_2;
            }
            else if ((Constant.MinYardProgress - Statistics.CummulateProgressionInYard) <= 6.0f)
            {
                criteria.TypeYardToCover = TypeYardToCover.Y3_6;
            }
            else if ((Constant.MinYardProgress - Statistics.CummulateProgressionInYard) <= 10.0f)
            {
                criteria.TypeYardToCover = TypeYardToCover.Y7_10;
            }
            else
            {
                criteria.TypeYardToCover = TypeYardToCover.MORE_THAN_11;
            }

            int attackScore = 0;
            int defenseScore = 0;

            // For DEFENSE the two scores are swapped, so the score category is seen from the
            // defending team's side.
            switch (typeGameGeneral)
            {
                case TypeGameGeneral.ATTACK:
                    attackScore = Scores[GetAttackIndex()];
                    defenseScore = Scores[GetDefenseIndex()];
                    break;
                case TypeGameGeneral.DEFENSE:
                    attackScore = Scores[GetDefenseIndex()];
                    defenseScore = Scores[GetAttackIndex()];
                    break;
                default:
                    break;
            }

            if (attackScore == defenseScore)
            {
                criteria.TypeScore = TypeScore.EGALITY;
            }
            else
            {
                // The score gap is taken from the viewpoint of the team choosing. A deficit of
                // exactly 7 falls into LOOSE_MORE_7, and a lead of exactly 7 falls into
                // WIN_LESS_7.
                if ((attackScore - defenseScore) > 7)
                {
                    criteria.TypeScore = TypeScore.WIN_MORE_7;
                }
                else if ((attackScore - defenseScore) > 0)
                {
                    criteria.TypeScore = TypeScore.WIN_LESS_7;
                }
                else if ((attackScore - defenseScore) <= -7)
                {
                    criteria.TypeScore = TypeScore.LOOSE_MORE_7;
                }
                else
                {
                    criteria.TypeScore = TypeScore.LOOSE_LESS_7;
                }
            }

            double scrimmageLine = 0;

            // Both branches use the attacking team's direction, so position is measured from the
            // attack's viewpoint for either criteria: positive values are in the opponent's half.
            switch (typeGameGeneral)
            {
                case TypeGameGeneral.ATTACK:
                    scrimmageLine = Teams[GetAttackIndex()].Direction.Y * GamePosition.Y;
                    break;
                case TypeGameGeneral.DEFENSE:
                    scrimmageLine = (Teams[GetAttackIndex()].Direction.Y) * GamePosition.Y;
                    break;
                default:
                    break;
            }

            if (scrimmageLine > Tools.YardToMeter(20))
            {
                criteria.TypePosition = TypePosition.ADVERSE_20_50;
            }
            else if (scrimmageLine > Tools.YardToMeter(10))
            {
                criteria.TypePosition = TypePosition.ADVERSE_10_20;
            }
            else if (scrimmageLine > Tools.YardToMeter(0))
            {
                criteria.TypePosition = TypePosition.ADVERSE_9_AND_LESS;
            }
            else if (scrimmageLine > Tools.YardToMeter(-10))
            {
                criteria.TypePosition = TypePosition.OWN_9_AND_LESS;
            }
            else if (scrimmageLine > Tools.YardToMeter(-20))
            {
                criteria.TypePosition = TypePosition.OWN_10_20;
            }
            else
            {
                criteria.TypePosition = TypePosition.OWN_20_50;
            }

            return criteria;
        }

        /// <summary>
        /// Maps the formation to a play type, builds both criteria, picks and loads one play per
        /// side, and steps the simulation until the play ends. Afterwards it fills the replay with
        /// play and formation names.
        /// </summary>
        private void Play1Game(int currentDown, GameFormationType currentGameFormationType, int idGameUser)
        {
            TypeGameSpecific typeGameSpecific = TypeGameSpecific.Undefined;

            switch (currentGameFormationType)
            {
                case GameFormationType.Normal:
                    typeGameSpecific = TypeGameSpecific.NORMAL;
                    break;
                case GameFormationType.KickOff:
                    typeGameSpecific = TypeGameSpecific.KICK_OFF;
                    break;
                case GameFormationType.Punt:
                    typeGameSpecific = TypeGameSpecific.PUNT;
                    break;
                case GameFormationType.FieldGoal:
                    typeGameSpecific = TypeGameSpecific.FIELD_GOAL;
                    break;
            }

            CriteriaAttack = BuildCriteria(TypeGameGeneral.ATTACK);
            CriteriaDefense = BuildCriteria(TypeGameGeneral.DEFENSE);

            // For a punt or field goal, the attacking team is first asked for a play with an
            // undefined specific type. If that returns 1, the kick is replaced by a normal play,
            // and during a conversion a two-point attempt is logged.
            if (typeGameSpecific == TypeGameSpecific.PUNT || typeGameSpecific == TypeGameSpecific.FIELD_GOAL)
            {
                int gameID = Teams[GetAttackIndex()].GetGameId(CriteriaAttack, TypeGameGeneral.ATTACK, TypeGameSpecific.Undefined, 0);
                if (gameID == 1)
                {
                    CurrentGameFormationType = GameFormationType.Normal;
                    typeGameSpecific = TypeGameSpecific.NORMAL;
                    if (TouchdownHappen)
                    {
                        ReplayLogger.BeginTwoPoint(GetAttackIndex());
                    }
                }
            }

            // A user team with a nonzero idGameUser plays that id on either side. Otherwise the
            // team chooses from its criteria, and the defense's choice receives the attack's play
            // id.
            int gameIDAttack = Teams[GetAttackIndex()].isUserTeam && idGameUser != 0 ? idGameUser : Teams[GetAttackIndex()].GetGameId(CriteriaAttack, TypeGameGeneral.ATTACK, typeGameSpecific, 0);
            int gameIDDefense = Teams[GetDefenseIndex()].isUserTeam && idGameUser != 0 ? idGameUser : Teams[GetDefenseIndex()].GetGameId(CriteriaDefense, TypeGameGeneral.DEFENSE, typeGameSpecific, gameIDAttack);

            _gameAttack = _playbook.GetGame(gameIDAttack);
            _gameDefense = _playbook.GetGame(gameIDDefense);

            InitTeamGame(GetAttackIndex(), _gameAttack);
            InitTeamGame(GetDefenseIndex(), _gameDefense);                

            if (SqlStatMatch.Id != 0)
            {
                Console.WriteLine("Match " + SqlStatMatch.Id + " " + GameTime.ElapsedGameTime + " Game " + _gameAttack.ID + " " + _gameDefense.ID);
            }

            // InitNewGame resets _foul, so the requested delay of game is applied after it.
            InitNewGame();
            if (_delayOfGame)
            {
                _foul = Foul.DelayOfGame;
            }

            GameTime.Start();
            if ((Teams[GetAttackIndex()].Direction.Y * GamePosition.Y) > Field.CenterToRedZone)
            {
                ReplayLogger.AddInOpponentRedZone(GetAttackIndex(), Teams[GetAttackIndex()].CurrentDrive);
            }

            // Each step is forced out of real time. The loop ends when OnGameTransition sets the
            // game-over flag.
            while (!IsGameOver())
            {
                PlayStep(true);
            }

            if (ReplayLogger.MatchReplay.LastReplay.TeamsReplay.Keys.Contains(GetAttackIndex()))
            {
                ReplayLogger.MatchReplay.LastReplay.State.AttackID = GetAttackIndex();
                ReplayLogger.MatchReplay.LastReplay.State.DefenseID = GetDefenseIndex();
                // The formation enum name becomes display text: underscores turn into spaces, the
                // first character stays and the rest is lowercased. For example, "SHORT_YARDAGE"
                // gives "Short yardage".
                ReplayLogger.MatchReplay.LastReplay.TeamsReplay[GetAttackIndex()].GameType = _gameAttack.FormationType.ToString().Replace("_", " ")[0] + _gameAttack.FormationType.ToString().Replace("_", " ").Substring(1).ToLower();
                ReplayLogger.MatchReplay.LastReplay.TeamsReplay[GetDefenseIndex()].GameType = _gameDefense.FormationType.ToString().Replace("_", " ")[0] + _gameDefense.FormationType.ToString().Replace("_", " ").Substring(1).ToLower();
                ReplayLogger.MatchReplay.LastReplay.TeamsReplay[GetAttackIndex()].GameName = _gameAttack.Name;
                ReplayLogger.MatchReplay.LastReplay.TeamsReplay[GetDefenseIndex()].GameName = _gameDefense.Name;
                ReplayLogger.MatchReplay.LastReplay.TeamsReplay[GetAttackIndex()].FormationName = _playbook.GetFormation(_gameAttack.FormationID).Name;
                ReplayLogger.MatchReplay.LastReplay.TeamsReplay[GetDefenseIndex()].FormationName = _playbook.GetFormation(_gameDefense.FormationID).Name;
            }
        }

        /// <summary>
        /// Main match loop. Each pass settles quarter changes, possession, down and formation,
        /// plays one play (automatically or through the interactive client), and then applies the
        /// play's outcome to the next play's setup. It ends once the match is over and no
        /// conversion is pending, then closes the pipe.
        /// </summary>
        private void PlayFullMatch(bool autoMatch, ulong id)
        {
            _automatch = autoMatch;
            int possessionTeamID = Rand.RandClamped(0, 2) == 0 ? _teamLocalID : _teamVisitorID; // la premiere equipe ne possede pas obligatoirement le ballon au depart du match
            bool switchPossession = true;
            CurrentQuarter = 0;
            CurrentDown = 0;
            TouchdownHappen = false;
            int idGameUser;

            // Automatic matches use one pipe and interactive matches another, and interactive
            // matches first clear stored stats. Connect waits until the server end is available,
            // and the match id is sent first.
            NamedPipeClientStream pipeStreamClient;
            if (autoMatch)
                pipeStreamClient = new NamedPipeClientStream(".", "ClientMatchPipe");
            else
            {
                pipeStreamClient = new NamedPipeClientStream(".", "MatchInteracifPipe");
                SqlHandler sqlHandler = new SqlHandler(ServerConfiguration.ConnectionParameters);
                sqlHandler.OpenConnection();

                ReplayLogger.CleanStat(sqlHandler);

                sqlHandler.TerminateConnection();
            }
            StreamString stream = new StreamString(pipeStreamClient);
            pipeStreamClient.Connect();
            stream.WriteString(string.Concat(id));
            // Only interactive matches read a user team id. In automatic mode it stays 0, so a
            // team is marked as the user's only if its ID is 0.
            uint idTeamUser = 0;
            if (!autoMatch)
            {
                idTeamUser = uint.Parse(stream.ReadString());
                
            }
            if (idTeamUser == Teams[0].ID)
                Teams[0].isUserTeam = true;
            if (idTeamUser == Teams[1].ID)
                Teams[1].isUserTeam = true;

            // A pending conversion keeps the loop going even after time has run out.
            while (TouchdownHappen || !IsMatchOver())
            {
                bool switchEvent = false;

                if (IsSwitchEvent())
                {
                    switchPossession = true;
                }

                bool switchQuarter = false;

                // A quarter change is held back during a conversion. The clock is snapped to the
                // end of the quarter that just finished, for example 30:00 after quarter 2 with
                // 15-minute quarters.
                if (!TouchdownHappen && IsQuarterOver(CurrentQuarter))
                {
                    LocalTeamQuarterGame.Clear();
                    VisitorTeamQuarterGame.Clear();
                    GameTime.ElapsedGameTime = new TimeSpan(0, CurrentQuarter * Constant.QuarterDuration, 0);
                    
                    // Entering quarter 3 triggers half-time processing and makes the interactive
                    // client receive "HalfTime" instead of the down information.
                    if (++CurrentQuarter == 3)
                    {
                        Teams[_localIdx].ProcessHalfTime();
                        Teams[_visitorIdx].ProcessHalfTime();
                        // midtime      
                        switchQuarter = true;
                    }
                    SwitchFieldPart();
                    // Odd quarters open with a kickoff from midfield, and overtime draws the
                    // kicking team again. IsSwitchQuarter decides whether attack and defense flip
                    // before the kick.
                    if (CurrentQuarter % 2 == 1)
                    {
                        if (CurrentQuarter == 5)
                        {
                            possessionTeamID = Rand.RandClamped(0, 2) == 0 ? _teamLocalID : _teamVisitorID;
                        }

                        if (IsSwitchQuarter(possessionTeamID, CurrentQuarter))
                        {
                            SetSwitchEvent(true);
                        }
                        else
                        {
                            SetSwitchEvent(false);
                        }
                        CurrentGameFormationType = GameFormationType.KickOff;
                        GamePosition = new Point3D(0, 0, 0);
                    }
                }

                if (IsSwitchEvent())
                {
                    SwitchAttackDefense();
                    switchEvent = true;
                }

                Statistics.DownProgressionInYard = 0;

                // A new series resets the accumulated yards and the down and counts a drive. It
                // does not by itself change which side attacks.
                if (switchPossession)
                {
                    Statistics.CummulateProgressionInYard = 0;
                    CurrentDown = 0;
                    CurrentDrive++;
                    switchPossession = false;
                }

                // && binds tighter than ||, so the down advances when there is no repeat, no
                // pending conversion and no kickoff, or whenever the down is still 0. For example,
                // a kickoff right after a possession change still goes from 0 to 1.
                if (!RepeatDown && !TouchdownHappen && CurrentGameFormationType != GameFormationType.KickOff || CurrentDown == 0)
                {
                    CurrentDown++;
                }

                // On the last down the attack kicks: a field goal if the ball is far enough into
                // the opponent's half, otherwise a punt.
                if (CurrentDown == Constant.MaxDowns && CurrentGameFormationType != GameFormationType.KickOff)
                {
                    if (IsFieldGoalPossible())
                    {
                        CurrentGameFormationType = GameFormationType.FieldGoal;
                    }
                    else
                    {
                        CurrentGameFormationType = GameFormationType.Punt;
                    }
                }

                // In quarter 2 or from quarter 4 on, a trailing attack tries a field goal when 30
                // seconds or less remain in the quarter and the kick is possible. For example,
                // with 900 s quarters in quarter 2 at 1880 s elapsed, 900 - (1880 - 900) = -80,
                // which qualifies.
                if (CurrentGameFormationType != GameFormationType.FieldGoal && (CurrentQuarter == 2 || CurrentQuarter > 3))
                {

                    if(Scores[GetAttackIndex()] < Scores[GetDefenseIndex()])
                    { 
                        float quarterDuration = GameTime.TotalGameTimeInSecond / Constant.MaxQuarter;
                        if (quarterDuration - (GameTime.ElapsedGameTimeInSecond - (quarterDuration * (CurrentQuarter - 1))) <= 30f)
                        {
                            if (IsFieldGoalPossible())
                            {
                                CurrentGameFormationType = GameFormationType.FieldGoal;
                            }
                        }
                    }
                }
                if (TouchdownHappen)
                {
                    CurrentGameFormationType = GameFormationType.FieldGoal;
                }

                // Cleared before the play so that only this play's fouls set them.
                RepeatDown = false;
                FoulBackFirstDown = false;

                // The replay entry for this play is created before it is played. The interactive
                // path appends the finished play to it.
                var matchReplay = ReplayLogger.AddGameReplay(GameTime.ElapsedGameTimeInSecond, CurrentQuarter, CurrentDown, (float)Statistics.ToCoverInYard);
                if (autoMatch)
                {
                    Play1Game(CurrentDown, CurrentGameFormationType, 0);
                }
                else
                {
                    if (switchQuarter)
                    {
                        stream.WriteString("HalfTime");
                    }
                    else
                    {
                        // The yard line is the metre position times 1.0936 (yards per metre) plus
                        // 50, so midfield reads 50. For example, Y = -9.144 m gives -10 + 50 = 40.
                        // The down message also sends the rounded yards still to cover.
                        if (switchEvent)
                            stream.WriteString("Switch/" + (int)(GamePosition.Y * 1.0936 + 50));
                        else
                            stream.WriteString(CurrentDown + "/" + (byte)Math.Round(Math.Abs(Statistics.ToCoverInYard)) + "/" + (int)(GamePosition.Y * 1.0936 + 50));
                    }
                    // Replies: "ChangeChannel" switches to automatic mode on the other pipe and
                    // clears the user teams. "EndScheduler" aborts the thread. "TimeOut" and
                    // "DelayOfGame" set requests. "Next" keeps automatic selection. Anything else
                    // is parsed as a play id, and int.Parse throws if it is not a number.
                    string stop = stream.ReadString();
                    idGameUser = 0;

                    if (stop.Equals("ChangeChannel"))
                    {
                        pipeStreamClient.Close();
                        autoMatch = true;
                        Teams[0].isUserTeam = false;
                        Teams[1].isUserTeam = false;
                        pipeStreamClient = new NamedPipeClientStream(".", "ClientMatchPipe", PipeDirection.InOut, PipeOptions.None);
                        stream = new StreamString(pipeStreamClient);
                        pipeStreamClient.Connect();
                        stream.WriteString(string.Concat(id));
                    }

                    else if (stop.Equals("EndScheduler"))
                    {
                        pipeStreamClient.Close();
                        Thread.CurrentThread.Abort();
                    }
                    else if (stop.Equals("TimeOut"))
                    {
                        if(Teams[0].isUserTeam)
                            Teams[0].askTimeout = true;
                        if(Teams[1].isUserTeam)
                            Teams[1].askTimeout = true;
                    }

                    else if (stop.Equals("DelayOfGame"))
                    {
                        _delayOfGame = true;
                    }
                    
                    else if (stop.Equals("Next"))
                        idGameUser = 0;
                    else
                        idGameUser = int.Parse(stop);


                    Play1Game(CurrentDown, CurrentGameFormationType, idGameUser);

                    // In interactive mode a deep clone of the last play is appended to this play's
                    // replay, compressed and sent as bytes. The match summary update is skipped
                    // only when both teams have askTimeout set. After a channel change the stats
                    // are cleared instead.
                    if (!autoMatch)
                    {
                        SLReplay.GameReplay gameReplay = new SLReplay.GameReplay();
                        gameReplay = ReplayLogger.MatchReplay.LastReplay.DeepClone();
                        matchReplay.GamesReplay.Add(gameReplay);
                        ReplayCompressor replayCompressor = new ReplayCompressor();

                        replayCompressor.CompressMatchReplay(matchReplay);
                        byte[] buff = matchReplay.ToByteArray();
                        stream.WriteBytes(buff);
                        SqlHandler sqlHandler = new SqlHandler(ServerConfiguration.ConnectionParameters);
                        sqlHandler.OpenConnection();
                        if(!Teams[0].askTimeout || !Teams[1].askTimeout)
                            ReplayLogger.UpdateMatchSummary(sqlHandler);
                        sqlHandler.TerminateConnection();
                    }
                    else
                    {
                        SqlHandler sqlHandler = new SqlHandler(ServerConfiguration.ConnectionParameters);
                        sqlHandler.OpenConnection();
                        ReplayLogger.CleanStat(sqlHandler);
                        sqlHandler.TerminateConnection();
                    }
                }

                CurrentGameFormationType = GameFormationType.Normal;
                // The play's progression joins the series total before the first-down check below.
                Statistics.CummulateProgressionInYard += (float)Statistics.DownProgressionInYard;

                // A time-out repeats the down. A scoring kick, a two-point play or a completed
                // conversion leads to a kickoff from midfield and clears the conversion flag.
                // After a safety the team that conceded punts from 30 yards into its own half.
                if (EndGameType == EndType.TimeOut)
                {
                    RepeatDown = true;                    
                }
                else if (EndGameType == EndType.TwoPoint || EndGameType == EndType.ExtraPoint || EndGameType == EndType.FieldGoal || TouchdownHappen)
                {
                    CurrentGameFormationType = GameFormationType.KickOff;
                    GamePosition = new Point3D(0, 0, 0);
                    TouchdownHappen = false;
                }
                else if (EndGameType == EndType.Safety)
                {
                    CurrentGameFormationType = GameFormationType.Punt;
                    if (Teams[GetAttackIndex()].EndZone == Field.EndZone.EndZoneTop)
                    {
                        GamePosition = new Point3D(0, Tools.YardToMeter(30), 0);
                    }
                    else
                    {
                        GamePosition = new Point3D(0, Tools.YardToMeter(-30), 0);
                    }
                }
                else
                {
                    // A touchdown makes the next play a conversion, and the clock and series
                    // checks below are skipped for it.
                    TouchdownHappen = EndGameType == EndType.Touchdown;

                    if (!TouchdownHappen)
                    {
                        if (EndGameType == EndType.Tackle)
                        {
                            bool addTime = true;
                            // Late in quarter 2 or from quarter 4 on, with 120 seconds or less
                            // left, a team may take an automatic time-out instead of letting the
                            // clock run. The trailing team is chosen, or a random one when the
                            // score is tied. In interactive mode the user's team is never chosen,
                            // because it asks through the pipe instead.
                            if (CurrentQuarter == 2 || CurrentQuarter > 3)
                            {
                                float quarterDuration = GameTime.TotalGameTimeInSecond / Constant.MaxQuarter;
                                if (quarterDuration - (GameTime.ElapsedGameTimeInSecond - (quarterDuration * (CurrentQuarter - 1))) <= 120f)
                                {
                                    // la different de score entre les equipes determine quelle equipe peut timeout, s'il n'y a pas de difference alors on choisit un random entre les deux equipes
                                    var teamID = Scores[GetAttackIndex()] == Scores[GetDefenseIndex()] ? Rand.RandClamped(0, 2) : (Scores[GetAttackIndex()] < Scores[GetDefenseIndex()] ? GetAttackIndex() : GetDefenseIndex());
                                    if (Teams[teamID].NbTimeOut > 0)
                                    {
                                        if (autoMatch || (!autoMatch && Teams[teamID].ID != idTeamUser))
                                        {
                                            ReplayLogger.AddTimeOut(Teams[teamID].TeamName);
                                            Teams[teamID].NbTimeOut--;
                                            addTime = false;
                                        }
                                    }
                                }
                            }

                            if (addTime)
                            {
                                // Without a time-out, a tackle advances the clock by
                                // Rand.RandClamped(23, 28).
                                int addedTime = Rand.RandClamped(23, 28);
                                GameTime.AddTime(addedTime);
                            }
                        }

                        // Gaining more than MinYardProgress in the series, or a foul granting a
                        // first down, starts a new series for the same team. Failing on the last
                        // down flags a switch, so the other team attacks next.
                        if (Statistics.CummulateProgressionInYard > Constant.MinYardProgress || FoulBackFirstDown)
                        {
                            switchPossession = true;
                        }
                        else
                        {
                            if (CurrentDown == Constant.MaxDowns)
                            {
                                SetSwitchEvent(true);
                            }
                        }
                    }
                }
                // In automatic mode the score goes to the scheduler after each play, and an
                // "EndScheduler" reply aborts the thread.
                if (autoMatch)
                {
                    stream.WriteString(ScoreLocal + "/" + ScoreVisitor);
                    if (stream.ReadString().Equals("EndScheduler"))
                        Thread.CurrentThread.Abort();
                }
                
            }
            // Interactive clients get "TheEnd" and must reply before the final "EndMatch" is sent.
            if (!autoMatch)
            {
                stream.WriteString("TheEnd");
                stream.ReadString();
            }
            stream.WriteString("EndMatch");
            pipeStreamClient.Close();
            Thread.Sleep(200);
        }

        /// <summary>
        /// Toggles pause and returns the new state; PlayStep checks this flag on every call.
        /// </summary>
        public bool Pause()
        {
            _inPause = !_inPause;
            return _inPause;
        }

        /// <summary>
        /// Init, full match and release run in sequence on the calling thread, so this call blocks
        /// until the match ends.
        /// </summary>
        public void Start(int seedChainGame, bool autoMatch, ulong id)
        {
            InitManagedMatch(seedChainGame);
            PlayFullMatch(autoMatch, id);
            Release(autoMatch);
        }
    }
}
