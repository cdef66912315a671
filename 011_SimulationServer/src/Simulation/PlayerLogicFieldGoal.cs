/*
 * Drives the field goal unit's players through a state machine layered on the attack logic: the
 * playbook actions KICK, HOLD and NEXT_TO_HOLDER become events that enter a kick, hold or
 * stand-beside state, and each of these states leaves through Pending. The holder picks a spot
 * shifted toward the kicker, orders its body to hold there and sends CanKick to the kicker, which
 * moves the kicker from waiting to moving toward the ball. Once at the ball, the kicker rolls
 * distance and precision against the formula, builds the ball's speed vector and tells its body
 * and both teams the kick's flight time.
 */
using System;
using System.Windows.Media.Media3D;
using SimulationServer.Enums;
using SimulationServer.FootUSDebug;
using SimulationServer.Simulation.Events;
using SimulationServer.Simulation.Formula;
using SimulationServer.Utils;
using Server.Sql;
using Sanford.StateMachineToolkit;

namespace SimulationServer.Simulation
{
    public class PlayerLogicFieldGoal : PlayerLogicAttack
    {
        /*********************/
        /* Private Variables */
        /*********************/

        private State _kick;
        private State _hold;
        private State _nextToH;

        /// <summary>
        /// Tracks the kicker's progress inside the kick state; WaitingHolder does nothing until the
        /// holder's CanKick arrives.
        /// </summary>
        public enum KickStep
        {
            WaitingHolder,
            MovingToBall,
            Kicking
        }

        /***************/
        /* Constructor */
        /***************/

        public PlayerLogicFieldGoal(Match match)
            : base(match)
        {
            // Ids 55 to 57 are given with each state's enter and update handlers, and the third
            // argument is left null.
            _kick = new State(55,  EnterKick, null, UpdateKick);
            _hold = new State(56,  EnterHold, null, UpdateHold);
            _nextToH = new State(57, EnterNextToH, null, UpdateNextToH);
            
            // Hold is only taken from executing actions or receiving the snap, while Kick and
            // NextToH are also accepted from pending; each of the three new states returns through
            // Pending.
            DefineTransitions(Player.EventID.Hold, null, _hold, new State[] { _executeActions, _receiveSnap });
            DefineTransitions(Player.EventID.Kick, null, _kick, new State[] { _executeActions, _pending });
            DefineTransitions(Player.EventID.NextToH, null, _nextToH, new State[] { _executeActions, _pending });
            DefineTransitions(Player.EventID.Pending, null, _pending, new State[] { _hold, _kick, _nextToH });
            // CanKick is handled without leaving the state, so it can arrive before the kicker has
            // entered _kick; OnKick then sets MovingToBall and EnterKick keeps it.
            DefineInternalTransitions(Player.EventID.CanKick, new ActionHandler(OnKick), new State[] { _kick, _executeActions });
        }

        /// <summary>
        /// The handlers below cast their data to PlayerLogicFieldGoalFSMData, and those casts work
        /// because this override creates that type.
        /// </summary>
        public override PlayerLogicFSMData GetData(Player player)
        {
            return new PlayerLogicFieldGoalFSMData(player);
        }

        /// <summary>
        /// Only the three field goal actions are mapped to events here; every other action falls
        /// through to the attack logic.
        /// </summary>
        protected override void ExecuteCurrentAction(PlayerLogicFSMData data)
        {
            switch (data.CurrentAction.Action)
            {
                case PlaybookAction.KICK:
                    data.Send(Player.EventID.Kick);
                    break;
                case PlaybookAction.HOLD:
                    data.Send(Player.EventID.Hold);
                    break;
                case PlaybookAction.NEXT_TO_HOLDER:
                    data.Send(Player.EventID.NextToH);
                    break;
                default:
                    base.ExecuteCurrentAction(data);
                    break;
            }
        }

