/*
 * Drives one player on the receiving side of a punt through five states (rush, lecture,
 * back-pedal, block and return), each with an enter callback and a per-step update that branches
 * on a sub-step enum kept in PlayerLogicPuntReturnFSMData. Playbook actions become events that
 * pick the starting state. A PuntDone event then switches sub-steps inside the current state,
 * mostly to a countdown or a predicted ball position. Rush, lecture and back-pedal players finish
 * by sending Block, and the returner's BallReceived handler informs teammates. Every handler casts
 * its StateMachineData to PlayerLogicPuntReturnFSMData, so it relies on GetData having created
 * that type.
 */
using System.Linq;
using Sanford.StateMachineToolkit;
using SimulationServer.Enums;
using SimulationServer.FootUSDebug;
using SimulationServer.Simulation.Events;
using SimulationServer.Simulation.Formula;
using SimulationServer.Utils;
using System.Windows.Media.Media3D;
using System;
using Server.Sql;
using PresentationStateID = SimulationServer.Simulation.AbstractPlayerLogic.StateID;


namespace SimulationServer.Simulation
{
    public class PlayerLogicPuntReturn : AbstractPlayerLogic
    {
        #region type

        /// <summary>
        /// Sub-steps read by UpdateRush; Rush chases the opposing carrier or the ball, and Block
        /// counts down reactivity before switching to the block state.
        /// </summary>
        public enum RushStep { Rush, Block }
        /// <summary>
        /// Sub-steps of the returner; WaitingPunt and WaitingBall both fall to the default branch
        /// of UpdateReturn, and AvoidBall does nothing there.
        /// </summary>
        public enum ReturnStep { WaitingPunt, MovingToPosition, AvoidBall, WaitingBall, GoToEndZone }
        public enum LectureStep { Lecture, Block }
        public enum BackStep {Back, BackToReceiver, Block }
        /// <summary>
        /// Sub-steps of UpdateBlock; Pursuit is never left from inside UpdateBlock, only
        /// EnterBlock, OnBlockTarget or OnAssistTarget reset the step.
        /// </summary>
        public enum BlockStep { LookingForTarget, MovingToTarget, BlockingTarget, Pursuit }
       
        #endregion

        #region State

        /// <summary>
        /// States shared by every player handled by this logic; per-player progress lives in the
        /// FSM data, not in these fields.
        /// </summary>
        State _rush;
        protected State _block;
        protected State _back;
        protected State _return;        
        protected State _lecture;

        /// <summary>
        /// Builds the states and wires events to them; each DefineTransitions call lists the event,
        /// an optional action, the state reached, then the states it may be sent from.
        /// </summary>
        public PlayerLogicPuntReturn(Match match)
            : base(match)
        {
            _rush = new State((int)PresentationStateID.Rush, EnterRush, null,UpdateRush);
            _lecture = new State((int)PresentationStateID.Lecture, EnterLecture, null, UpdateLecture);
            _back = new State((int)PresentationStateID.BackPedal, EnterBack, null, UpdateBack);
            _block = new State((int)PresentationStateID.Block, EnterBlock, null, UpdateBlock);
            _return = new State((int)PresentationStateID.Return, EnterReturn, null, UpdateReturn);          

            // The returner leaves _return for _goToEndZone once UpdateReturn finishes its
            // GoToEndZone move.
            DefineTransitions(Player.EventID.GoToEndZone, null, _goToEndZone, _return);
            // Block can be reached from all four action states, which is how rush, lecture and
            // back-pedal players end up blocking.
            DefineTransitions(Player.EventID.Block, null, _block, _executeActions, _pending, _rush, _back, _return, _lecture);
            DefineTransitions(Player.EventID.RushAndBlock, null, _rush, _executeActions, _pending);
            // OnBackAndBlock runs on this transition, so CurrentBackStep and DistanceBack are
            // reset before EnterBack runs its setup.
            DefineTransitions(Player.EventID.BackAndBlock, OnBackAndBlock, _back, _executeActions, _pending);
            DefineTransitions(Player.EventID.Return, null, _return, _executeActions, _pending);
            DefineTransitions(Player.EventID.LectureAndBlock, null, _lecture, _executeActions, _pending);
            DefineTransitions(Player.EventID.Pending, null, _pending, _executeActions, _return);
            // A fumble pulls the player out of a return or back-pedal into the base class fumble
            // state.
            DefineTransitions(Player.EventID.Fumble, null, _fumble, _goToEndZone, _return,_back);
            // PuntDone is handled inside four states without leaving them; each handler only
            // changes the sub-step and targets.
            DefineInternalTransition(Player.EventID.PuntDone, _back, OnPuntDoneBack);
            DefineInternalTransition(Player.EventID.PuntDone, _rush, OnPuntDoneRush);
            DefineInternalTransition(Player.EventID.PuntDone, _return, OnPuntDoneReturn);
            DefineInternalTransition(Player.EventID.PuntDone, _lecture, OnPuntDoneLecture);
            // In _return the receiver itself reacts to the catch; in _back the same event, relayed
            // by the receiver, switches the blocker to its Block sub-step.
            DefineInternalTransition(Player.EventID.BallReceived, _return, OnBallReceived);
            DefineInternalTransition(Player.EventID.BallReceived, _back, OnBallReceivedBack);
            DefineInternalTransitions(Player.EventID.YourFuckingAssIsTackled, OnTackle, _goToEndZone, _return,_pursuit);
            DefineInternalTransitions(Player.EventID.YourFuckingAssIsTackled, OnTackle, _goToEndZone, _return, _pursuit);
            // Target offers are only accepted while back-pedalling; they fill BlockTarget, which
            // UpdateBack requires before it sends Block.
            DefineInternalTransitions(Player.EventID.CanBlock, OnBlockTarget, _back);
            DefineInternalTransitions(Player.EventID.CanAssist, OnAssistTarget, _back);
        }

