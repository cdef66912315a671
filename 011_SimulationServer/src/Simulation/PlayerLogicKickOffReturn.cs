/*
 * Kick-off return logic built on the punt return logic. It adds a wedge state, in which a player
 * moves to a point 10 yards from where the kicked ball is expected and then blocks while following
 * the carrier, and a pitch-to state. The constructor registers both states and their transitions
 * on top of the inherited ones. A WEDGE playbook action, or a reception event for a player who is
 * not the ball carrier, leads into the wedge. When the kick is made, each player stores the flight
 * time and aims at the ball's position six game steps before that time.
 */
using Sanford.StateMachineToolkit;
using SimulationServer.Simulation.Formula;
using SimulationServer.Utils;
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation
{
	public class PlayerLogicKickOffReturn : PlayerLogicPuntReturn
	{
		#region STATES
		private State _wedge;
		private State _pitchTo;

		#endregion

		#region STATES ENUMS
		public enum WedgeStep
		{
			MovingToPosition,
			RunBlock,
		}
		#endregion

		#region INIT
		public PlayerLogicKickOffReturn(Match match)
			: base(match)
		{
			//KickOffReturn States
			_wedge = new State((int)StateID.Wedge, EnterWedge, null, UpdateWedge);
			_pitchTo = new State((int)StateID.PitchTo, EnterPitchTo, null, UpdatePitchTo);
			//Wedge Events

			//Goto _wedge when received event _wedge on states _executeActions or _pending
			DefineTransitions(Player.EventID.Wedge, null, _wedge, _executeActions, _pending);

			//Goto _wedge when received event _wedge on state _return
			DefineTransitions(Player.EventID.Wedge, OnWedgeBallReceived, _wedge, _return);

			//Goto _pitchTo when received event _pitchTo on states _executeActions or _return
			DefineTransitions(Player.EventID.PitchTo, null, _pitchTo, _executeActions, _return);

			//Goto _block when received event _block on state _wedge
			DefineTransitions(Player.EventID.Block, null, _block, _wedge);

			//fumble
			DefineTransitions(Player.EventID.Fumble, null, _fumble, _wedge, _pitchTo);

			//Event utilisé par les coéquipiers pour determiner si le joueur bloque
			DefineInternalTransitions(Player.EventID.CanBlock, OnBlockTarget, _wedge);

			//Event utilisé par les coéquipiers pour determiner si le joueur assiste
			DefineInternalTransitions(Player.EventID.CanAssist, OnAssistTarget, _wedge);


			//Gestion du changement d'etat lors de la reception du ballon
			DefineInternalTransition(Player.EventID.BallReceived, _wedge, OnWedgeBallReceived);
		}
		#endregion

		public override PlayerLogicFSMData GetData(Player player)
		{
			// Supplies the kick-off data type. The handlers below cast to it, and any other data
			// type would make those casts null.
			return new PlayerLogicKickOffReturnFSMData(player);
		}

		protected override void ExecuteCurrentAction(PlayerLogicFSMData data)
		{
			var action = data.CurrentAction.Action;

			// Only WEDGE is handled here; every other action goes to the punt return logic.
			if (action == Enums.PlaybookAction.WEDGE)
			{
				data.Send(Player.EventID.Wedge);
			}
			else
			{
				base.ExecuteCurrentAction(data);
			}
		}

		#region EVENTS
		protected override void OnSnapDone(object[] args, StateMachineData data)
		{
			// The kick-off arrives through the snap event, and args[0] must be an
			// EvArgPlayerOpponentPass.
			OnKickOffDone(data as PlayerLogicKickOffReturnFSMData, (Events.EvArgPlayerOpponentPass)args[0]);
		}

		private void OnWedgeBallReceived(object[] args, StateMachineData data)
		{
			OnWedgeBallReceived(data as PlayerLogicKickOffReturnFSMData, (Events.EvArgBallTransmition)args[0]);
		}
		#endregion

		#region EVENTS METHODS

		private void OnKickOffDone(PlayerLogicKickOffReturnFSMData data, Events.EvArgPlayerOpponentPass arg)
		{
			data.ActionsStep = Enums.Playbook_Actions_Step.POST_SNAP;

			data.PassTime = arg.time;

			// For example, with PassTime 3 s and a game step of 0.1 s, the target is the ball's
			// position at 3 - 0.6 = 2.4 s. Z is then set to 0 to keep the target on the ground.
			Point3D newPosition = Physic.GetPassBallPosition(_match.BallData.VInit, _match.BallData.PInit, data.PassTime - (_match.GameTime.GameStepInSecond * 6));

			data.PositionTarget = new Point3D(newPosition.X, newPosition.Y, 0);
		}

		private void OnWedgeBallReceived(PlayerLogicKickOffReturnFSMData data, Events.EvArgBallTransmition arg)
		{
			data.CurrentWedgeStep = WedgeStep.RunBlock;
		}
		#endregion

		#region ETAT RECEIVE
		protected override void OnBallReceived(PlayerLogicPuntReturnFSMData data, Events.EvArgBallTransmition arg)
		{
			// The player now holding the ball keeps the punt-return handling; any other player is
			// sent into the wedge with the same argument.
			if (data.Player.BodyData.IsBallCarrier)
			{
				base.OnBallReceived(data, arg);
			}
			else
			{
				data.Send(Player.EventID.Wedge, arg);
			}
		}

		protected override void OnBackAndBlock(PlayerLogicPuntReturnFSMData data)
		{
			// Sets the back step to BackToReceiver and the back distance to 3 yards, converted to
			// meters.
			data.CurrentBackStep = BackStep.BackToReceiver;
			data.DistanceBack = Tools.YardToMeter(3f);
		}

		#endregion

		#region WEDGE
		private void EnterWedge(StateMachineData data)
		{
			FootUSDebug.DebugLog.EnterState(this, data as PlayerLogicFSMData, "Wedge");
			PlayerLogicKickOffReturnFSMData kickOffData = data as PlayerLogicKickOffReturnFSMData;

			// The ball's position at the full PassTime, rather than the six-steps-earlier point
			// chosen when the kick was made.
			Point3D passPos = Physic.GetPassBallPosition(_match.BallData.VInit, _match.BallData.PInit, kickOffData.PassTime);

			// The 10-yard offset is scaled by the team's Direction.Y, so its sign decides on which
			// side of that point the wedge forms; a Direction.Y of -1 puts the target 10 yards
			// toward negative Y.
			kickOffData.PositionTarget = new Point3D(passPos.X, passPos.Y + (Tools.YardToMeter(10f) * _match.Teams[kickOffData.Player.TeamIndex].Direction.Y), 0);
			kickOffData.OpponentsIgnored.Clear();
			// Blocking field-of-vision settings are set first, then a new request is centred on
			// the ball's current position.
			kickOffData.FovParameters.Set(Constant.AngleSPBlock, Constant.DistanceSPBlock, Constant.NbStepPassProtection);

			kickOffData.RequestFieldOfVision.NewRequest(_match.BallData.Position);
		}

		private void UpdateWedge(StateMachineData data)
		{
			var logicData = data as PlayerLogicKickOffReturnFSMData;

			switch (logicData.CurrentWedgeStep)
			{
				case WedgeStep.MovingToPosition:
					// A false result from UpdateMovementToPoint stops the body. The step stays
					// MovingToPosition until a reception event changes it.
					if (!UpdateMovementToPoint(logicData, logicData.PositionTarget))
					{
						logicData.Player.BodyData.Send(Player.EventID.Stop);
					}
					break;
				case WedgeStep.RunBlock:
					// With no carrier on this team, nothing happens in this update, not even
					// movement.
					Player carrier = _match.GetCarrier(logicData.Player.TeamIndex);

					if (carrier != null)
					{
						BlockStepFindAndCheckTarget(logicData);

						// A target that is not just an assist sends the player into the block
						// state. The movement call below still runs in this same update, following
						// the carrier's direction.
						if (!logicData.BlockAssist && logicData.BlockTarget != null)
						{
							logicData.CurrentBlockStep = BlockStep.BlockingTarget;
							logicData.MoveType = Player.MoveType.Default;
							logicData.Send(Player.EventID.Block);
						}

						//Mise a jour du mouvement
						UpdateMovementToDirection(logicData, carrier.BodyData.Direction);
					}
					break;
			}
		}
		#endregion

		#region PITCH TO STATE

		private void EnterPitchTo(StateMachineData data)
		{
			FootUSDebug.DebugLog.EnterState(this, data as PlayerLogicFSMData, "Pitch To");
		}

		private void UpdatePitchTo(StateMachineData data)
		{

		}
		#endregion
	}
}