        /// <summary>
        /// A kick beyond distanceMax fails without a draw; otherwise a draw from RandClamped(0,
        /// 100) succeeds when it is at most the formula's precision, e.g. precision 72.5 passes on
        /// 60 and fails on 80. Each outcome is logged as a match event.
        /// </summary>
        private bool FieldGoalSuccessed(PlayerLogicFSMData data, float distance, float distanceMax)
        {
            _match.AddEvent(data.Player.Job.ToString(), "FieldGoal Distance : " + distance.ToString("#.00") + 
                " Max Distance : " + distanceMax.ToString("#.00"));

            if (distance <= distanceMax)
            {
                float prec = _match.Formula.GetFieldGoalPrecisionChance(data.Player , distance, distanceMax).Value;
                int rand = _match.Rand.RandClamped(0, 100);
                _match.AddEvent(data.Player.Job.ToString(), "FieldGoal Precision : " + prec.ToString("#.00") + " Rand : " + rand);
                if (rand <= prec)
                {
                    _match.AddEvent(data.Player.Job.ToString(), "FieldGoal success");
                    return true;
                }
            }

            _match.AddEvent(data.Player.Job.ToString(), "FieldGoal failed");
            return false;
        }

        /// <summary>
        /// Adapter with ActionHandler's signature for the CanKick internal transition.
        /// </summary>
        private void OnKick(object[] args, StateMachineData data)
        {
            OnKick(data as PlayerLogicFieldGoalFSMData);
        }

        private void OnKick(PlayerLogicFieldGoalFSMData data)
        {
            data.CurrentKickStep = KickStep.MovingToBall;
        }

        private void EnterKick(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Kick");
            PlayerLogicFieldGoalFSMData dataLogic = data as PlayerLogicFieldGoalFSMData;

            // MovingToBall survives entry when CanKick already came in; any other leftover step
            // restarts at WaitingHolder.
            if (dataLogic.CurrentKickStep != KickStep.MovingToBall)
            {
                dataLogic.CurrentKickStep = KickStep.WaitingHolder;
            }
            // The kicker faces its team's direction, with field-of-vision parameters set for the
            // kick.
            dataLogic.RequestFieldOfVision.NewRequest(
                _match.Teams[dataLogic.Player.TeamIndex].Direction);
            dataLogic.FovParameters.Set(90, Tools.YardToMeter(2), 7);

        }