        #endregion

        #region State Machine

        /// <summary>
        /// Supplies the derived data type that every handler in this class casts to with "as"; any
        /// other type would leave those casts null.
        /// </summary>
        public override PlayerLogicFSMData GetData(Player player)
        {
            return new PlayerLogicPuntReturnFSMData(player);
        }

        /// <summary>
        /// Turns the current playbook action into the event that starts the matching state; unknown
        /// actions go to the base logic.
        /// </summary>
        protected override void ExecuteCurrentAction(PlayerLogicFSMData data)
        {
            switch (data.CurrentAction.Action)
            {
                case PlaybookAction.RETURN: data.Send(Player.EventID.Return); break;
                case PlaybookAction.LECTURE_AND_BLOCK: data.Send(Player.EventID.LectureAndBlock); break;
                case SimulationServer.Enums.PlaybookAction.RUSH_AND_BLOCK: data.Send(Player.EventID.RushAndBlock); break;
                case SimulationServer.Enums.PlaybookAction.BACK_AND_BLOCK: data.Send(Player.EventID.BackAndBlock); break;
                case SimulationServer.Enums.PlaybookAction.BLOCK: data.Send(Player.EventID.Block); break;
                default: base.ExecuteCurrentAction(data); break;

            }
        }

        /// <summary>
        /// Drains the opponents in the field of vision, announcing each opponent job not seen
        /// before to the team and remembering it in OpponentsIgnored. Returns true if at least one
        /// new opponent was announced. The list is empty afterwards, so later code in the same step
        /// sees no opponents.
        /// </summary>
        protected bool BlockStepFindAndCheckTarget(PlayerLogicPuntReturnFSMData logicData)
        {
            bool ret = false;
            // The head of the list is removed on each pass, so the loop ends after one pass per
            // entry.
            while (logicData.PlayersInFOV.Opponents.Count > 0)
            {
                logicData.PlayersInFOV.Opponents.Sort();
                PlayerAndDist playerFound = logicData.PlayersInFOV.Opponents.First();
                // Jobs already in OpponentsIgnored are dropped silently; the set is cleared on
                // EnterBack and on OnBallReceivedBack so they can be announced again.
                if (!logicData.OpponentsIgnored.Contains(playerFound.Player.Job))
                {
                    logicData.OpponentsIgnored.Add(playerFound.Player.Job);
                    EvArgPlayerJob playerJob = new EvArgPlayerJob(playerFound.Player.Job);
                    EvArgTeamPlayerAnnoucement playerAnnouncement = new EvArgTeamPlayerAnnoucement(logicData.Player.Job, playerFound.Player.Job,playerFound.distance);
                    logicData.GetTeamData(_match).Send(Team.EventID.PlayerAnnouncement, playerAnnouncement);
                    ret = true;
                }
                // Removes the entry taken by First() above, since the list was sorted just before.
                logicData.PlayersInFOV.Opponents.RemoveAt(0);
            }
            return ret;
        }

        #endregion

        #region Transition

