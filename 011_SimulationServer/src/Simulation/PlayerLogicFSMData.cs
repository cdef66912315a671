using Sanford.StateMachineToolkit;
using Server.Sql;
using SimulationServer.Enums;
using SimulationServer.Simulation.Formula;
using SimulationServer.Structs;
using SimulationServer.Utils;
using static SimulationServer.Simulation.Solver;
using System.Collections.Generic;
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation
{
	/// <summary>
	/// Decision state for one player's logic machine: queued actions and route actions,
	/// field-of-vision data, and block, tackle, pursuit and follow targets.
	/// </summary>
	public class PlayerLogicFSMData : AbstractPlayerFSMData
	{
		#region Proprietes
		public Player Player { get; private set; }

		//Gestion des actions a effectuer avant de revenir a l'etat pending
		public Queue<PlayerAction> Actions { get; private set; }
		public PlayerAction CurrentAction { get; set; }

		public Queue<RouteAction> RouteActions { get; private set; }
		public RouteAction CurrentRouteAction { get; set; }
		public bool GoNextRouteAction { get; set; }

		//Gestion des recherches de joueurs en champ de vision
		public Player.MoveType MoveType { get; set; }
		public Playbook_Actions_Step ActionsStep { get; set; }
		public FieldOfVisionParameters FovParameters { get; private set; }
		public RequestFieldOfVision RequestFieldOfVision { get; set; }
		public PlayersInFieldOfVision PlayersInFOV { get; set; }
		public List<DirectionEval> DirectionEvalList { get; private set; }

		public float Time { get; set; }
		public float TimePursuit { get; set; }
		public float TimeBlock { get; set; }
		public AbstractPlayerLogic.AnnoucementStep AnnoucementStep { get; set; }

		public AbstractPlayerLogic.StateStep CurrentStep { get; set; }

		public bool ForecastSuccessed { get; set; }
		public Point3D ForecastPosition { get; set; }
		public Dictionary<PlayerJob, List<ReceiverPositionInfo>> ForecastReceiversInfos { get; set; }
		public float PassTime { get; set; }

		public AbstractPlayerLogic.BlockPlaybookEndStep CurrentBlockPlaybookEndStep { get; set; }

		/// <summary>
		/// Paramètres du blocage
		/// </summary>
		public struct BlockParameters
		{
			/// <summary>
			/// Position du blocage à tenir
			/// </summary>
			public Point3D gap;

			/// <summary>
			/// Angle par rapport au porteur de balle
			/// </summary>
			public float angle;

			/// <summary>
			/// Distance à tenir
			/// </summary>
			public float distance;

			/// <summary>
			/// Nb Steps pour tenir le blocage
			/// </summary>
			public int nbSteps;

			/// <summary>
			/// Constructeur avec position du blocage
			/// </summary>
			/// <param name="gap">position du block gap</param>
			public BlockParameters(Point3D gap)
			{
				this.gap = gap;
				this.angle = 0;
				this.distance = 0;
				this.nbSteps = 0;
			}

			/// <summary>
			/// Constructeur avec position du blocage
			/// </summary>
			/// <param name="gap"></param>
			/// <param name="angle"></param>
			/// <param name="distance"></param>
			/// <param name="nbSteps"></param>
			public BlockParameters(Point3D gap, float angle, float distance, int nbSteps)
			{
				this.gap = gap;
				this.angle = angle;
				this.distance = distance;
				this.nbSteps = nbSteps;
			}
		}

		//Block
		public BlockParameters BlockParams { get; set; }

		public Player BlockTarget
		{
			get;
			set;
		}

		/// <summary>
		/// Mémorise position du cible lors du Blocage
		/// </summary>
		public Point3D BlockTargetFirstPos
		{
			get;
			set;
		}

		/// <summary>
		/// Targets and block parameters are copied by reference or by value in Clone, so a clone
		/// points to the same Player objects.
		/// </summary>
		public bool IsRunBlock { get; set; }	//True pour un passBlock et RunBlock, false pour un ScrimageBlock
		public bool IsAttackBlock { get; set; }	//Block avec chance d'esquive avant réception
		public float BlockDistRatio { get; set; }

        /// <summary>
        /// Détermine si le joueur est en cut
        /// </summary>
        public bool InCut { get; set; }

		//Tackle
		public bool IsScrimageLineToCheck { get; set; }
		public int NbTackleFailed { get; set; }
		public Player TackleTarget { get; set; }
		public float TackleBoostValue { get; set; }

		//Mirror
		public Player MirrorTarget { get; set; }
		public float TimeReactivity { get; set; }

		//Pursuit
		public Parameter_Pursuit PursuitType { get; set; }
		public AbstractPlayerLogic.PursuitStep CurrentPursuitStep { get; set; }

		//Previous State
		public State PreviousState { get; set; }

		//Follow
		public PlayerJob FollowerJob { get; set; }
		public Point3D PositionTarget { get; set; }
		public Vector3D DirectionTarget { get; set; }

		public AbstractPlayerLogic.TackleStep TackleStep { get; set; }

		public bool BlockAssist { get; set; }

		public Foul FoulDone { get; set; }

        public float TimeReactivityOnFake { get; set; }
     
        #endregion

        #region Init
        public PlayerLogicFSMData(Player player)
		{
			Player = player;
			Actions = new Queue<PlayerAction>();
			RouteActions = new Queue<RouteAction>();
			DirectionEvalList = new List<DirectionEval>();
			PlayersInFOV = new PlayersInFieldOfVision();
			FovParameters = new FieldOfVisionParameters();
			RequestFieldOfVision = new RequestFieldOfVision();
			ForecastReceiversInfos = new Dictionary<PlayerJob, List<ReceiverPositionInfo>>();
			FollowerJob = new PlayerJob(Player_Type.None, 0);
			PursuitType = Parameter_Pursuit.Conservative;
			IsScrimageLineToCheck = false;
			TackleBoostValue = 0;
			PreviousState = null;
		}
		#endregion

		#region Methodes
		/// <summary>
		/// Gets the Team of the Player.
		/// </summary>
		/// <param name="match">The match.</param>
		/// <returns></returns>
		public Team GetTeam(Match match)
		{
			return match.Teams[Player.TeamIndex];
		}

		/// <summary>
		/// Gets the Team the Opponent of the Player.
		/// </summary>
		/// <param name="match">The match.</param>
		/// <returns></returns>
		public Team GetOpponentTeam(Match match)
		{
			return match.Teams[Player.OpponentIndex];
		}

		/// <summary>
		/// Gets the Team Data of the Player.
		/// </summary>
		/// <param name="match">The match.</param>
		/// <returns></returns>
		public TeamData GetTeamData(Match match)
		{
			return match.TeamsData[Player.TeamIndex];
		}

		/// <summary>
		/// Gets the Team Data the Opponent of the Player.
		/// </summary>
		/// <param name="match">The match.</param>
		/// <returns></returns>
		public TeamData GetOpponentTeamData(Match match)
		{
			return match.TeamsData[Player.OpponentIndex];
		}

		public void Init(AbstractPlayerLogic logicStateMachine)
		{
			logicStateMachine.InitData(this);
		}

		/// <summary>
		/// Accepts the specified visitor.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public void Accept(IVisitor visitor)
		{
			visitor.Visit(this);
		}

		/// <summary>
		/// The field-of-vision objects are replaced here with new empty ones, so Clone and every
		/// field-of-vision use can follow a reset.
		/// </summary>
		public override void Reset()
		{
			Actions.Clear();
			RouteActions.Clear();
			DirectionEvalList.Clear();
			PlayersInFOV = new PlayersInFieldOfVision();
			FovParameters = new FieldOfVisionParameters();
			RequestFieldOfVision = new RequestFieldOfVision();
			// Each list is emptied before the dictionary is cleared, so any list still held
			// outside this object is emptied as well.
			foreach(PlayerJob k in ForecastReceiversInfos.Keys)
			{
				ForecastReceiversInfos[k].Clear();
			}
			ForecastReceiversInfos.Clear();

			base.Reset();
		}
		#endregion

		#region CLONE
		/// <summary>
		/// Méthode Clone
		/// </summary>
		public virtual PlayerLogicFSMData Clone()
		{
			var cloneData = new PlayerLogicFSMData(Player);
			cloneData = Clone(cloneData);

			return cloneData;
		}

		public virtual PlayerLogicFSMData Clone(PlayerLogicFSMData cloneData)
		{
			//actions
			cloneData.Actions.Clear();
			foreach (PlayerAction a in Actions)
			{
				// Each action is rebuilt from its raw arguments so that the clone's queue shares
				// no PlayerAction objects with this one.
				cloneData.Actions.Enqueue(new PlayerAction(a.Action, a.Argument1.RawArgument, a.Argument2.RawArgument, a.Argument1.ArgumentType, a.Argument2.ArgumentType, a.Step));
			}

			//properties
			cloneData.RouteActions.Clear();

			foreach (var ra in RouteActions)
			{
				cloneData.RouteActions.Enqueue(new RouteAction(ra));
			}

			cloneData.CurrentAction = (CurrentAction != null) ? new PlayerAction(CurrentAction.Action, CurrentAction.Argument1.RawArgument, CurrentAction.Argument2.RawArgument, CurrentAction.Argument1.ArgumentType, CurrentAction.Argument2.ArgumentType, CurrentAction.Step) : null;
			cloneData.CurrentRouteAction = (CurrentRouteAction != null) ? new RouteAction(CurrentRouteAction) : null;
			cloneData.GoNextRouteAction = GoNextRouteAction;

			cloneData.MoveType = MoveType;
			cloneData.Time = Time;
			cloneData.TimePursuit = TimePursuit;

			cloneData.AnnoucementStep = AnnoucementStep;

			// Clone is called on the field-of-vision objects, so they must not be null; Reset
			// replaces them with new ones.
			cloneData.RequestFieldOfVision = RequestFieldOfVision.Clone();
			cloneData.FovParameters = FovParameters.Clone();

			// The entries are copied into the clone's own lists; PlayerAndDist values are added as
			// they are.
			cloneData.PlayersInFOV.Opponents.Clear();
			foreach (PlayerAndDist p in PlayersInFOV.Opponents)
			{
				cloneData.PlayersInFOV.Opponents.Add(p);
			}

			cloneData.PlayersInFOV.TeamMates.Clear();
			foreach (PlayerAndDist p in PlayersInFOV.TeamMates)
			{
				cloneData.PlayersInFOV.TeamMates.Add(p);
			}

			cloneData.DirectionEvalList.Clear();
			foreach (DirectionEval d in DirectionEvalList)
			{
				cloneData.DirectionEvalList.Add(new DirectionEval(d.direction, d.evaluation));
			}


			cloneData.CurrentStep = CurrentStep;

			cloneData.ForecastSuccessed = ForecastSuccessed;
			cloneData.ForecastPosition = ForecastPosition;

			cloneData.PassTime = PassTime;

			//Block
			cloneData.BlockParams = BlockParams;
			cloneData.BlockTarget = BlockTarget;
			cloneData.IsRunBlock = IsRunBlock;
			cloneData.IsAttackBlock = IsAttackBlock;
			cloneData.BlockDistRatio = BlockDistRatio;

			//Tackle
			cloneData.NbTackleFailed = NbTackleFailed;
			cloneData.TackleTarget = TackleTarget;
			cloneData.TackleBoostValue = TackleBoostValue;

			//Mirror 
			cloneData.MirrorTarget = MirrorTarget;

			//Follow
			cloneData.FollowerJob = FollowerJob;

			//Pursuit
			cloneData.PursuitType = PursuitType;

			//Previous State
			cloneData.PreviousState = PreviousState;

			cloneData.TimeReactivity = TimeReactivity;

			cloneData.CurrentPursuitStep = CurrentPursuitStep;

            cloneData.InCut = InCut;

            cloneData.TackleStep = TackleStep;

			cloneData.PositionTarget = PositionTarget;
			cloneData.DirectionTarget = DirectionTarget;

			cloneData.IsScrimageLineToCheck = IsScrimageLineToCheck;

			cloneData.FoulDone = FoulDone;

			cloneData.TimeReactivityOnFake = TimeReactivityOnFake;

			// The base class copies the toolkit's machine state after the fields are set.
			base.Clone(cloneData);
			return cloneData;
		}
		#endregion
	}
}