        private void UpdateKick(StateMachineData data)
        {
            PlayerLogicFieldGoalFSMData dataLogic = data as PlayerLogicFieldGoalFSMData;

            switch (dataLogic.CurrentKickStep)
            {
                case KickStep.MovingToBall:
                    // The kicker walks to the ball with a 0.5 yard tolerance until
                    // UpdateMovementToPoint returns false, and the kick itself happens on a later
                    // update.
                    if (UpdateMovementToPoint(dataLogic, _match.BallData.Position, Tools.YardToMeter(0.5f)) == false)
                    {
                        dataLogic.CurrentKickStep = KickStep.Kicking;
                    }
                    break;
                case KickStep.Kicking:

                    // Prise en compte de la direction du pied de l'équipe

                    Point3D to = new Point3D(0, 
                        dataLogic.GetTeam(_match).Direction.Y * (Field.FieldLength / 2), 0);
                    // The aim is the centre of the goal line at half the field length along the
                    // team's Y direction; with Direction.Y of -1 it lies at -FieldLength/2.
                    Vector3D diff = to - dataLogic.Player.BodyData.Position;

                    // Distance max de TF
                    float distanceMax = Tools.YardToMeter(_match.Formula.GetFieldGoalDistanceMaxValue(dataLogic.Player).Value);
                    float distance = (float)diff.Length;

                    float angle = Physic.FieldGoalAngle;
                    // Speed comes from the maximum distance, not the actual one, so a shorter
                    // successful kick keeps that speed and gets a recomputed angle instead.
                    float speed = Physic.GetFieldGoalMaxSpeed(distanceMax);

                    // A failed kick is aimed at the opponent's right upright and keeps the default
                    // FieldGoalAngle, but the stored distance and the flight time still use the
                    // goal-centre distance.
                    if (FieldGoalSuccessed(dataLogic, distance, distanceMax) == false)
                    {
                        // On rentre ni entre la barre et les poteaux
                        GoalPost opponentGoalPost = _match.GetOpponentGoalPost(dataLogic.Player);
                        Point3D to2 = opponentGoalPost.uprightRight;
                        diff = to2 - dataLogic.Player.BodyData.Position;
                    }
                    else
                    {
                        angle = Physic.GetFieldGoalAngle(speed, distance);
                    }

                     //On calcul le temps que met le pied pour arriver sur le terrain
                    float passTime = Physic.GetFieldGoalTime(distance, angle);

                    // PassTime and PassDistance are stored before the speed vector is built and
                    // are reused in the body and team messages.
                    dataLogic.PassTime = passTime;
                    dataLogic.PassDistance = distance;

                    dataLogic.PassSpeedVector = Physic.GetPassSpeedVector(diff, angle, speed);

                    // Pending returns the logic to _pending; the body then performs the kick and
                    // both teams learn the flight time.
                    dataLogic.Send(Player.EventID.Pending);
                    // le body
                    dataLogic.Player.BodyData.Send(Player.EventID.FieldGoal, new EvArgPlayerPass(dataLogic.PassSpeedVector, dataLogic.PassDistance));
                    _match.TeamsData[dataLogic.Player.TeamIndex].SendMessageToAll(Player.EventID.FieldGoalDone, new EvArgPlayerOpponentPass(passTime));
                    _match.TeamsData[dataLogic.Player.OpponentIndex].SendMessageToAll(Player.EventID.FieldGoalDone, new EvArgPlayerOpponentPass(passTime));

                    break;
                default:
                    break;
            }
        }

        private void EnterHold(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Hold");
        }

        private void UpdateHold(StateMachineData data)
        {
            PlayerLogicFSMData dataLogic = data as PlayerLogicFSMData;
            // The kicker is found by player type K in the holder's own team, and the holder then
            // steps 0.8 along X toward it, e.g. a holder at X 1.0 with the kicker at X 2.0 moves
            // to 1.8.
            Player Kicker = _match.GetPlayerInTeamFromPlayerType(dataLogic.Player.TeamIndex, Player_Type.K);

            Point3D pos = dataLogic.Player.BodyData.Position;

            // si le kicker est à droite, je vais lui prendre un peu la place
            pos.X += (pos.X < Kicker.BodyData.Position.X) ? 0.8 : -0.8;

            // Looking along the offset vector turns the holder toward the kicker's side.
            dataLogic.RequestFieldOfVision.NewRequest(pos - dataLogic.Player.BodyData.Position);
            dataLogic.FovParameters.SetToDefault();

            EvArgPlayerHold ev = new EvArgPlayerHold(pos);
            // The holder's work is issued in a single update: it leaves for pending, orders its
            // body to the hold spot and signals the kicker with CanKick.
            dataLogic.Send(Player.EventID.Pending);
            dataLogic.Player.BodyData.Send(Player.EventID.Hold, ev);
            _match.TeamsData[dataLogic.Player.TeamIndex].SendMessageTo(Kicker.Job, Player.EventID.CanKick);
        }

        private void EnterNextToH(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Next To K");
            // None is passed as the player type to stand beside.
            InitNextToPlayer(data as PlayerLogicAttackFSMData, Player_Type.None);
        }

        /// <summary>
        /// Delegates each update to the attack logic's NextToPlayer, using the attack data set up
        /// by InitNextToPlayer.
        /// </summary>
        private void UpdateNextToH(StateMachineData data)
        {
            NextToPlayer(data as PlayerLogicAttackFSMData);
        }
    }
}