        /// <summary>
        /// Event-arg adapters: each casts args[0] to the expected event type, so a mismatched
        /// argument throws InvalidCastException here.
        /// </summary>
        private void OnPuntDoneRush(object[] args, StateMachineData data)
        {
            OnPuntDoneRush(data as PlayerLogicPuntReturnFSMData, (EvArgPlayerOpponentPass)args[0]);
        }
        private void OnPuntDoneBack(object[] args, StateMachineData data)
        {
            OnPuntDoneBack(data as PlayerLogicPuntReturnFSMData, (EvArgPlayerOpponentPass)args[0]);
        }
        private void OnPuntDoneReturn(object[] args, StateMachineData data)
        {
            OnPuntDoneReturn(data as PlayerLogicPuntReturnFSMData, (EvArgPlayerOpponentPass)args[0]);
        }
        private void OnPuntDoneLecture(object[] args, StateMachineData data)
        {
            OnPuntDoneLecture(data as PlayerLogicPuntReturnFSMData, (EvArgPlayerOpponentPass)args[0]);
        }

        private void OnBallReceived(object[] args, StateMachineData data)
        {
            OnBallReceived(data as PlayerLogicPuntReturnFSMData, (EvArgBallTransmition)args[0]);
        }
        private void OnBallReceivedBack(object[] args, StateMachineData data)
        {
            OnBallReceivedBack(data as PlayerLogicPuntReturnFSMData, (EvArgBallTransmition)args[0]);
        }
        protected void OnBlockTarget(object[] args, StateMachineData data)
        {
            OnBlockTarget(data as PlayerLogicPuntReturnFSMData, (EvArgPlayerJob)args[0]);
        }
        protected void OnAssistTarget(object[] args, StateMachineData data)
        {
            OnAssistTarget(data as PlayerLogicPuntReturnFSMData, (EvArgPlayerJob)args[0]);
        }
        protected void OnBackAndBlock(object[] args, StateMachineData data)
        {
            OnBackAndBlock(data as PlayerLogicPuntReturnFSMData);
        }

        /// <summary>
        /// Accepts a block target when none is set or when the current one is only an assist, so a
        /// block offer overrides an assist but never another block target.
        /// </summary>
        protected void OnBlockTarget(PlayerLogicPuntReturnFSMData data, EvArgPlayerJob arg)
        {
            if (data.BlockAssist || data.BlockTarget == null)
            {
                data.BlockAssist = false;
                data.BlockTarget = data.GetOpponentTeam(_match).PlayerAndJob[arg.job];
                data.CurrentBlockStep = BlockStep.MovingToTarget;
            }
        }

        /// <summary>
        /// An assist is taken only when the player has no target at all, and it is flagged so a
        /// later block offer can replace it.
        /// </summary>
        protected void OnAssistTarget(PlayerLogicPuntReturnFSMData data, EvArgPlayerJob arg)
        {
            if (data.BlockTarget == null)
            {
                data.BlockAssist = true;
                data.BlockTarget = data.GetOpponentTeam(_match).PlayerAndJob[arg.job];
                data.CurrentBlockStep = BlockStep.MovingToTarget;
            }
        }
        /// <summary>
        /// Predicts where the punted ball is at arg.time from its initial velocity and position,
        /// draws a reactivity delay from the formula and starts the Block countdown in UpdateRush.
        /// </summary>
        private void OnPuntDoneRush(PlayerLogicPuntReturnFSMData data, EvArgPlayerOpponentPass arg)
        {
            data.PositionTarget = Physic.GetPassBallPosition(_match.BallData.VInit, _match.BallData.PInit, arg.time);
            data.TimeReactivity = _match.Formula.GetReactivityValue(data.Player).Value;
            data.BlockTarget = null;
            data.CurrentRushStep = RushStep.Block;
        }

        #endregion

        #region Rush

        /// <summary>
        /// Does not reset CurrentRushStep; the value comes from the data as it stands when the
        /// state is entered.
        /// </summary>
        private void EnterRush(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Rush");
            var logicData = data as PlayerLogicPuntReturnFSMData;
            logicData.RequestFieldOfVision.NewRequest(_match.Teams[logicData.Player.TeamIndex].Direction);
            logicData.FovParameters.SetToDefault();
            logicData.MoveType = Player.MoveType.Default;
        }

