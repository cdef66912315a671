/*
 * Drives a punt-team player's decisions as a state machine layered on PlayerLogicAttack. Playbook
 * actions become events that enter the punt, next-to-punter, rush, cover, cover-safe or
 * block-then-follow-up states, whose update handlers move the player each logic tick. The punter
 * counts down, computes the kick and broadcasts PuntDone with the flight time to both teams; that
 * event sends rushers toward the landing point and starts a reactivity countdown for blockers, who
 * then send the follow-up event named by their playbook action. Per-player progress lives in
 * PlayerLogicPuntFSMData, so the State objects are shared by all players.
 */
using System;
using System.Xml.Serialization;
using Sanford.StateMachineToolkit;
using Server.Sql;
using SimulationServer.Enums;
using SimulationServer.Simulation;
using SimulationServer.Simulation.Events;
using SimulationServer.Simulation.Formula;
using SimulationServer.Utils;

using SimulationServer.FootUSDebug;
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation
{
    public class PlayerLogicPunt : PlayerLogicAttack
    {
        #region Enum
        /// <summary>
        /// Sub-steps of the block state: Block protects until PuntDone arrives, BlockEnd keeps
        /// protecting while the reactivity delay runs down, and GoToNextAction sends the follow-up
        /// event chosen by the playbook action.
        /// </summary>
        public enum BlockAndEtcStep
        {
            Block,
            BlockEnd,
            GoToNextAction,
        }

        /// <summary>
        /// A cover player outside the corridor first heads to a point on its center, then runs
        /// downfield along the team direction.
        /// </summary>
        public enum CoverStep
        {
            MovingToCorridor,
            FollowingCorridor,
        }

        /// <summary>
        /// WaitingSnap does nothing in the update; the other steps are chosen by the RushReceiver
        /// transition handlers and by finding an opponent carrier.
        /// </summary>
        public enum RushStep
        {
            WaitingSnap,
            MovingStraight,
            MovingToBallDest,
            MovingToTarget,
        }
        #endregion

        #region State
        //State
        State _punt;
        /// <summary>
        /// Each state is built with entry and update handlers and no exit handler.
        /// </summary>
        State _nextToP;
        State _rushReceiver;
        State _cover;
        State _coverSafe;
        State _blockAndEtc;
        #endregion

        public PlayerLogicPunt(Match match)
            : base(match)
        {
            #region States
            _punt = new State((int)StateID.Punt, new EntryHandler(EnterPunt), null, new UpdateHandler(UpdatePunt));
            _nextToP = new State((int)StateID.NextToP, new EntryHandler(EnterNextToP), null, new UpdateHandler(UpdateNextToP));
            _rushReceiver = new State((int)StateID.RushReceiver, new EntryHandler(EnterRushReceiver), null, new UpdateHandler(UpdateRushReceiver));
            _cover = new State((int)StateID.Cover, new EntryHandler(EnterCover), null, new UpdateHandler(UpdateCover));
            _coverSafe = new State((int)StateID.CoverSafe, new EntryHandler(EnterCoverSafe), null, new UpdateHandler(UpdateCoverSafe));
            _blockAndEtc = new State((int)StateID.BlockAndEtc, new EntryHandler(EnterBlockAndEtc), null, new UpdateHandler(UpdateBlockAndEtc));
            #endregion

            #region Transitions
            // The same event can lead to one target from several listed states; Tackle, for
            // example, reaches _tackle from rush, cover, cover-safe, end-zone and pursuit.
            DefineTransitions(Player.EventID.Punt, null, _punt, _executeActions, _receiveSnap);
            DefineTransitions(Player.EventID.NextToP, null, _nextToP, _executeActions);
            DefineTransitions(Player.EventID.BlockAndEtc, OnBlockAndEtc, _blockAndEtc, _executeActions);
            // RushReceiver is defined twice: from action execution or cover it runs
            // OnRushReceiver, while from the block states it runs OnRushReceiverPuntDone, which
            // reads an EvArgPlayerOpponentPass from args[0].
            DefineTransitions(Player.EventID.RushReceiver, OnRushReceiver, _rushReceiver, _executeActions, _cover);
            DefineTransitions(Player.EventID.RushReceiver, OnRushReceiverPuntDone, _rushReceiver, _blockAndEtc, _block);
            DefineTransitions(Player.EventID.KeepCorridor, OnKeepCorridor, _cover, _blockAndEtc, _block);
            DefineTransitions(Player.EventID.Cover, OnCover, _cover, _blockAndEtc, _block);
            // _punt is a source because the punter sends CoverSafe right after kicking.
            DefineTransitions(Player.EventID.CoverSafe, null, _coverSafe, _blockAndEtc, _block, _punt);
            DefineTransitions(Player.EventID.Tackle, null, _tackle, _rushReceiver, _coverSafe, _cover, _goToEndZone, _pursuit);
            DefineTransitions(Player.EventID.Fumble, null, _fumble, _rushReceiver, _coverSafe, _cover);
            DefineTransitions(Player.EventID.Block, null, _block, _blockAndEtc);
            // PuntDone arriving in _block moves the player into _blockAndEtc already at the
            // BlockEnd step.
            DefineTransitions(Player.EventID.PuntDone, OnBlockAndEtcPuntDone, _blockAndEtc, _block);
            // Internal transitions run the handler without leaving the state: a rusher is
            // retargeted to the landing point and a blocker starts its reactivity countdown.
            DefineInternalTransition(Player.EventID.PuntDone, _rushReceiver, OnRushReceiverPuntDone);
            DefineInternalTransition(Player.EventID.PuntDone, _blockAndEtc, OnBlockAndEtcPuntDone);
            // Block targeting events inside _blockAndEtc use the inherited handlers, so
            // UpdatePassProtection keeps working in this state.
            DefineInternalTransition(Player.EventID.PassProtectIgnore, _blockAndEtc, OnIgnoreTarget);
            DefineInternalTransition(Player.EventID.CanBlock, _blockAndEtc, OnBlockTarget);
            DefineInternalTransition(Player.EventID.CanAssist, _blockAndEtc, OnBlockTarget);
            #endregion
        }

        public override PlayerLogicFSMData GetData(Player player)
        {
            // Every handler below casts to PlayerLogicPuntFSMData, which works because this
            // factory creates that type for each player.
            return new PlayerLogicPuntFSMData(player);
        }

        protected override void ExecuteCurrentAction(PlayerLogicFSMData data)
        {
            // All four BLOCK_AND_* actions share one event; which follow-up happens is read again
            // from CurrentAction at the GoToNextAction step.
            switch (data.CurrentAction.Action)
            {
                case PlaybookAction.PUNT:
                    data.Send(Player.EventID.Punt);
                    break;
                case PlaybookAction.NEXT_TO_P:
                    data.Send(Player.EventID.NextToP);
                    break;
                case PlaybookAction.RUSH:
                    data.Send(Player.EventID.RushReceiver);
                    break;
                case PlaybookAction.BLOCK_AND_RUSH:
                case PlaybookAction.BLOCK_AND_KEEP_CORRIDOR:
                case PlaybookAction.BLOCK_AND_COVER:
                case PlaybookAction.BLOCK_AND_COVER_SAFE:
                    data.Send(Player.EventID.BlockAndEtc);
                    break;
                default:
                    base.ExecuteCurrentAction(data);
                    break;
            }
        }

        #region Transitions
        #region Cover
        private void OnCover(object[] args, StateMachineData data)
        {
            OnCover((PlayerLogicPuntFSMData)data);
        }
        #endregion

        #region KeepCorridor
        private void OnKeepCorridor(object[] args, StateMachineData data)
        {
            OnKeepCorridor((PlayerLogicPuntFSMData)data);
        }
        #endregion

        #region BlockAndEtc
        private void OnBlockAndEtc(object[] args, StateMachineData data)
        {
            OnBlockAndEtc((PlayerLogicPuntFSMData)data);
        }

        private void OnBlockAndEtcPuntDone(object[] args, StateMachineData data)
        {
            // args[0] must be an EvArgPlayerOpponentPass; the PuntDone broadcasts and the
            // BLOCK_AND_RUSH follow-up both supply one.
            OnBlockAndEtcPuntDone((PlayerLogicPuntFSMData)data, (EvArgPlayerOpponentPass)args[0]);
        }
        #endregion

        #region RushReceiver
        private void OnRushReceiver(object[] args, StateMachineData data)
        {
            OnRushReceiver((PlayerLogicPuntFSMData)data);
        }

        private void OnRushReceiverPuntDone(object[] args, StateMachineData data)
        {
            OnRushReceiverPuntDone((PlayerLogicPuntFSMData)data, (EvArgPlayerOpponentPass)args[0]);
        }
        #endregion

        #endregion

        #region States
        #region Punt
        private void OnPuntDone(PlayerLogicFSMData data)
        {
        }

        private void EnterPunt(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Punt");
            PlayerLogicPuntFSMData logicData = data as PlayerLogicPuntFSMData;
            // Delay in seconds before the kick, counted down in UpdatePunt by the logic step
            // length.
            logicData.Time = 1.5f;
        }

        private void UpdatePunt(StateMachineData data)
        {
            PlayerLogicPuntFSMData logicData = (PlayerLogicPuntFSMData)data;
            logicData.Time -= (float)_match.GameTime.LogicGameStepInSecond;

            // The kick is computed once, because the CoverSafe event sent at the end moves the
            // punter out of this state.
            if (logicData.Time <= 0.0)
            {
                float puntLength = Tools.YardToMeter(_match.Formula.GetPuntDistanceValue(logicData.Player).Value);
                float puntPrecision = Tools.YardToMeter(_match.Formula.GetPuntPrecisionValue(logicData.Player).Value);

                //percentage to get a landing shot
                Point3D landingShot = logicData.Player.BodyData.Position;
                // Chance, out of RandClamped(100), that the landing X is the positive sideline
                // minus precision; otherwise it is the mirrored negative side. X = 2.3 gives floor
                // 2 → 60, X = −4.7 gives floor −5 → 25.
                int realisticShot = (int)Math.Floor(logicData.Player.BodyData.Position.X) * 5 + 50;
                landingShot.X = _match.Rand.RandClamped(100) < realisticShot ? Field.FieldWidth / 2 - puntPrecision : -Field.FieldWidth / 2 + puntPrecision;
                //calculate the length of the landing shot along the field
                float distance = (float)(logicData.Player.BodyData.Position.X - landingShot.X);
                // Pythagoras keeps the straight-line length equal to puntLength: length 40 with
                // sideline offset 24 gives sqrt(1600 − 576) = 32 along the field. Math.Sqrt
                // returns NaN when the offset exceeds puntLength.
                float landingShotLength = (float)(Math.Sqrt(puntLength * puntLength - distance * distance));
                // Direction.Y's sign sends the ball toward the team's attacking side.
                landingShot.Y += landingShotLength * _match.Teams[logicData.Player.TeamIndex].Direction.Y;

                //punt distortion
                landingShot = Physic.DistortPoint(landingShot, 0, 10, _match.Rand);

                // The distortion moves the landing point, so the kick length is measured again
                // from the distorted point.
                Vector3D lookAtVector = landingShot - logicData.Player.BodyData.Position;
                puntLength = (float)lookAtVector.Length;

                // Flight time and launch speed come from that length at Physic.PuntAngle; kickTime
                // is also the time the other players use to predict the landing.
                float kickTime = Physic.GetKickTime(puntLength, Physic.PuntAngle);
                float kickSpeed = Physic.GetKickSpeed(puntLength, kickTime);

                logicData.PassTime = kickTime;
                logicData.PassDistance = puntLength;
                logicData.PassSpeedVector = Physic.GetPassSpeedVector(lookAtVector, Physic.PuntAngle, kickSpeed);

                // The punter switches to cover-safe, its body receives the kick vector and
                // distance, and then both teams get PuntDone with the flight time.
                logicData.Send(Player.EventID.CoverSafe);
                logicData.Player.BodyData.Send(Player.EventID.Punt, new EvArgPlayerPass(logicData.PassSpeedVector, logicData.PassDistance));
                _match.TeamsData[logicData.Player.TeamIndex].SendMessageToAll(Player.EventID.PuntDone, new EvArgPlayerOpponentPass(kickTime));
                _match.TeamsData[logicData.Player.OpponentIndex].SendMessageToAll(Player.EventID.PuntDone, new EvArgPlayerOpponentPass(kickTime));
            }
        }
        #endregion

        #region NextToP
        private void EnterNextToP(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Next to Punter");
            // Reuses the inherited next-to-player movement with the punter as the player to stay
            // beside.
            InitNextToPlayer(data as PlayerLogicPuntFSMData, Player_Type.P);
        }

        private void UpdateNextToP(StateMachineData data)
        {
            NextToPlayer(data as PlayerLogicPuntFSMData);
        }
        #endregion

        #region RushReceiver
        private void OnRushReceiver(PlayerLogicPuntFSMData data)
        {
            // If an opponent already carries the ball, chase that carrier; otherwise run straight
            // downfield.
            Player carrier = _match.GetCarrier(data.Player.OpponentIndex);
            if (carrier != null)
            {
                data.TackleTarget = carrier;
                data.CurrentRushStep = RushStep.MovingToTarget;
                data.FovParameters.SetTarget(data.TackleTarget);
            }
            else
            {
                data.CurrentRushStep = RushStep.MovingStraight;
            }
        }

        private void OnRushReceiverPuntDone(PlayerLogicPuntFSMData data, EvArgPlayerOpponentPass arg)
        {
            data.CurrentRushStep = RushStep.MovingToBallDest;
            // Evaluating the ball's flight from its initial position and velocity at the kick time
            // gives the landing point. Coming from a block, arg.time is the Time stored at
            // PuntDone, which BlockEnd never decrements.
            data.PositionTarget = Physic.GetPassBallPosition(_match.BallData.VInit, _match.BallData.PInit, arg.time);
        }

        private void EnterRushReceiver(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Rush Receiver");
            PlayerLogicPuntFSMData logicData = data as PlayerLogicPuntFSMData;
            // CurrentRushStep is not touched on entry; the transition handler sets it.
            logicData.MoveType = Player.MoveType.Default;
            logicData.RequestFieldOfVision.NewRequest(_match.Teams[logicData.Player.TeamIndex].Direction);
            logicData.FovParameters.SetToDefault();
        }

        private void UpdateRushReceiver(StateMachineData data)
        {
            PlayerLogicPuntFSMData logicData = (PlayerLogicPuntFSMData)data;

            switch (logicData.CurrentRushStep)
            {
                case RushStep.WaitingSnap:
                    break;
                case RushStep.MovingStraight:
                    UpdateMovementToDirection(logicData, _match.Teams[logicData.Player.TeamIndex].Direction);
                    break;
                case RushStep.MovingToBallDest:
                    // While heading for the landing point, the player switches to chasing as soon
                    // as an opponent has the ball.
                    UpdateMovementToPoint(logicData, logicData.PositionTarget, Constant.BlitzTackleDistance);

                    Player carrier = _match.GetCarrier(logicData.Player.OpponentIndex);
                    if (carrier != null)
                    {
                        logicData.TackleTarget = carrier;
                        logicData.CurrentRushStep = RushStep.MovingToTarget;
                        logicData.FovParameters.SetTarget(logicData.TackleTarget);
                    }
                    break;
                case RushStep.MovingToTarget:
                    // When UpdateMovementToBallHolder returns false, a tackle on the target is
                    // requested.
                    if (!UpdateMovementToBallHolder(logicData, Constant.DistanceTackle))
                        AskTackle(logicData, logicData.TackleTarget);
                    break;
            }
        }
        #endregion

        #region KeepCorridor
        private void OnKeepCorridor(PlayerLogicPuntFSMData data)
        {
            // Keep-corridor takes its corridor from Argument1.Corridor, while cover takes it from
            // SpecialTeamDirection; both then use the same _cover state.
            Parameter_Corridor corridorEnum = data.CurrentAction.Argument1.Corridor;
            data.CurrentCorridor = _match.GetCorridor(corridorEnum);
        }
        #endregion

        #region Cover
        private void OnCover(PlayerLogicPuntFSMData data)
        {
            Parameter_SpecialTeam_Direction corridorEnum = data.CurrentAction.Argument1.SpecialTeamDirection;
            data.CurrentCorridor = _match.GetCorridor(corridorEnum);
        }

        private void EnterCover(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Cover or Keep Corridor");
            PlayerLogicPuntFSMData logicData = (PlayerLogicPuntFSMData)data;

            // Outside [xMin, xMax], the player aims at the corridor's center X, MeterToYard(10)
            // ahead along the team direction, at Z 0.
            if (logicData.Player.BodyData.Position.X < logicData.CurrentCorridor.xMin || logicData.Player.BodyData.Position.X > logicData.CurrentCorridor.xMax)
            {
                logicData.PositionTarget = new Point3D(logicData.CurrentCorridor.GetCenter(), logicData.Player.BodyData.Position.Y + Tools.MeterToYard(10) * _match.Teams[logicData.Player.TeamIndex].Direction.Y, 0);
                logicData.CurrentCoverStep = CoverStep.MovingToCorridor;
            }
            else
            {
                logicData.CurrentCoverStep = CoverStep.FollowingCorridor;
            }

            logicData.MoveType = Player.MoveType.Default;
            logicData.FovParameters.SetToDefault();
        }

        private void UpdateCover(StateMachineData data)
        {
            PlayerLogicPuntFSMData logicData = (PlayerLogicPuntFSMData)data;

            switch (logicData.CurrentCoverStep)
            {
                case CoverStep.MovingToCorridor:
                    // When UpdateMovementToPoint returns false for the MeterToYard(1) threshold,
                    // the player starts following the corridor.
                    if (!UpdateMovementToPoint(logicData, logicData.PositionTarget, Tools.MeterToYard(1)))
                        logicData.CurrentCoverStep = CoverStep.FollowingCorridor;
                    break;
                case CoverStep.FollowingCorridor:
                    UpdateMovementToDirection(logicData, _match.Teams[logicData.Player.TeamIndex].Direction);
                    break;
            }

            // Checked on every tick in both steps: once an opponent carries the ball within
            // MeterToYard(10) along Y, the player switches to rushing, and OnRushReceiver then
            // targets that carrier.
            if(_match.GetCarrier(logicData.Player.OpponentIndex) != null)
            {
                Point3D ballPosition = _match.BallData.Position;
                if (Math.Abs(ballPosition.Y - logicData.Player.BodyData.Position.Y) <= Tools.MeterToYard(10))
                    logicData.Send(Player.EventID.RushReceiver);
            }
        }
        #endregion

        #region CoverSafe
        private void EnterCoverSafe(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Cover Safe");
            PlayerLogicPuntFSMData logicData = data as PlayerLogicPuntFSMData;
            logicData.MoveType = Player.MoveType.EightyPercent;
            logicData.RequestFieldOfVision.NewRequest(_match.Teams[logicData.Player.TeamIndex].Direction);
            logicData.FovParameters.SetToDefault();
        }

        private void UpdateCoverSafe(StateMachineData data)
        {
            PlayerLogicPuntFSMData logicData = (PlayerLogicPuntFSMData)data;
            // The player keeps heading for the ball's current position; a tackle is requested only
            // once UpdateMovementToPoint returns false and an opponent holds the ball.
            if (!UpdateMovementToPoint(logicData, _match.BallData.Position, Constant.BlitzTackleDistance))
            {
                Player carrier = _match.GetCarrier(logicData.Player.OpponentIndex);
                if (carrier != null)
                {
                    AskTackle(logicData, carrier);
                }
            }
        }
        #endregion

        #region PassProtect And Etc
        private void OnBlockAndEtc(PlayerLogicPuntFSMData logicData)
        {
            // Blocking lasts until PuntDone arrives through the internal or external transition.
            logicData.CurrentBlockAndEtcStep = BlockAndEtcStep.Block;
        }

        private void OnBlockAndEtcPuntDone(PlayerLogicPuntFSMData logicData, EvArgPlayerOpponentPass arg)
        {
            // Time keeps the kick time for a later BLOCK_AND_RUSH, and TimeReactivity is the delay
            // before leaving the block.
            logicData.Time = arg.time;
            logicData.TimeReactivity = _match.Formula.GetReactivityValue(logicData.Player).Value;
            logicData.CurrentBlockAndEtcStep = BlockAndEtcStep.BlockEnd;
        }

        private void EnterBlockAndEtc(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Block And ...");
            EnterPassProtection(data as PlayerLogicFSMData);
        }

        private void UpdateBlockAndEtc(StateMachineData data)
        {
            PlayerLogicPuntFSMData logicData = (PlayerLogicPuntFSMData)data;
            switch (logicData.CurrentBlockAndEtcStep)
            {
                case BlockAndEtcStep.Block:
                    UpdatePassProtection(logicData);
                    break;
                case BlockAndEtcStep.BlockEnd:
                    // With reactivity 0.5 and a 0.1 s step, the player protects for about five
                    // ticks, switches step on the next one and sends the follow-up event on the
                    // tick after that.
                    if (logicData.TimeReactivity <= 0.0)
                        logicData.CurrentBlockAndEtcStep = BlockAndEtcStep.GoToNextAction;
                    else
                    {
                        logicData.TimeReactivity -= (float)_match.GameTime.LogicGameStepInSecond;
                        UpdatePassProtection(logicData);
                    }
                    break;
                case BlockAndEtcStep.GoToNextAction:
                    // The event is sent from the update, so it repeats each tick until a
                    // transition leaves this state; other actions send nothing.
                    switch (logicData.CurrentAction.Action)
                    {
                        case PlaybookAction.BLOCK_AND_RUSH:
                            // The stored kick time goes with the event because the RushReceiver
                            // transition from the block states casts args[0] to this type.
                            logicData.Send(Player.EventID.RushReceiver,
                                          new EvArgPlayerOpponentPass(logicData.Time));
                            break;
                        case PlaybookAction.BLOCK_AND_KEEP_CORRIDOR:
                            logicData.Send(Player.EventID.KeepCorridor);
                            break;
                        case PlaybookAction.BLOCK_AND_COVER:
                            logicData.Send(Player.EventID.Cover);
                            break;
                        case PlaybookAction.BLOCK_AND_COVER_SAFE:
                            logicData.Send(Player.EventID.CoverSafe);
                            break;
                    }
                    break;
            }
        }
        #endregion
        #endregion
    }
}