        /// <summary>
        /// Called each logic step while rushing; nothing here leaves the state except the Block
        /// event at the end of the countdown.
        /// </summary>
        private void UpdateRush(StateMachineData data)
        {
            var logicData = data as PlayerLogicPuntReturnFSMData;

            switch (logicData.CurrentRushStep)
            {
                case RushStep.Rush:
                    {
                        // The carrier looked up is on the opposing team, the one doing the punt.
                        Player playerBC = _match.GetCarrier(logicData.Player.OpponentIndex);
                        if (playerBC != null)
                        {
                            logicData.FovParameters.SetTarget(playerBC);
                            // Per the call, a false result from the movement toward the carrier,
                            // with DistanceTackle passed in, leads straight to a tackle request.
                            if (UpdateMovementToBallHolder(logicData, Constant.DistanceTackle) == false)
                            {
                                AskTackle(logicData, playerBC);
                            }
                        }
                        else
                        {
                            // With no carrier the player runs at the ball itself; returning here
                            // and breaking both end the step.
                            if (!UpdateMovementToDirection(logicData, _match.BallData.Position - logicData.Player.BodyData.Position))
                                return;
                        }
                        break;
                    }
                // Shared by rush and lecture: the check comes before the decrement, so with a
                // reactivity of 0.5 s and steps of 0.25 s the values seen are 0.5, 0.25, 0 and
                // Block is sent on the third update.
                case RushStep.Block:
                    {
                        // Block and Stop are sent again on every step until the transition takes
                        // effect, since the countdown keeps going below zero.
                        if (logicData.TimeReactivity <= 0f)
                        {
                            logicData.Send(Player.EventID.Block);
                            logicData.Player.BodyData.Send(Player.EventID.Stop);
                        }
                        logicData.TimeReactivity -= _match.GameTime.LogicGameStepInSecond;
                        break;
                    }
            }
        }

        #endregion

        #region Lecture

        /// <summary>
        /// Same as the rush version: predict the ball position, draw a reactivity delay, clear the
        /// block target and move to the Block countdown.
        /// </summary>
        private void OnPuntDoneLecture(PlayerLogicPuntReturnFSMData data, EvArgPlayerOpponentPass arg)
        {
            data.PositionTarget = Physic.GetPassBallPosition(_match.BallData.VInit, _match.BallData.PInit, arg.time);
            data.TimeReactivity = _match.Formula.GetReactivityValue(data.Player).Value;
            data.BlockTarget = null;
            data.CurrentLectureStep = LectureStep.Block;
        }

        /// <summary>
        /// Resets the lecture sub-step on every entry, unlike rush, and picks the mirror target by
        /// player type in the opposing team.
        /// </summary>
        private void EnterLecture(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Lecture");
            var logicData = data as PlayerLogicPuntReturnFSMData;
            logicData.CurrentLectureStep = LectureStep.Lecture;
            // The player mirrors the opposing P. The mirroring ends once that player is no longer
            // needed as a reference.
            logicData.MirrorTarget = _match.GetPlayerInTeamFromPlayerType(logicData.Player.OpponentIndex, Player_Type.P);
        }

        /// <summary>
        /// While the mirror target is set the player mirrors or stands still; once it is cleared
        /// the Lecture sub-step does nothing until PuntDone arrives.
        /// </summary>
        private void UpdateLecture(StateMachineData data)
        {
            var logicData = data as PlayerLogicPuntReturnFSMData;
            switch (logicData.CurrentLectureStep)
            {
                case LectureStep.Lecture:
                    {
                        if (logicData.MirrorTarget != null)
                        {
                            // Mirroring happens only while that player holds the ball; a true
                            // result from ExecuteMirror ends it.
                            if (logicData.MirrorTarget.BodyData.IsBallCarrier)
                            {
                                if (ExecuteMirror(logicData))
                                    logicData.MirrorTarget = null;
                            }
                            else
                            {
                                // When the mirrored player lacks the ball the player stops, and
                                // the mirror ends as soon as anyone on the opposing team carries
                                // it.
                                logicData.Player.BodyData.Send(Player.EventID.Stop);
                                if (_match.GetCarrier(logicData.Player.OpponentIndex) != null)
                                {
                                    logicData.MirrorTarget = null;
                                }
                            }
                        }
                        break;
                    }
                // Same countdown as RushStep.Block; the extra break inside the if has the same
                // effect as falling through to the decrement and break.
                case LectureStep.Block:
                    {
                        if (logicData.TimeReactivity <= 0f)
                        {
                            logicData.Send(Player.EventID.Block);
                            logicData.Player.BodyData.Send(Player.EventID.Stop);
                            break;
                        }
                        logicData.TimeReactivity -= _match.GameTime.LogicGameStepInSecond;
                        break;
                    }
            }
        }

        #endregion

        #region Back

        /// <summary>
        /// Heads the back-pedaller toward the predicted ball position; reactivity is not used in
        /// this state.
        /// </summary>
        private void OnPuntDoneBack(PlayerLogicPuntReturnFSMData data, EvArgPlayerOpponentPass arg)
        {
            data.PositionTarget = Physic.GetPassBallPosition(_match.BallData.VInit, _match.BallData.PInit, arg.time);
            data.CurrentBackStep = BackStep.BackToReceiver;
        }
        /// <summary>
        /// After the catch, clearing the target and the ignored set lets every visible opponent be
        /// announced again from the Block sub-step.
        /// </summary>
        private void OnBallReceivedBack(PlayerLogicPuntReturnFSMData data, EvArgBallTransmition arg)
        {
            data.BlockTarget = null;
            data.OpponentsIgnored.Clear();
            data.CurrentBackStep = BackStep.Block;
        }
        /// <summary>
        /// Action of the BackAndBlock transition; it restarts the back-pedal phase and sets the
        /// depth that UpdateBack compares against.
        /// </summary>
        protected virtual void OnBackAndBlock(PlayerLogicPuntReturnFSMData data)
        {
            data.CurrentBackStep = BackStep.Back;
            data.DistanceBack = Tools.YardToMeter(5);
        }

        /// <summary>
        /// Records the starting point that BackToReceiver measures depth from, and faces the player
        /// toward the opposing team direction while back-pedalling.
        /// </summary>
        private void EnterBack(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Back");
            var logicData = data as PlayerLogicPuntReturnFSMData;
            logicData.OriginBack = logicData.Player.BodyData.Position;
            logicData.MoveType = Player.MoveType.BackPedal;
            logicData.DirectionTarget = _match.Teams[logicData.Player.OpponentIndex].Direction;
            logicData.OpponentsIgnored.Clear();
            // Widens the field of vision to twice the special-teams block angle and distance so
            // more opponents are found for announcement.
            logicData.FovParameters.Set(Constant.AngleSPBlock * 2f, Constant.DistanceSPBlock * 2f, Constant.NbStepPassProtection);
            logicData.RequestFieldOfVision.NewRequest(_match.Teams[logicData.Player.TeamIndex].Direction);
        }

        /// <summary>
        /// Back moves along the stored direction; the other two sub-steps announce opponents and
        /// hand over to the block state once a real block target exists.
        /// </summary>
        private void UpdateBack(StateMachineData data)
        {
            var logicData = data as PlayerLogicPuntReturnFSMData;
            switch (logicData.CurrentBackStep)
            {
                case BackStep.Back:
                    {
                        UpdateMovementToDirection(logicData, logicData.DirectionTarget);
                        break;
                    }
                case BackStep.BackToReceiver:
                    {
                        // Announces newly seen opponents; replies to those announcements arrive as
                        // CanBlock or CanAssist, handled by OnBlockTarget and OnAssistTarget.
                        BlockStepFindAndCheckTarget(logicData);
                        Point3D playerPos = logicData.Player.BodyData.Position;
                        // Only the Y distance from OriginBack counts: with DistanceBack at 5
                        // yards, a player who moved 6 yards along Y with a non-assist target sends
                        // Block, while one at 4 yards keeps moving.
                        if (Math.Abs(playerPos.Y - logicData.OriginBack.Y) > logicData.DistanceBack && !logicData.BlockAssist && logicData.BlockTarget != null)
                        {
                            logicData.CurrentBlockStep = BlockStep.BlockingTarget;
                            logicData.MoveType = Player.MoveType.Default;
                            logicData.Send(Player.EventID.Block);
                        }
                        UpdateMovementToPoint(logicData, logicData.PositionTarget);
                        break;
                    }
                case BackStep.Block:
                    {
                        BlockStepFindAndCheckTarget(logicData);
                        Point3D playerPos = logicData.Player.BodyData.Position;
                        // Same hand-over rule, but measured as more than 4 yards along Y from the
                        // match game position instead of the back-pedal origin.
                        if (Math.Abs(playerPos.Y - _match.GamePosition.Y) > Tools.YardToMeter(4) && !logicData.BlockAssist && logicData.BlockTarget != null)
                        {
                            logicData.CurrentBlockStep = BlockStep.BlockingTarget;
                            logicData.MoveType = Player.MoveType.Default;
                            logicData.Send(Player.EventID.Block);
                        }
                        break;
                    }
            }
        }

        #endregion

        #region Block

        /// <summary>
        /// Every entry restarts the search for a target, whatever block step the previous state
        /// left behind.
        /// </summary>
        private void EnterBlock(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Block");
            var logicData = data as PlayerLogicPuntReturnFSMData;
            logicData.CurrentBlockStep = BlockStep.LookingForTarget;
            logicData.FovParameters.SetToDefault();
            logicData.RequestFieldOfVision.NewRequest(_match.Teams[logicData.Player.TeamIndex].Direction);
        }

        /// <summary>
        /// Finds an opponent, closes to within 1.25 m, blocks while standing in front of it and
        /// pursues once behind it; the field of vision then follows the target or the ball.
        /// </summary>
        private void UpdateBlock(StateMachineData data)
        {
            var logicData = (PlayerLogicPuntReturnFSMData)data;

            switch (logicData.CurrentBlockStep)
            {
                case BlockStep.LookingForTarget:
                    {
                        // On regarde d'abord se qu'il y a dans la vision
                        if (logicData.PlayersInFOV.Opponents.Count > 0)
                        {
                            // on trie d'abord par ordre de distance
                            logicData.PlayersInFOV.Opponents.Sort();

                            // on regarde se qui est le plus proche
                            foreach (PlayerAndDist playerFound in logicData.PlayersInFOV.Opponents)
                            {
                                // The point to protect is the predicted landing spot while the own
                                // team has no carrier, and the ball once it does.
                                Point3D target = (_match.GetCarrier(logicData.Player.TeamIndex) == null) ? logicData.PositionTarget : _match.BallData.Position;
                                Point3D oppo = playerFound.Player.BodyData.Position;
                                // Flattening Z keeps the direction from the opponent to the
                                // protected point in the ground plane.
                                Vector3D targetDir = target - oppo;
                                targetDir.Z = 0;

                                // The arguments are a line through the player perpendicular to
                                // targetDir and a line through the protected point along
                                // targetDir; Value assumes a result is returned.
                                Point3D intersect = GeometryTool.GetVectorIntersect(logicData.Player.BodyData.Position, new Vector3D(-targetDir.Y, targetDir.X, targetDir.Z), target, targetDir).Value;
                                Vector3D directionPlayerPos = intersect - logicData.Player.BodyData.Position;
                                // An opponent is skipped only when both hold: the dot product is
                                // negative and the player is already nearer the protected point
                                // than that opponent.
                                if (Vector3D.DotProduct(targetDir, directionPlayerPos) < 0
                                        && (target - logicData.Player.BodyData.Position).LengthSquared < (oppo - logicData.Player.BodyData.Position).LengthSquared)
                                    continue;

                                logicData.BlockTarget = playerFound.Player;
                                // The 1.5 m entry threshold is larger than the 1.25 m used below,
                                // so a target between them goes to BlockingTarget, is sent back to
                                // MovingToTarget and then closes in.
                                if (Tools.DistanceIsGreaterThan(logicData.Player.BodyData.Position, logicData.BlockTarget.BodyData.Position, 1.5f))
                                {
                                    logicData.CurrentBlockStep = BlockStep.MovingToTarget;
                                }
                                else
                                {
                                    logicData.CurrentBlockStep = BlockStep.BlockingTarget;
                                }
                                break;
                            }
                        }
                        break;
                    }

                case BlockStep.MovingToTarget:
                    {
                        // BlockTarget must be set here; this step is reached only after
                        // LookingForTarget or a CanBlock/CanAssist handler assigned it.
                        if (Tools.DistanceIsGreaterThan(logicData.Player.BodyData.Position, logicData.BlockTarget.BodyData.Position, 1.25f))
                        {
                            UpdateMovementToPlayer(logicData, logicData.BlockTarget);
                        }
                        else
                        {
                            logicData.CurrentBlockStep = BlockStep.BlockingTarget;
                            // Zeroing Time makes the first BlockingTarget step call BlockStepBlock
                            // at once instead of only moving.
                            logicData.Time = 0f;
                        }
                        break;
                    }
                case BlockStep.BlockingTarget:
                    {
                        if (Tools.DistanceIsGreaterThan(logicData.Player.BodyData.Position, logicData.BlockTarget.BodyData.Position, 1.25f))
                        {
                            logicData.CurrentBlockStep = BlockStep.MovingToTarget;
                            break;
                        }
                        Vector3D pointToTarget = logicData.Player.BodyData.Position - logicData.BlockTarget.BodyData.Position;
                        // The angle between the target's facing and the direction from the target
                        // to the player; at most 90 degrees means the player is on the side the
                        // target faces.
                        double targetAndPointBlock = Math.Abs(Vector3D.AngleBetween(pointToTarget, logicData.BlockTarget.BodyData.LookAt));

                        if (targetAndPointBlock <= 90)
                        {
                            // Alternates block requests and positioning: with BlockOffStepTime at
                            // 0.5 s and 0.25 s steps, a block is asked, then one movement step,
                            // then a block again.
                            if (logicData.Time > 0f)
                            {
                                BlockStepBlockMovement(logicData);
                            }
                            else
                            {
                                logicData.Time = Constant.BlockOffStepTime;
                                BlockStepBlock(logicData);
                            }
                        }
                        else
                        {
                            logicData.CurrentBlockStep = BlockStep.Pursuit;
                        }
                        // Time also runs down on the step that moves to Pursuit, so it is usually
                        // negative if blocking resumes later.
                        logicData.Time -= _match.GameTime.LogicGameStepInSecond;
                        break;
                    }

                case BlockStep.Pursuit:
                    {
                        BlockStepPursuit(logicData);
                        break;
                    }
            }

            // Points the vision at the block target when there is one and at the ball otherwise,
            // after any request made by the step above.
            if (logicData.BlockTarget != null)
            {
                logicData.RequestFieldOfVision.NewRequest(logicData.BlockTarget.BodyData.Position - logicData.Player.BodyData.Position);
            }
            else
            {
                logicData.RequestFieldOfVision.NewRequest(_match.BallData.Position - logicData.Player.BodyData.Position);
            }
        }

        /// <summary>
        /// Asks the match solver to resolve a block against the target, then tells the body to
        /// block with the orientation from EvalBestBlockOrientation; always returns true.
        /// </summary>
        private bool BlockStepBlock(PlayerLogicFSMData logicData)
        {
            _match.Solver.AskResolution(logicData.Player, logicData.BlockTarget, Resolution.Block);
            var playerBlock = new EvArgPlayerBlock(EvalBestBlockOrientation(logicData));
            logicData.Player.BodyData.Send(Player.EventID.Block, playerBlock);
            return true;
        }

        /// <summary>
        /// Moves the blocker onto the line from the own ball carrier to the target; with no carrier
        /// it sends nothing.
        /// </summary>
        private bool BlockStepBlockMovement(PlayerLogicFSMData logicData)
        {
            Player playerBC = _match.GetCarrier(logicData.Player.TeamIndex);
            if (playerBC != null)
            {
                Vector3D delta = logicData.BlockTarget.BodyData.Position - playerBC.BodyData.Position;
                // A zero BlockDistRatio means stop 0.8 m short of the target: with the target 5 m
                // from the carrier the ratio is 4.2 / 5 = 0.84 and the destination lies 4.2 m from
                // the carrier.
                Point3D dest = playerBC.BodyData.Position + delta * ((logicData.BlockDistRatio != 0) ? logicData.BlockDistRatio : (delta.Length - 0.8) / delta.Length);

                var playerMbd = new EvArgPlayerMoveTo(logicData.BlockTarget.BodyData.Position, dest, Player.MoveType.PassProtect);

                logicData.Player.BodyData.Send(Player.EventID.MoveTo, playerMbd);
            }
            return true;
        }

        /// <summary>
        /// Applies the block field-of-vision settings, looks at the target and walks toward it.
        /// </summary>
        private bool BlockStepPursuit(PlayerLogicFSMData logicData)
        {
            var delta = logicData.BlockTarget.BodyData.Position - logicData.Player.BodyData.Position;
            logicData.FovParameters.Set(logicData.BlockParams.angle, logicData.BlockParams.distance, logicData.BlockParams.nbSteps);
            logicData.RequestFieldOfVision.NewRequest(delta);
            // Player position plus delta equals the target's current position, so the player heads
            // straight at where the target stands now.
            Point3D walkPoint = logicData.Player.BodyData.Position + delta;
            logicData.Player.BodyData.Send(Player.EventID.MoveTo, new EvArgPlayerMoveTo(walkPoint, logicData.MoveType));
            return true;
        }

        #endregion

        #region Return

        /// <summary>
        /// Aims at the ball position predicted six game steps before arg.time, flattened to the
        /// ground, and decides whether to go under the ball or stay away from it.
        /// </summary>
        private void OnPuntDoneReturn(PlayerLogicPuntReturnFSMData data, EvArgPlayerOpponentPass arg)
        {
            Point3D posTarget = Physic.GetPassBallPosition(_match.BallData.VInit, _match.BallData.PInit, arg.time - (_match.GameTime.GameStepInSecond * 6));
            data.PositionTarget = new Point3D(posTarget.X, posTarget.Y, 0);
            Vector3D a = _match.Teams[data.Player.TeamIndex].Direction;
            // Compares against 40 yards on the side opposite the team direction: with direction Y
            // of 1 and a predicted Y of -38 m, below -36.576 m, the returner switches to
            // AvoidBall.
            if ((a.Y > 0 && posTarget.Y < -Tools.YardToMeter(40))
                || (_match.Teams[data.Player.TeamIndex].Direction.Y < 0 && posTarget.Y > Tools.YardToMeter(40)))
            {
                data.CurrentReturnStep = ReturnStep.AvoidBall;
            }
            else
            {
                data.CurrentReturnStep = ReturnStep.MovingToPosition;
            }
        }

        /// <summary>
        /// Runs when the returner catches the ball: picks a corridor, aims 10 units ahead along the
        /// team direction via Tools.MeterToYard, starts GoToEndZone and relays the catch to
        /// teammates.
        /// </summary>
        protected virtual void OnBallReceived(PlayerLogicPuntReturnFSMData data, EvArgBallTransmition arg)
        {
            var logicPuntReturnFSM = data as PlayerLogicPuntReturnFSMData;
            // Outside the current corridor the returner heads for its center; inside it a new
            // corridor is drawn at random.
            if (logicPuntReturnFSM.Player.BodyData.Position.X < logicPuntReturnFSM.CurrentCorridor.xMin ||
                logicPuntReturnFSM.Player.BodyData.Position.X > logicPuntReturnFSM.CurrentCorridor.xMax)
            {
                logicPuntReturnFSM.PositionTarget = new Point3D(logicPuntReturnFSM.CurrentCorridor.GetCenter(), logicPuntReturnFSM.Player.BodyData.Position.Y + Tools.MeterToYard(10) * _match.Teams[logicPuntReturnFSM.Player.TeamIndex].Direction.Y, 0);
            }
            else
            {
                // The random integer is cast straight to a special-team direction to choose the
                // corridor.
                logicPuntReturnFSM.CurrentCorridor = _match.GetCorridor((Parameter_SpecialTeam_Direction)_match.Rand.RandClamped(1, 4));
                logicPuntReturnFSM.PositionTarget = new Point3D(logicPuntReturnFSM.CurrentCorridor.GetCenter(), logicPuntReturnFSM.Player.BodyData.Position.Y + Tools.MeterToYard(10) * _match.Teams[logicPuntReturnFSM.Player.TeamIndex].Direction.Y, 0);
            }
            logicPuntReturnFSM.CurrentReturnStep = ReturnStep.GoToEndZone;
            logicPuntReturnFSM.MoveType = Player.MoveType.Default;
            // Relays the same BallReceived argument to teammates, which the back-pedal state
            // handles in OnBallReceivedBack.
            _match.TeamsData[logicPuntReturnFSM.Player.TeamIndex].SendMessageToTeamMates(Player.EventID.BallReceived, arg, logicPuntReturnFSM.Player);
        }

        /// <summary>
        /// Takes the corridor from the current action argument and starts moving only if the ball
        /// is already in the punt state, otherwise waits for the punt.
        /// </summary>
        private void EnterReturn(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Return");
            var logicData = data as PlayerLogicPuntReturnFSMData;
            Parameter_SpecialTeam_Direction dir = logicData.CurrentAction.Argument1.SpecialTeamDirection;
            logicData.CurrentCorridor = _match.GetCorridor(dir);
            logicData.CurrentReturnStep = (_match.BallData.CurrentStateID == (int)PresentationStateID.Punt) ?  ReturnStep.MovingToPosition : ReturnStep.WaitingPunt;
            // The field of vision is set to 180, 5 yards and 16 steps, then pointed at the ball.
            logicData.FovParameters.Set(180, Tools.YardToMeter(5), 16);
            logicData.RequestFieldOfVision.NewRequest(_match.BallData.Position);            
        }

        /// <summary>
        /// Each logic step while returning; the reception check runs in MovingToPosition and in the
        /// default branch, so the player can catch while moving or waiting.
        /// </summary>
        private void UpdateReturn(StateMachineData data)
        {
            var logicData = data as PlayerLogicPuntReturnFSMData;
            switch (logicData.CurrentReturnStep)
            {                
                case ReturnStep.MovingToPosition:
                    {
                        // A false result from the movement call stops the player and switches to
                        // waiting at the predicted spot.
                        if (!UpdateMovementToPoint(logicData, logicData.PositionTarget))
                        {
                            logicData.Player.BodyData.Send(Player.EventID.Stop);
                            logicData.CurrentReturnStep = ReturnStep.WaitingBall;
                        }
                        // ReceivePunt is sent on every step spent inside the reception area, not
                        // just once.
                        if (IsInBallReceptionArea(logicData))
                        {
                            logicData.Player.BodyData.Send(Player.EventID.ReceivePunt);
                        }
                        break;
                    }
                case ReturnStep.GoToEndZone:
                    {
                        if (!UpdateMovementToPoint(logicData, logicData.PositionTarget))
                        {
                            // When the move returns false the GoToEndZone event moves the player
                            // from _return into the base _goToEndZone state.
                            logicData.Send(Player.EventID.GoToEndZone);
                        }                        
                        break;
                    }

                // The player stays wherever it is, with no movement and no reception check, when
                // the ball is predicted far behind.
                case ReturnStep.AvoidBall:
                    {                        
                        break;
                    }
                // Covers WaitingPunt and WaitingBall, which only check whether the ball is in
                // reach.
                default:
                    if (IsInBallReceptionArea(logicData))
                    {
                        logicData.Player.BodyData.Send(Player.EventID.ReceivePunt);
                    }
                    break;
            }
        }
        #endregion
    }
}
