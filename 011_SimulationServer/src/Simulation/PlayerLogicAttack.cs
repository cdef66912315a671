using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Media3D;
using Sanford.StateMachineToolkit;
using SimulationServer.Enums;
using SimulationServer.FootUSDebug;
using SimulationServer.Simulation.Events;
using SimulationServer.Simulation.Formula;
using SimulationServer.Structs;
using Server.Sql;
using SimulationServer.Utils;

namespace SimulationServer.Simulation
{
    /// <summary>
    /// Attack-side player logic. Every handler casts the StateMachineData it receives to
    /// PlayerLogicAttackFSMData, so the data must come from GetData. The states _pending,
    /// _executeActions, _fumble, _goToEndZone and _blockEndPlaybook, and helpers such as
    /// UpdateMovementToPoint, ExecuteFirstAction, IsInBallReceptionArea and CheckScrimmageLine, are
    /// inherited rather than declared here.
    /// </summary>
    public class PlayerLogicAttack : AbstractPlayerLogic
    {
        #region Elements

        /// <summary>
        /// Sub-steps of the pass state, held in CurrentPassStep. EnterPass starts at
        /// CollectingReceiver; UpdatePass then goes to SwitchingReceiver, which either turns the
        /// passer toward the next queued receiver (AnalysingReceiver) or returns to collecting, and
        /// a receiver scoring high enough or a forced throw ends in Pass.
        /// </summary>
        public enum PassStep
        {
            /// <summary>
            /// Waits until the look or analysis timer in Time runs out, then scores the dequeued
            /// receiver.
            /// </summary>
            AnalysingReceiver, 
            /// <summary>
            /// Takes the next queued receiver, or goes back to collecting when the queue is empty.
            /// </summary>
            SwitchingReceiver,
            /// <summary>
            /// Fills the Receivers queue from teammates currently in the field of vision.
            /// </summary>
            CollectingReceiver,
            /// <summary>
            /// Sends the real or fake throw; the player then goes to Pending or to the next
            /// playbook action.
            /// </summary>
            Pass
        }
 
        /// <summary>
        /// Sub-steps of a hand-off, held in CurrentHandOffStep: AnalysingReceiver predicts the
        /// runner's path and picks a meeting point, MovingToPosition walks there, and WaitingTarget
        /// performs the exchange once the runner is close or gives up after a timeout.
        /// </summary>
        public enum HandOffStep
        {
            AnalysingReceiver, 
            MovingToPosition,
            WaitingTarget,
        }
        
        /// <summary>
        /// Sub-steps of a receiver, held in CurrentReceiverStep and read by UpdatePassingRoute.
        /// EnterPassingRoute starts at Playbook (plain route running); OnPassDone switches the
        /// intended receiver to PlaybookAndCheck, which keeps running the route while watching the
        /// predicted landing point.
        /// </summary>
        public enum ReceiverStep
        {
            Playbook,
            PlaybookAndCheck,
            /// <summary>
            /// Walks toward PositionTarget with a two-yard tolerance, then becomes Receiving.
            /// </summary>
            MovingToBallDest,
            /// <summary>
            /// Holds still until the ball enters the reception area.
            /// </summary>
            Receiving,
        }

        /// <summary>
        /// Sub-steps of the run state in CurrentRunStep: Counter is the one-metre fake step set by
        /// OnCounterAndRun, MovingToGap heads for the point just behind the gap, and CrossingGap
        /// runs straight along the team direction once within two yards of that point.
        /// </summary>
        public enum RunStep
        {
            Counter,
            MovingToGap,
            CrossingGap,
        }

        /// <summary>
        /// Sub-steps shared by the run-block, pass-protection, screen and block states through
        /// CurrentBlockStep, so a player moving between those states keeps the step set by the
        /// previous one unless an Enter method or transition callback overwrites it; run blocking,
        /// for example, sets MovingToTarget before sending Block, and EnterBlock leaves it
        /// untouched.
        /// </summary>
        public enum BlockStep
        {
            MovingToPosition,
            ProtectQB,
            CheckingTarget,
            LookingForTarget,
            MovingToTarget,
            Blocking,
            Pursuit,
        }

        /// <summary>
        /// Sub-steps of the snapper in CurrentSnapStep. EnterSnap sets WaitingAnnouncement while
        /// the ball receiver counts down the pre-snap delay; the SnapBall broadcast calls
        /// OnSnapBall, which sets BallTransmission, the only step UpdateSnap acts on.
        /// </summary>
        public enum SnapStep
        {
            WaitingAnnouncement,
            WaitPreSnap,
            BallTransmission,
        }

        /// <summary>
        /// Pairs a receiver job with a score; CompareTo orders larger values first, so List.Sort on
        /// these puts the best-scored receiver at index 0.
        /// </summary>
        public struct ReceiverAndValue : IComparable<ReceiverAndValue>
        {
            public PlayerJob receiver;
            public float value;

            public int CompareTo(ReceiverAndValue receiverAndValue)
            {
                // Subtracting this value from the other one gives descending order: this = 3 and
                // other = 5 give dif 2 and return 1, placing 3 after 5; equal values return 0.
                double dif = receiverAndValue.value - value;
                if (dif > 0)
                    return 1;
                if (dif < 0)
                    return -1;
                return 0;
            }

            public ReceiverAndValue(PlayerJob receiver, float value)
            {
                this.receiver = receiver;
                this.value = value;
            }
        }

        /// <summary>
        /// One predicted sample of a runner: where it will be and how many seconds after the start
        /// of the prediction. It is a class so GetTimeAtLength can write the final position and
        /// time of a leg into an instance the caller holds and reads back.
        /// </summary>
        class ReceiverInfo
        {
            public Point3D position;
            public float time;
        }

        #endregion

        #region Members
        #region States
        /// <summary>
        /// The states wired in the constructor. The other states named in the transitions below are
        /// inherited.
        /// </summary>
        protected State _annoucing;
        protected State _rollOut;
        protected State _optionPlay;
        protected State _passingRoute;
        protected State _pass;
        protected State _pitch;
        protected State _handOff;
        protected State _snap;
        /// <summary>
        /// Entered by the ball receiver when the snapper sends AnnounceSnap; it counts down the
        /// match pre-snap delay.
        /// </summary>
        protected State _snapAnnoucement;
        /// <summary>
        /// State of the player taking the snap until the ball is in hand.
        /// </summary>
        protected State _receiveSnap;
        protected State _run;
        protected State _block;
        protected State _runBlock;
        protected State _passProtection;
        protected State _screen;
        protected State _nextToQB;
        protected State _wait;
        protected State _backPedal;
        protected State _motion;
        protected State _shift;
        #endregion
        #endregion

        /// <summary>
        /// Builds each State with its id, enter handler, exit handler and update handler; only
        /// _pass has an exit handler, which clears the pass flag on the field-of-vision parameters.
        /// DefineTransition names one source state, DefineTransitions a list of sources sharing one
        /// target and callback, and the internal variants run a callback while the player stays in
        /// the listed state. An event has an effect in a state only if one of these tables lists
        /// that state for it.
        /// </summary>
        public PlayerLogicAttack(Match match) : base(match)
        {
            _annoucing = new State((int)StateID.Announcing, EnterAnnouncement, null, UpdateAnnouncement);
            _snap = new State((int)StateID.Snap, EnterSnap, null, UpdateSnap);
            _receiveSnap = new State((int)StateID.ReceiveSnap, EnterReceiveSnap, null, UpdateReceiveSnap);
            _snapAnnoucement = new State((int)StateID.AnnounceSnap, EnterSnapAnnouncement, null, UpdateSnapAnnouncement);
            _rollOut = new State((int)StateID.RollOut, EnterRollOut, null, UpdateRollOut);
            _optionPlay = new State((int)StateID.OptionPlay, EnterOptionPlay, null, UpdateOptionPlay);
            _passingRoute = new State((int)StateID.PassingRoute, EnterPassingRoute, null, UpdatePassingRoute);
            _pass = new State((int)StateID.Pass, EnterPass, ExitPass, UpdatePass);
            _pitch = new State((int)StateID.Pitch, EnterPitch, null, UpdatePitch);
            _handOff = new State((int)StateID.HandOff, EnterHandOff, null, UpdateHandOff);
            _run = new State((int)StateID.Run, EnterRun, null, UpdateRun);
            _block = new State((int)StateID.Block, EnterBlock, null, UpdateBlock);
            _runBlock = new State((int)StateID.RunBlock, EnterRunBlock, null, UpdateRunBlock);
            _passProtection = new State((int)StateID.PassProtection, EnterPassProtection, null, UpdatePassProtection);
            _screen = new State((int)StateID.Screen, EnterScreen, null, UpdateScreen);
            _nextToQB = new State((int)StateID.NextToQB, EnterNextToQB, null, UpdateNextToQB);
            _wait = new State((int)StateID.Wait, EnterWait, null, UpdateWait);
            _backPedal = new State((int)StateID.BackPedal, EnterBackPedal, null, UpdateBackPedal);
            _motion = new State((int)StateID.Motion, EnterMotion, null, UpdateMotion);
            _shift = new State((int)StateID.Shift, EnterShift, null, UpdateShift);

            // Announcing only takes a player out of _pending; the announcement itself then runs
            // inside _annoucing.
            DefineTransition(Player.EventID.Announcing, _pending, _annoucing, null);
            // SnapDone keeps the player in _executeActions and just runs OnSnapDone.
            DefineTransition(Player.EventID.SnapDone, _executeActions, _executeActions, OnSnapDone);
            DefineTransition(Player.EventID.Snap, _executeActions, _snap, null);
            // AnnounceSnap is accepted both before and after actions start executing, since the
            // snapper sends it to the receiver from EnterSnap.
            DefineTransition(Player.EventID.AnnounceSnap, _pending, _snapAnnoucement, null);
            DefineTransition(Player.EventID.AnnounceSnap, _executeActions, _snapAnnoucement, null);
            // Motion and shift are pre-snap moves, so they start only from _executeActions or
            // _pending.
            DefineTransitions(Player.EventID.Motion, null, _motion, new[] { _executeActions, _pending });
            DefineTransitions(Player.EventID.Shift, null, _shift, new[] { _executeActions, _pending });
            // RunBlockPush goes straight to _block rather than _runBlock: OnRunBlockPush sets no
            // point to walk to and picks LookingForTarget or MovingToTarget directly.
            DefineTransitions(Player.EventID.RunBlockPush, OnRunBlockPush, _block, new[] { _executeActions, _snap, _pending });
            // Pull, near and lead share _runBlock; their callbacks differ only in the block point
            // and vision cone stored in BlockParams before EnterRunBlock reads them.
            DefineTransitions(Player.EventID.RunBlockPull, OnRunBlockPull, _runBlock, new[] { _executeActions, _snap, _pending });
            DefineTransitions(Player.EventID.RunBlockNear, OnRunBlockNear, _runBlock, new[] { _executeActions, _snap, _pending });
            DefineTransitions(Player.EventID.RunBlockLead, OnRunBlockLead, _runBlock, new[] { _executeActions, _snap, _pending });
            DefineTransitions(Player.EventID.PassProtect, null, _passProtection, new[] { _executeActions, _snap, _pending });
            DefineTransitions(Player.EventID.Screen, null, _screen, new[] { _executeActions, _snap, _pending });
            // Block is the common destination of every blocking flavour, itself included, so run
            // blockers, pass protectors and screen blockers all end in UpdateBlock once they have
            // a target.
            DefineTransitions(Player.EventID.Block, null, _block, new[] { _executeActions, _snap, _pending, _runBlock, _passProtection, _screen, _wait, _annoucing, _block });
            // From these states BlockEndPlaybook leaves the playbook; in _screen and _block the
            // same event is handled internally instead and only changes IsAttackBlock.
            DefineTransitions(Player.EventID.BlockEndPlaybook, OnBlockEndPlaybook, _blockEndPlaybook, new[] { _executeActions, _snap, _pending, _passProtection, _wait, _annoucing, _passingRoute, _fumble });
            DefineTransitions(Player.EventID.NextToQB, null, _nextToQB, new[] { _executeActions, _pending });
            // Back pedal may follow the snap, a hand-off, a pitch or a wait; option play and roll
            // out may also follow a back pedal.
            DefineTransitions(Player.EventID.BackPedal, null, _backPedal, new[] { _executeActions, _receiveSnap, _handOff, _pitch, _wait });
            DefineTransitions(Player.EventID.OptionPlay, OnStartRouteQB, _optionPlay, new[] { _executeActions, _receiveSnap, _handOff, _pitch, _wait, _backPedal });
            DefineTransitions(Player.EventID.RollOut, OnStartRouteQB, _rollOut, new[] { _executeActions, _receiveSnap, _handOff, _pitch, _wait, _backPedal, _rollOut });
            DefineTransitions(Player.EventID.PassingRoute, OnStartRoute, _passingRoute, new[] { _executeActions, _wait, _backPedal, _rollOut });
            // QBRun leaves a pass, hand-off or pitch; OnQBRun casts args[0] to EvArgPlayerMoveTo,
            // so every sender must attach a destination.
            DefineTransitions(Player.EventID.QBRun, OnQBRun, _run, new[] { _pass, _handOff, _pitch });
            // OnRun and OnCounterAndRun read the gap from CurrentAction, which must be the RUN or
            // COUNTER_AND_RUN action that triggered them.
            DefineTransitions(Player.EventID.Run, OnRun, _run, new[] { _executeActions, _wait, _receiveSnap, _backPedal });
            DefineTransitions(Player.EventID.CounterAndRun, OnCounterAndRun, _run, new[] { _executeActions, _wait });
            // Every ball-transmission event is accepted from the same list, which includes _pass,
            // _pitch and _handOff themselves, so one throw or fake can be followed directly by
            // another.
            DefineTransitions(Player.EventID.Pass, OnPass, _pass, new[] { _executeActions, _rollOut, _optionPlay, _backPedal, _receiveSnap, _wait, _handOff, _pitch, _pass });
            DefineTransitions(Player.EventID.PassTimed, OnPassTimed, _pass, new[] { _executeActions, _rollOut, _optionPlay, _backPedal, _receiveSnap, _wait, _handOff, _pitch, _pass });
            DefineTransitions(Player.EventID.PassPriority, OnPassPriority, _pass, new[] { _executeActions, _rollOut, _optionPlay, _backPedal, _receiveSnap, _wait, _handOff, _pitch, _pass });
            DefineTransitions(Player.EventID.FakePass, OnFakePass, _pass, new[] { _executeActions, _rollOut, _optionPlay, _backPedal, _receiveSnap, _wait, _handOff, _pitch, _pass });
            DefineTransitions(Player.EventID.Pitch, null, _pitch, new[] { _executeActions, _rollOut, _optionPlay, _backPedal, _receiveSnap, _wait, _handOff, _pitch, _pass });
            DefineTransitions(Player.EventID.HandOff, null, _handOff, new[] { _executeActions, _rollOut, _optionPlay, _backPedal, _receiveSnap, _wait, _handOff, _pitch, _pass });
            // GoToEndZone is sent after a catch outside the run state and when a QB route ends
            // with no playbook action left.
            DefineTransitions(Player.EventID.GoToEndZone, OnGoToEndZone, _goToEndZone, new[] { _executeActions, _rollOut, _optionPlay, _backPedal, _receiveSnap, _passingRoute, _run, _runBlock, _wait, _passProtection, _screen, _block });
            DefineTransitions(Player.EventID.Wait, null, _wait, new[] { _executeActions, _receiveSnap });
            DefineTransitions(Player.EventID.ReceiveSnap, null, _receiveSnap, new[] { _executeActions, _pending, _wait, _snapAnnoucement });
            // Pending is where a player goes right after releasing the ball, and where
            // announcements, snap announcements, motion and shift start from.
            DefineTransitions(Player.EventID.Pending, null, _pending, new[] { _rollOut, _optionPlay, _passingRoute, _pass, _pitch, _handOff, _snap, _receiveSnap, _run, _wait, _backPedal, _block, _annoucing, _snapAnnoucement, _shift, _motion });
            // ExecuteActions is sent when a motion, shift, back pedal, snap or similar finishes,
            // handing control back to _executeActions.
            DefineTransitions(Player.EventID.ExecuteActions, null, _executeActions, new[] { _annoucing, _nextToQB, _rollOut, _optionPlay, _passingRoute, _pass, _pitch, _handOff, _snap, _receiveSnap, _run, _wait, _backPedal, _block, _annoucing, _snapAnnoucement, _shift, _motion });
            // A fumble can interrupt nearly every state, including _goToEndZone and
            // _blockEndPlaybook.
            DefineTransitions(Player.EventID.Fumble, null, _fumble, new[] { _rollOut, _optionPlay, _backPedal, _pass, _pitch, _handOff, _blockEndPlaybook, _wait, _pending, _run, _receiveSnap, _goToEndZone, _passingRoute, _executeActions, _passProtection, _screen, _block, _runBlock, _nextToQB });

            // AnnouncingPlayer removes an opponent another player has announced from this player's
            // list, and ReAnnouncing lets a waiting announcer choose again.
            DefineInternalTransition(Player.EventID.AnnouncingPlayer, _annoucing, OnAnnouncement);
            DefineInternalTransition(Player.EventID.ReAnnouncing, _annoucing, OnReAnnounce);
            // A teammate claiming an opponent through PassProtectIgnore makes this protector skip
            // that opponent.
            DefineInternalTransition(Player.EventID.PassProtectIgnore, _passProtection, OnIgnoreTarget);
            // CanBlock and CanAssist assign BlockTarget in every blocking state; CanBlock
            // overrides an assist target, CanAssist only fills an empty slot.
            DefineInternalTransitions(Player.EventID.CanBlock, OnBlockTarget, new[] { _passProtection, _runBlock, _screen, _block });
            DefineInternalTransitions(Player.EventID.CanAssist, OnAssistTarget, new[] { _passProtection, _runBlock, _screen, _block });
            // SnapBall reaches the snapper while it sits in _snap and switches it to ball
            // transmission.
            DefineInternalTransition(Player.EventID.SnapBall, _snap, OnSnapBall);
            // Tackle notifications are handled in place by OnTackle in every state of this logic,
            // _fumble included.
            DefineInternalTransitions(Player.EventID.YourFuckingAssIsTackled, OnTackle, new[] { _rollOut, _optionPlay, _backPedal, _pass, _pitch, _handOff, _blockEndPlaybook, _wait, _pending, _run, _receiveSnap, _goToEndZone, _passingRoute, _executeActions, _passProtection, _screen, _block, _runBlock, _nextToQB, _fumble });
            // ReceiveSnap is both the external event that moves the receiver into _receiveSnap
            // and, once there, an internal one whose EvArgPlayerBallTransmission carries the
            // failed flag.
            DefineInternalTransitions(Player.EventID.ReceiveSnap, OnReceiveSnap, new[] { _receiveSnap });
            // Hand-off and pitch receptions only raise flags here; the Update methods of these
            // states deliver the ball to the body once the player is inside the reception area.
            DefineInternalTransitions(Player.EventID.ReceiveHandOff, OnReceiveHandOff, new[] { _executeActions, _wait, _run, _nextToQB, _passingRoute });
            DefineInternalTransitions(Player.EventID.ReceivePitch, OnReceivePitch, new[] { _executeActions, _wait, _run, _nextToQB, _passingRoute });
            // PassDone reaches the intended receiver in any of these states and turns on
            // ReceivingPass and the landing-point target.
            DefineInternalTransitions(Player.EventID.PassDone, OnPassDone, new[] { _wait, _run, _nextToQB, _passingRoute, _passProtection, _runBlock, _block });
            // BallReceived arrives once the ball is held; OnBallReceived branches on the current
            // state.
            DefineInternalTransitions(Player.EventID.BallReceived, OnBallReceived, new[] { _passingRoute, _pending, _rollOut, _optionPlay, _backPedal, _pitch, _handOff, _wait, _pending, _run, _receiveSnap, _passProtection, _screen, _block });
            // Inside _screen and _block, BlockEndPlaybook only ends pass-block mode instead of
            // changing state.
            DefineInternalTransitions(Player.EventID.BlockEndPlaybook, OnEndPlaybookInBlock, new[] { _screen, _block });
        }

        /// <summary>
        /// Supplies the per-player data type that every handler in this class casts to.
        /// </summary>
        public override PlayerLogicFSMData GetData(Player player)
        {
            return new PlayerLogicAttackFSMData(player);
        }

        /// <summary>
        /// Uses Constant.RouteCheckDistance as the arrival tolerance for MOVE_TO points.
        /// </summary>
        private bool UpdateMovementRouteActionAttack(PlayerLogicAttackFSMData logicData)
        {
            return UpdateMovementRouteActionAttack(logicData, Constant.RouteCheckDistance);
        }

        /// <summary>
        /// Runs one tick of the route queue in RouteActions and returns false only once the queue
        /// is exhausted. The first part executes CurrentRouteAction unless GoNextRouteAction is
        /// set; the second part, reached when an action finished this tick or a route was just
        /// loaded with GoNextRouteAction already true, dequeues and prepares the next action. A
        /// finished action is therefore replaced in the same tick, and the new one first executes
        /// on the following tick.
        /// </summary>
        private bool UpdateMovementRouteActionAttack(PlayerLogicAttackFSMData logicData, float targetDistanceMax)
        {
            // The movement helpers read directions evaluated by an earlier field-of-vision
            // request, so an Enter method must issue one before the first tick.
            if (logicData.DirectionEvalList.Count == 0)
                throw new InvalidOperationException("logicData.DirectionEvalList is empty, please call logicData.RequestFieldOfVision.NewRequest in the EnterState() method.");

            if (logicData.GoNextRouteAction == false)
            {
                // InCut is cleared on every executing tick and set only on the tick a new action
                // is dequeued, so it is true for one tick per cut.
                logicData.InCut = false;
                switch (logicData.CurrentRouteAction.Action)
                {
                    // MIRROR copies MirrorTarget's current heading each tick.
                    case Route_Actions_Type.MIRROR:
                        ExecuteMirror(logicData);
                        break;

                    // CATCHING finishes on its first executed tick; its effect is the Catching
                    // event sent when it was dequeued.
                    case Route_Actions_Type.CATCHING:
                        logicData.GoNextRouteAction = true;
                        break;

                    case Route_Actions_Type.CONTINUE:
                        {
                            var directionTarget = logicData.DirectionTarget;

                            // Past Field.BorderLimit the runner is bent toward the team direction.
                            // limitFactor is how far past the limit it is, as a share of the band
                            // between BorderLimit and FieldWidth. Below 0.1 the stored heading is
                            // blended, e.g. 0.05 gives 0.95 × old heading + 0.05 × team direction,
                            // and because it is written back the bend compounds over ticks; from
                            // 0.1 on the runner goes straight upfield this tick without changing
                            // the stored heading.
                            if (Math.Abs(logicData.Player.BodyData.Position.X) > Field.BorderLimit)
                            {
                                var limitFactor = (Math.Abs(logicData.Player.BodyData.Position.X) - Field.BorderLimit) / (Field.FieldWidth - Field.BorderLimit);
                                if (limitFactor < 0.1)
                                {
                                    logicData.DirectionTarget = (1 - limitFactor) * logicData.DirectionTarget + limitFactor * logicData.GetTeam(_match).Direction;
                                    directionTarget = logicData.DirectionTarget;
                                }
                                else
                                {
                                    directionTarget = logicData.GetTeam(_match).Direction;
                                }
                            }

                            // Looks 1.5 units ahead along the facing; if that point is at or
                            // beyond half the field length, the current action becomes MIRROR on
                            // QB number 1 instead of running off the end of the field, and no move
                            // is made this tick.
                            Point3D goal = logicData.Player.BodyData.Position + logicData.Player.BodyData.Direction * 1.5;
                            if (Math.Abs(goal.Y) >= Constant.FieldLengthHalf)
                            {
                                var playerJob = new PlayerJob(Player_Type.QB, 1);
                                var player = logicData.GetTeam(_match).PlayerAndJob[playerJob];
                                logicData.MirrorTarget = player;
                                logicData.CurrentRouteAction.Action = Route_Actions_Type.MIRROR;
                                break;
                            }

                            // The move request is made with MoveType Continue.
                            logicData.MoveType = Player.MoveType.Continue;
                            UpdateMovementToDirection(logicData, directionTarget);
                            break;
                        }
                    // The wait counts down only while the body is fully stopped, so braking does
                    // not use it up; the action ends once stopped with Time at or below zero.
                    // Example: Time 0.3 and a 0.1 s logic step end around the fourth stopped tick.
                    case Route_Actions_Type.STOP_AND_WAIT:
                        if (logicData.Player.BodyData.Speed == 0 && logicData.Time <= 0)
                            logicData.GoNextRouteAction = true;
                        else if (logicData.Player.BodyData.Speed == 0)
                            logicData.Time -= _match.GameTime.LogicGameStepInSecond;
                        break;

                    // MOVE_TO and FAKE_MOVE_TO finish within targetDistanceMax of the argument
                    // point; the finish falls through to the second part, so the next action is
                    // loaded in the same tick.
                    case Route_Actions_Type.MOVE_TO:
                    case Route_Actions_Type.FAKE_MOVE_TO:
                        if (CheckPoint(logicData.Player.BodyData.Position, logicData.CurrentRouteAction.Argument.Position, targetDistanceMax))
                        {
                            logicData.GoNextRouteAction = true;
                            break;
                        }

                        // Same end-of-field guard as CONTINUE: a leg that would take the player
                        // out over the end line turns into mirroring QB number 1.
                        var goal1 = logicData.Player.BodyData.Position + logicData.Player.BodyData.Direction * 1.5;
                        if (Math.Abs(goal1.Y) >= Constant.FieldLengthHalf)
                        {
                            var playerJob = new PlayerJob(Player_Type.QB, 1);
                            var player = logicData.GetTeam(_match).PlayerAndJob[playerJob];
                            logicData.MirrorTarget = player;
                            logicData.CurrentRouteAction.Action = Route_Actions_Type.MIRROR;
                            break;
                        }

                        // Steers toward the point with the move type chosen when this action was
                        // dequeued (Default or Fake).
                        UpdateMovementToPoint(logicData, logicData.CurrentRouteAction.Argument.Position);
                        break;
                }
            }
            
            if (logicData.GoNextRouteAction == true)
            {
                // Each case prepares what its execution branch above expects on the following
                // tick.
                if (logicData.RouteActions.Count > 0)
                {
                    logicData.CurrentRouteAction = logicData.RouteActions.Dequeue();
                    logicData.GoNextRouteAction = false;
                    logicData.InCut = true;

                    switch (logicData.CurrentRouteAction.Action)
                    {
                        // Loads the wait duration and brakes; the countdown starts once speed
                        // reaches zero.
                        case Route_Actions_Type.STOP_AND_WAIT:
                            logicData.Time = logicData.CurrentRouteAction.Argument.Time;
                            logicData.Player.BodyData.Send(Player.EventID.Stop);
                            break;
                        // Switches the body to the route catching move.
                        case Route_Actions_Type.CATCHING:
                            logicData.MoveType = Player.MoveType.RouteCatching;
                            logicData.Player.BodyData.Send(Player.EventID.Catching, new EvArgPlayerMoveType(logicData.MoveType));
                            break;
                        // Fake and real legs differ only in move type; both aim the field of
                        // vision at the new point so DirectionEvalList covers the leg.
                        case Route_Actions_Type.FAKE_MOVE_TO:
                            logicData.MoveType = Player.MoveType.Fake;
                            logicData.RequestFieldOfVision.NewRequest(logicData.CurrentRouteAction.Argument.Position);
                            break;
                        case Route_Actions_Type.MOVE_TO:
                            logicData.MoveType = Player.MoveType.Default;
                            logicData.RequestFieldOfVision.NewRequest(logicData.CurrentRouteAction.Argument.Position);
                            break;
                        // CONTINUE keeps the current facing but never backward: if the facing's Y
                        // opposes the team direction, Y is flipped. Example: facing (0.6, -0.8)
                        // with team direction Y = +1 gives a product of -0.8, so the target
                        // becomes (0.6, 0.8, 0).
                        case Route_Actions_Type.CONTINUE:
                            {
                                logicData.DirectionTarget = logicData.Player.BodyData.Direction;
                                if (logicData.Player.BodyData.Direction.Y * logicData.GetTeam(_match).Direction.Y < 0)
                                    logicData.DirectionTarget = new Vector3D(logicData.Player.BodyData.Direction.X, -logicData.Player.BodyData.Direction.Y, 0);
                                break;
                            }

                        // MIRROR always follows QB number 1 of the own team.
                        case Route_Actions_Type.MIRROR:
                            {
                                var playerJob = new PlayerJob(Player_Type.QB, 1);
                                var player = logicData.GetTeam(_match).PlayerAndJob[playerJob];
                                logicData.MirrorTarget = player;
                                break;
                            }

                        // Any other route action type ends the tick with an exception.
                        default:
                            logicData.GoNextRouteAction = true;
                            throw new Exception("Unavailable command in movement !!");
                    }
                }
                else
                {
                    // With no action left, run and passing-route players brake; RollOut and
                    // OptionPlay react to the false result by starting the next playbook action.
                    if (logicData.CurrentStateID == (int)StateID.Run || logicData.CurrentStateID == (int)StateID.PassingRoute)
                        logicData.Player.BodyData.Send(Player.EventID.Stop);

                    // A null CurrentRouteAction also tells EvalPositionInRoute that no action is
                    // in progress.
                    logicData.CurrentRouteAction = null;
                    return false;
                }
            }

            // True also covers the tick on which a new action was just dequeued.
            return true;
        }

        /// <summary>
        /// Mirrors only while MirrorTarget's body is in the MoveTo state; any other body state
        /// makes this player stop. Every place that selects MIRROR sets MirrorTarget first.
        /// </summary>
        private void ExecuteMirror(PlayerLogicAttackFSMData logicData)
        {
            if ((PlayerBodyFSM.StateID)logicData.MirrorTarget.BodyData.CurrentState.stateID == PlayerBodyFSM.StateID.MoveTo)
            {
                Vector3D directionToGo = logicData.MirrorTarget.BodyData.Direction;
                UpdateMovementToDirection(logicData, directionToGo);
            }
            else
                logicData.Player.BodyData.Send(Player.EventID.Stop);
        }

        /// <summary>
        /// Steps one unit along the best-evaluated direction and re-requests vision toward the
        /// wanted direction. The first DirectionEvalList entry is used unless the player is moving
        /// and that entry turns more than 100° away from the heading; then an entry within 10° of
        /// the heading whose evaluation is within 0.8 of the first is preferred, avoiding sharp
        /// reversals for small gains. Example: heading +X, first entry at 150° scoring 5.0, another
        /// at 4° scoring 4.5: the second wins. Always returns true.
        /// </summary>
        private bool UpdateMovementToDirectionAttack(PlayerLogicAttackFSMData logicData, Vector3D direction)
        {
            if (logicData.DirectionEvalList.Count == 0)
                throw new InvalidOperationException("logicData.DirectionEvalList is empty, please call logicData.RequestFieldOfVision.NewRequest in the EnterState() method.");

            Vector3D currentDirection = logicData.Player.BodyData.Direction;
            DirectionEval selectedEval = logicData.DirectionEvalList.First();
            // Vector3D.AngleBetween returns degrees, so 100 and 10 are degree thresholds.
            if (logicData.Player.BodyData.Speed > 0 && Math.Abs(Vector3D.AngleBetween(currentDirection, selectedEval.direction)) > 100)
            {
                foreach (DirectionEval eval in logicData.DirectionEvalList)
                {
                    if (Math.Abs(Vector3D.AngleBetween(currentDirection, eval.direction)) < 10 && Math.Abs(selectedEval.evaluation - eval.evaluation) < 0.8)
                    {
                        selectedEval = eval;
                        break;
                    }
                }
            }

            Vector3D directionToGo = selectedEval.direction;
            // Normalised so the move point is exactly one unit ahead whatever the stored
            // direction's length.
            directionToGo.Normalize();
            Point3D moveToPoint = logicData.Player.BodyData.Position + directionToGo;
            EvArgPlayerMoveTo evArgMoveTo = new EvArgPlayerMoveTo(moveToPoint, logicData.MoveType);
            logicData.Player.BodyData.Send(Player.EventID.MoveTo, evArgMoveTo);
            // The new request uses the caller's direction, not the chosen one, so the next
            // evaluation stays centred on the goal.
            logicData.RequestFieldOfVision.NewRequest(direction);
            return true;
        }

        /// <summary>
        /// Handles the two special move types and defers the rest to the base. BackPedal moves
        /// along direction but looks the opposite way; direction is a struct copy, so negating it
        /// does not affect the caller. AvoidOpponent moves without a new vision request, so the
        /// passer keeps scanning where it was looking. The result is always true, so
        /// BlockStepMoveToPosition, which returns its negation, reports false while moving.
        /// </summary>
        public override bool UpdateMovementToDirection(PlayerLogicFSMData logicData, Vector3D direction)
        {
            switch (logicData.MoveType)
            {
                case Player.MoveType.BackPedal:
                    {
                        // The move point is position + direction without normalising, so it lies
                        // as far away as direction is long.
                        Point3D moveToPoint = logicData.Player.BodyData.Position + direction;
                        EvArgPlayerMoveTo evArgMoveTo = new EvArgPlayerMoveTo(moveToPoint, logicData.MoveType);
                        logicData.Player.BodyData.Send(Player.EventID.MoveTo, evArgMoveTo);
                        direction.Negate();
                        logicData.RequestFieldOfVision.NewRequest(direction);
                        break;
                    }
                case Player.MoveType.AvoidOpponent:
                    {
                        Point3D moveToPoint = logicData.Player.BodyData.Position + direction;
                        EvArgPlayerMoveTo evArgMoveTo = new EvArgPlayerMoveTo(moveToPoint, logicData.MoveType);
                        logicData.Player.BodyData.Send(Player.EventID.MoveTo, evArgMoveTo);
                        break;
                    }
                default:
                    base.UpdateMovementToDirection(logicData, direction);
                    break;
            }
            return true;
        }
        
        /// <summary>
        /// Rolls whether a throw over PassDistance, converted to yards for the formula, is
        /// accurate. The precision chance is capped at Constant.PassSuccessPercentageClampedValue
        /// and compared with an integer draw from RandClamped(0, 100). On success it returns an
        /// error magnitude that grows as the draw nears the chance, capped by the distance and by
        /// 2.5; on failure it returns -1. Example: chance 80, draw 40, distance 10 give min(10,
        /// 2.5) × 40 / 80 = 1.25.
        /// </summary>
        private float PassSuccessed(PlayerLogicAttackFSMData logicData, float distance)
        {
            // The score difference is own team minus opponent, so a trailing team passes a
            // negative value.
            float chanceOfSuccess = _match.Formula.GetPassPrecisionChance(logicData.Player, _match.Scores[logicData.Player.TeamIndex] - _match.Scores[logicData.Player.OpponentIndex], logicData.Player.IsPro, Tools.MeterToYard(logicData.PassDistance)).Value;
            chanceOfSuccess = Math.Min(chanceOfSuccess, Constant.PassSuccessPercentageClampedValue);
            int randomMarch = _match.Rand.RandClamped(0, 100);
            AddEvent(logicData.Player, "try pass rand :" + randomMarch.ToString("#.00") + " chance " + chanceOfSuccess.ToString("#.00"));
            if (randomMarch <= chanceOfSuccess)
                return Math.Min(distance, 2.5f) * (randomMarch / chanceOfSuccess);
            return -1;
        }

        /// <summary>
        /// Simulates a straight run of distance along directionInfos in steps of deltaTime,
        /// accelerating through Physic.GetMovementSpeed, and appends a sample for each step whose
        /// absolute time (timeInfos plus run time) lies in [minDelay, maxDelay]. The last position
        /// and time go into receiverInfoLast and the last speed into currentSpeed, so the caller
        /// can chain legs. Returns true when the distance is covered, false once time passes
        /// maxDelay. A distance of zero or less leaves receiverInfoLast untouched and returns true.
        /// </summary>
        bool GetTimeAtLength(List<ReceiverInfo> receiverInfos, ReceiverInfo receiverInfoLast, Vector3D directionInfos, Point3D positionInfos, float timeInfos, 
            float minDelay, float maxDelay,  float t10Yards, float v40Yards, 
            float distance, float deltaTime, ref float currentSpeed, float speedPercentPrecision)
        {
            float receiverTime = 0;
            float currentDistance = 0;

            while (currentDistance < distance)
            {
                receiverTime += deltaTime;
                // speedPercentPrecision degrades the runner: at 0.9 the ten-yard time grows by 10%
                // (t10 × 1.1) and top speed drops to 90%; at 1 or more t10 is unchanged and v40 is
                // multiplied by the value, so 2.0 doubles it.
                currentSpeed = Physic.GetMovementSpeed(t10Yards + (1 - Math.Min(1.0f, speedPercentPrecision)) * t10Yards, v40Yards * speedPercentPrecision, currentSpeed, deltaTime);
                currentDistance += currentSpeed * deltaTime;
                // The position is recomputed from the leg start and the total distance covered so
                // far.
                receiverInfoLast.position = positionInfos + directionInfos * currentDistance;
                receiverInfoLast.time = timeInfos + receiverTime;

                if (timeInfos + receiverTime >= minDelay && timeInfos + receiverTime <= maxDelay)
                {
                    receiverInfos.Add(new ReceiverInfo { position = receiverInfoLast.position, time = receiverInfoLast.time });
                }

                // Passing maxDelay mid-leg means the leg cannot finish inside the window.
                if (timeInfos + receiverTime > maxDelay)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Extends motion straight along directionInfos from timeInfos until maxDelay, appending
        /// samples inside the window. currentSpeed and positionInfos are value parameters, so only
        /// the list carries results back; the returned point is default(Point3D).
        /// </summary>
        Point3D GetPositionAtTime(List<ReceiverInfo> receiverInfos, Vector3D directionInfos, Point3D positionInfos, float timeInfos,
            float minDelay, float maxDelay, float t10Yards, float v40Yards, 
            float deltaTime, float currentSpeed, float speedPercentPrecision)
        {
            float receiverTime = 0;

            while (timeInfos + receiverTime < maxDelay)
            {
                receiverTime += deltaTime;
                currentSpeed = Physic.GetMovementSpeed(t10Yards + (1 - Math.Min(1.0f, speedPercentPrecision)) * t10Yards, v40Yards * speedPercentPrecision, currentSpeed, deltaTime);
                // Unlike GetTimeAtLength, the position here accumulates step by step.
                positionInfos += directionInfos * currentSpeed * deltaTime;

                if (timeInfos + receiverTime >= minDelay && timeInfos + receiverTime <= maxDelay)
                {
                    receiverInfos.Add(new ReceiverInfo { position = positionInfos, time = timeInfos + receiverTime});
                }
            }
            return default(Point3D);
        }

        /// <summary>
        /// Predicts where a runner will be over the next delay seconds for a pitch or hand-off,
        /// filling receiverInfos with samples from time 0 to delay. It first accounts for standing
        /// still (no action yet, or a WAIT), then for a run to the gap of the current or next RUN /
        /// COUNTER_AND_RUN action, including the 45° fake leg of a counter, and otherwise extends
        /// the present motion. Always returns true; speedPercentPrecision is fixed at 0.9 here.
        /// </summary>
        bool EvalPositionForBallTransmission(List<ReceiverInfo> receiverInfos, Player receiver, float delay)
        {
            var positionInfos = receiver.BodyData.Position;
            var directionInfos = receiver.BodyData.Direction;
            var speedInfos = receiver.BodyData.Speed;

            float timeInfos = 0;
            float minDelay = 0;
            float maxDelay = delay;
            Vector3D goalActionDirection = new Vector3D();
            Vector3D goalDirection = new Vector3D();
            float speedPercentPrecision = 0.9f;

            if (receiver.LogicData.CurrentAction == null || receiver.LogicData.CurrentAction.Action == PlaybookAction.WAIT)
            {
                // Standing time is the remaining reaction time when no action has started, or the
                // remaining wait; a queued WAIT right after adds its duration. Example: Time 0.4
                // with a queued 0.6 s WAIT gives 1.0 s of samples at the present position.
                float waitTime = receiver.LogicData.CurrentAction == null ? receiver.LogicData.TimeReactivity : receiver.LogicData.Time;
                if (receiver.LogicData.Actions.Count > 0 && receiver.LogicData.Actions.Peek().Action == PlaybookAction.WAIT)
                {
                    waitTime += receiver.LogicData.Actions.Peek().Argument1.Time;
                }

                float limit = timeInfos + waitTime;
                // Standing samples are spaced by the logic step, while the running legs below use
                // GameStepInSecond.
                while (timeInfos < limit)
                {
                    if (timeInfos >= minDelay && timeInfos <= maxDelay)
                    {
                        receiverInfos.Add(new ReceiverInfo { position = positionInfos, time = timeInfos });
                    }
                    // When standing alone fills the whole window there is nothing more to predict.
                    if (timeInfos >= maxDelay)
                    {
                        return true;
                    }
                    timeInfos += _match.GameTime.LogicGameStepInSecond;
                }
            }

            if (receiver.LogicData.CurrentAction != null &&
                (receiver.LogicData.CurrentAction.Action == PlaybookAction.RUN || receiver.LogicData.CurrentAction.Action == PlaybookAction.COUNTER_AND_RUN))
            {
                // Kept unnormalised because its length is the leg distance used below.
                goalActionDirection = _match.Gap((int)receiver.LogicData.CurrentAction.Argument1.Gap) - receiver.BodyData.Position;
                if (receiver.LogicData.CurrentAction.Action == PlaybookAction.COUNTER_AND_RUN)
                {
                    // Vector.AngleBetween gives a signed angle in degrees from the goal vector to
                    // +X; 90° or more selects which way Tools.Rotate45 turns the counter step.
                    double angle = Vector.AngleBetween(new Vector(goalActionDirection.X, goalActionDirection.Y), new Vector(1, 0));
                    goalDirection = Tools.Rotate45(goalActionDirection, angle >= 90);
                    goalDirection.Normalize();
                }
            }
            else if (receiver.LogicData.Actions.Count > 0)
            {
                if (receiver.LogicData.Actions.Peek().Action == PlaybookAction.RUN || receiver.LogicData.Actions.Peek().Action == PlaybookAction.COUNTER_AND_RUN)
                {
                    goalActionDirection = _match.Gap((int)receiver.LogicData.Actions.Peek().Argument1.Gap) - receiver.BodyData.Position;
                    if (receiver.LogicData.Actions.Peek().Action == PlaybookAction.COUNTER_AND_RUN)
                    {
                        double angle = Vector.AngleBetween(new Vector(goalActionDirection.X, goalActionDirection.Y), new Vector(1, 0));
                        goalDirection = Tools.Rotate45(goalActionDirection, angle >= 90);
                        goalDirection.Normalize();
                    }
                }
            }

            // Counter leg: one metre along the rotated direction, starting from the current speed
            // cut by GetCutValue for the turn angle; its end position and time become the start of
            // the gap leg.
            if (goalDirection.X != 0 || goalDirection.Y != 0 || goalDirection.Z != 0)
            {
                float angle = (float)Vector3D.AngleBetween(directionInfos, goalDirection);
                float factor = _match.Formula.GetCutValue(receiver, angle).Value;
                float newSpeed = speedInfos * factor;
                var receiverInfo = new ReceiverInfo();
                GetTimeAtLength(receiverInfos, receiverInfo, goalDirection, positionInfos, timeInfos, minDelay, maxDelay, receiver.BodyData.t10Yards, receiver.BodyData.v40Yards, 1f, _match.GameTime.GameStepInSecond, ref newSpeed, speedPercentPrecision);
                positionInfos = receiverInfo.position;
                timeInfos = receiverInfo.time;
            }

            if (goalActionDirection.X != 0 || goalActionDirection.Y != 0 || goalActionDirection.Z != 0)
            {
                // The distance is read before normalising; speed restarts from the current body
                // speed cut for the turn toward the gap.
                var distance = (float)goalActionDirection.Length;
                goalActionDirection.Normalize();
                float angle = (float)Vector3D.AngleBetween(directionInfos, goalActionDirection);
                float factor = _match.Formula.GetCutValue(receiver, angle).Value;
                float newSpeed = speedInfos * factor;
                var receiverInfo = new ReceiverInfo();
                GetTimeAtLength(receiverInfos, receiverInfo, goalActionDirection, positionInfos, timeInfos, minDelay, maxDelay, receiver.BodyData.t10Yards, receiver.BodyData.v40Yards, distance, _match.GameTime.GameStepInSecond, ref newSpeed, speedPercentPrecision);
            }
            else
            {
                // Without a run goal the runner is assumed to keep its heading and speed.
                GetPositionAtTime(receiverInfos, directionInfos, positionInfos, timeInfos, minDelay, maxDelay, receiver.BodyData.t10Yards, receiver.BodyData.v40Yards, _match.GameTime.GameStepInSecond, speedInfos, speedPercentPrecision);
            }
            return true;
        }

        /// <summary>
        /// Predicts a receiver's route positions for a throw lasting about delay seconds, keeping
        /// samples between 0.5 × delay and 1.5 × delay (delay 2 s: 1 s to 3 s). The current route
        /// action and the queued ones are replayed in order from the present position, heading and
        /// speed. Returns false only when a MOVE_TO leg cannot finish before the window closes; a
        /// completed route, a CONTINUE or MIRROR leg, or a wait outlasting the window return true.
        /// Receivers not on a passing route get a straight-line extrapolation.
        /// </summary>
        bool EvalPositionInRoute(List<ReceiverInfo> receiverInfos, Player receiver, float delay, float precisionInverse)
        {
            var routes = new List<RouteAction>();

            // Relies on PASSING_ROUTE_SHORT to PASSING_ROUTE_LONG being a contiguous enum range;
            // CurrentAction must be non-null.
            if (receiver.LogicData.CurrentAction.Action >= PlaybookAction.PASSING_ROUTE_SHORT && receiver.LogicData.CurrentAction.Action <= PlaybookAction.PASSING_ROUTE_LONG)
            {
                if (receiver.LogicData.CurrentRouteAction != null)
                {
                    routes.Add(receiver.LogicData.CurrentRouteAction);
                }

                foreach (var routeAction in receiver.LogicData.RouteActions)
                {
                    routes.Add(routeAction);
                }
            }

            var positionInfos = receiver.BodyData.Position;
            var directionInfos = receiver.BodyData.Direction;
            var speedInfos = receiver.BodyData.Speed;
            float timeInfos = 0;
            float minDelay = delay - delay * 0.5f;
            float maxDelay = delay + delay * 0.5f;
            // precisionInverse comes from the passer's accuracy roll: 0 keeps the 0.9 factor, 1.1
            // raises it to 2.0, predicting a receiver running twice its top speed.
            var speedPercentPrecision = 0.9f + precisionInverse;

            foreach (var route in routes)
            {
                // Only these four action types advance the prediction; others such as CATCHING and
                // FAKE_MOVE_TO are passed over without using time.
                switch (route.Action)
                {
                    case Route_Actions_Type.STOP_AND_WAIT:
                        {
                            float waitTime = route.Argument.Time;
                            // For the action already in progress the remaining Time replaces the
                            // full wait.
                            if (route == receiver.LogicData.CurrentRouteAction)
                            {
                                waitTime = receiver.LogicData.Time;
                            }
                            float limit = timeInfos + waitTime;
                            while (timeInfos < limit)
                            {
                                if (timeInfos >= minDelay && timeInfos <= maxDelay)
                                {
                                    receiverInfos.Add(new ReceiverInfo { position = positionInfos, time = timeInfos });
                                }
                                if (timeInfos >= maxDelay)
                                {
                                    return true;
                                }
                                timeInfos += _match.GameTime.LogicGameStepInSecond;
                            }
                            break;
                        }

                    case Route_Actions_Type.MOVE_TO:
                        {
                            // Each MOVE_TO leg starts from the predicted end of the previous leg,
                            // so its direction and turn penalty follow the route's shape.
                            var goalDirection = route.Argument.Position - positionInfos;
                            var distance = (float)goalDirection.Length;
                            goalDirection.Normalize();

                            float angle = (float)Vector3D.AngleBetween(directionInfos, goalDirection);
                            float factor = _match.Formula.GetCutValue(receiver, angle).Value;
                            float newSpeed = speedInfos * factor;
                            var receiverInfo = new ReceiverInfo();

                            // On success the leg's end state becomes the start of the next leg; on
                            // failure the window closed mid-leg.
                            if (GetTimeAtLength(receiverInfos, receiverInfo, goalDirection, positionInfos, timeInfos, minDelay, maxDelay, receiver.BodyData.t10Yards, receiver.BodyData.v40Yards, distance, _match.GameTime.GameStepInSecond, ref newSpeed, speedPercentPrecision))
                            {
                                timeInfos = receiverInfo.time;
                                positionInfos = receiverInfo.position;
                                directionInfos = goalDirection;
                                speedInfos = newSpeed;
                            }
                            else
                            {
                                return false;
                            }
                            break;
                        }

                    // CONTINUE and MIRROR have no end point, so the prediction extends the last
                    // heading to the end of the window.
                    case Route_Actions_Type.CONTINUE:
                    case Route_Actions_Type.MIRROR:
                        {
                            GetPositionAtTime(receiverInfos, directionInfos, positionInfos, timeInfos, minDelay, maxDelay, receiver.BodyData.t10Yards, receiver.BodyData.v40Yards, _match.GameTime.GameStepInSecond, speedInfos, speedPercentPrecision);
                            return true;
                        }
                }
            }

            // After the last route action the receiver is assumed to keep going straight.
            GetPositionAtTime(receiverInfos, directionInfos, positionInfos, timeInfos, minDelay, maxDelay, receiver.BodyData.t10Yards, receiver.BodyData.v40Yards, _match.GameTime.GameStepInSecond, speedInfos, speedPercentPrecision);
            return true;
        }

        /// <summary>
        /// Scores the next queued receiver; returns true with PositionTarget set to the predicted
        /// catch point when the score reaches 10. The catch point comes from a fixed-point
        /// iteration between ball flight time and the predicted route; the score sums passer
        /// precision, receiver momentum, end zone, pressure, elapsed time, distance, route
        /// completion, first down, free space, block duty, a position bonus and a timed-pass bonus.
        /// Receivers must be non-empty; logicData.Receiver is set to the dequeued job even when the
        /// result is false.
        /// </summary>
        private bool PassStepAnalysing(PlayerLogicAttackFSMData logicData)
        {
            // Select the best receiver to pass for
            //      Forecast :: time, speed
            Player receiver = logicData.Receivers.Dequeue();
            float passBallSpeed = _match.Formula.GetPassBallSpeedValue(logicData.Player).Value;
            logicData.Receiver = receiver.Job;

            bool opponentIsNear = false;
            // An opponent is near when it could reach the receiver within
            // Constant.OpponentNearReceiverTime at its characteristic speed; the test compares
            // squares, distance² / speed² ≤ time², avoiding a square root.
            foreach (var elta in _match.Teams[logicData.Player.OpponentIndex].PlayerBodyDatas)
            {
                var dir = elta.Position - receiver.BodyData.Position;
                var distanceSquared = (float)dir.LengthSquared;
                var offensiveSpeed = Physic.GetSpeedFromCharac(elta.Player.Speed);
                var deltaTime = distanceSquared / (offensiveSpeed * offensiveSpeed);
                if (deltaTime <= Constant.OpponentNearReceiverTime * Constant.OpponentNearReceiverTime)
                {
                    opponentIsNear = true;
                }
            }

            // The first flight-time estimate uses the receiver's present position.
            var goal = receiver.BodyData.Position - logicData.Player.BodyData.Position;
            float goalDistance = (float)goal.Length;
            float passAngle = Physic.GetPassAngle(goalDistance, passBallSpeed);
            float passTime = Physic.GetPassTime(passAngle, passBallSpeed);
            float delayPass = passTime;
            Point3D futurePositionReceiver = new Point3D();
            float futureDistanceReceiver = 0;
            Vector3D futureDirectionReceiver = new Vector3D();

            var receiverInfo = new List<ReceiverInfo>();
            // The precision roll decides how the receiver's run is predicted: a draw below the
            // chance passes 0 to EvalPositionInRoute, a miss passes 1.1.
            float precisionValue = _match.Formula.GetPassPrecisionChance(logicData.Player, _match.Scores[logicData.Player.TeamIndex] - _match.Scores[logicData.Player.OpponentIndex], logicData.Player.IsPro, Tools.MeterToYard(goalDistance)).Value;
            int passRandMarch = _match.Rand.RandClamped(0, 100);
            var success = EvalPositionInRoute(receiverInfo, receiver, passTime, passRandMarch < precisionValue ? 0 : 1.1f);

            // Iterates: take the first predicted sample later than the current flight time,
            // recompute the flight time to that point, and stop once two estimates differ by at
            // most 0.05 s. Example: 1.2 s to the present spot; the first sample after 1.2 s needs
            // 1.35 s, the first after 1.35 s needs 1.38 s, and the loop stops. It returns false
            // with no samples, with no sample after the flight time, or after 29 rounds.
            int loopProtection = 30;
            do
            {
                passTime = delayPass;
                if (receiverInfo.Count == 0 || --loopProtection == 0)
                    return false;
                var receiverInfoFiltered = receiverInfo.FirstOrDefault(receiverInfo1 => receiverInfo1.time > delayPass);
                if (receiverInfoFiltered == null)
                    return false;
                futureDirectionReceiver = receiverInfoFiltered.position - logicData.Player.BodyData.Position;
                futureDistanceReceiver = (float)futureDirectionReceiver.Length;
                passAngle = Physic.GetPassAngle(futureDistanceReceiver, passBallSpeed);
                delayPass = Physic.GetPassTime(passAngle, passBallSpeed);
                futurePositionReceiver = receiverInfoFiltered.position;
            }
            while(Math.Abs(delayPass - passTime) > 0.05);

            AddEvent(logicData.Player, " Analyzed " + receiver.Job + "...");

            // Score of the Pass
            float score = 0;

            // Precision of the throw
            // Max : +-3
            float precision = Math.Max(-3.0f, Math.Min(3.0f, _match.Formula.GetPassPrecisionValue(logicData.Player, _match.Scores[logicData.Player.TeamIndex] - _match.Scores[logicData.Player.OpponentIndex], logicData.Player.IsPro).Value));
            score += precision;
            AddEvent(logicData.Player, "Score = " + score.ToString("#.00") + " Precision = " + precision.ToString("#.00"));

            // Momentum of the receiver
            score += receiver.Momentum;
            AddEvent(logicData.Player, "Score = " + score.ToString("#.00") + " Momentum = " + receiver.Momentum);

            // The end-zone and first-down checks use the predicted catch point, not the receiver's
            // present spot.
            if (_match.IsInOpponentEndZone(receiver, futurePositionReceiver))
            {
                score += 7.0f;
                AddEvent(logicData.Player, "Score = " + score.ToString("#.00") + " Player is in end zone");
            }

            // Pressure
            // The more opponent near the player the more he is stress
            // Max : +4
            int opponentNear = logicData.OpponentsChecked.Count;
            score += Math.Min(4, opponentNear);
            AddEvent(logicData.Player, "Score = " + score.ToString("#.00") + " Pressure " + opponentNear + (opponentNear == 1 ? " Opponent" : " Opponents"));
            // The elapsed game time feeds (t - 4) / 3 capped at 3: 1 s subtracts 1, 4 s adds 0, 10
            // s adds 2, 13 s and later add 3.
            var timeStamp = _match.GameTime.ElapsedGameTimeInSecond;
            // Elapsed time since the snap
            // Min time to pass : 4 seconds
            // Max time to pass : 7 seconds
            // Max : +3
            score += Math.Min(3, (timeStamp - 4) / 3.0f);
            AddEvent(logicData.Player, "Score = " + score.ToString("#.00") + " ElapsedGameTime = " + timeStamp.ToString("#.00") + "sec");

            // Distance
            // The longer the more unsuccessfull it is
            // Max : +4
            var passRange = Physic.GetPassMaxDistance(passBallSpeed, Physic.GetHeightFromCharac(logicData.Player.Height));
            // Equals 4 × (1 - distance / range), capped at 4: a 10 m throw with a 40 m range adds
            // 3, a throw at exactly the range adds 0 and a longer one subtracts.
            float distanceScore = Math.Min(4, (passRange - goalDistance) / (passRange / 4));
            score += distanceScore;
            AddEvent(logicData.Player, "Score = " + score.ToString("#.00") + " Distance Score = " + distanceScore.ToString("#.00") + " Distance = " + Tools.MeterToYard(goalDistance).ToString("#.00") + " Max = " + Tools.MeterToYard(passRange).ToString("#.00"));

            // success is the EvalPositionInRoute result, i.e. no route leg was cut off by the
            // prediction window.
            if (success)
            {
                // Player has completed his passing route
                // Max :+2
                score += 2;
                AddEvent(logicData.Player, "Score = " + score.ToString("#.00") + " Player has completed his passing route");
            }

            // Player has passed first down yards
            // Max :+3
            if (_match.PassFirstDown(receiver, futurePositionReceiver))
            {
                score += 3;
                AddEvent(logicData.Player, "Score = " + score.ToString("#.00") + " Player has passed first down");
            }

            // Player has no Opponent close to him
            // Max :+3
            if (!opponentIsNear)
            {
                score += 3;
                AddEvent(logicData.Player, "Score = " + score.ToString("#.00") + " No Opponents near " + receiver.Job);
            }

            // A receiver whose current action is a block duty loses 5 points.
            if (receiver.LogicData.CurrentAction.Action == PlaybookAction.PASS_PROTECT ||
                receiver.LogicData.CurrentAction.Action == PlaybookAction.RUN_BLOCK_LEAD ||
                receiver.LogicData.CurrentAction.Action == PlaybookAction.RUN_BLOCK_NEAR ||
                receiver.LogicData.CurrentAction.Action == PlaybookAction.RUN_BLOCK_PULL)
            {
                score -= 5;
                AddEvent(logicData.Player, "Score = " + score.ToString("#.00") + " Player is in a block state");
            }

            // Tight ends 1 and 2 and fullback 1 get a flat one-point bonus.
            if (
                receiver.Job == new PlayerJob(Player_Type.TE, 1) || 
                receiver.Job == new PlayerJob(Player_Type.TE, 2) || 
                receiver.Job == new PlayerJob(Player_Type.FB, 1))
            {
                float modifier = 1.0f;
                score += modifier;
                AddEvent(logicData.Player, "Score = " + score.ToString("#.00") + " " + receiver.Job + " bonus " + modifier);
            }

            // A PASS_TIMED action naming this receiver adds 3 points.
            if (logicData.CurrentAction.Action == PlaybookAction.PASS_TIMED && logicData.CurrentAction.Argument1.Job == receiver.Job)
            {
                score += 3.0f;
                AddEvent(logicData.Player, "Score = " + score.ToString("#.00") + " Pass timed");
            }

            AddEvent(logicData.Player, "Pass Score " + score);

            // 10 is the acceptance threshold; the receiver has already been dequeued, so a
            // rejected one returns only when the queue is refilled.
            if (score >= 10)
            {
                logicData.PositionTarget = futurePositionReceiver;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Refills Receivers from teammates in the field of vision, sorted with
        /// PlayerAndDist.CompareAngleReverse. Priority jobs are queued in ReceiversPriority order
        /// until the first one not in view, which ends the priority pass; each queued priority
        /// player is removed from the list so the second pass does not add it again. The second
        /// pass adds every remaining teammate whose type lies in the WR to FB enum range, in sorted
        /// order, so skipped priority players can still enter there. With no teammate in view
        /// nothing is queued.
        /// </summary>
        private void PassStepCollectingReceivers(PlayerLogicAttackFSMData logicData)
        {
            if (logicData.PlayersInFOV.TeamMates.Count > 0)
            {
                // Sort query building while seaching for receivers
                logicData.PlayersInFOV.TeamMates.Sort(PlayerAndDist.CompareAngleReverse);

                //Pass over receivers in priority
                foreach (var job in logicData.ReceiversPriority)
                {
                    PlayerAndDist teammate = logicData.PlayersInFOV.TeamMates.FirstOrDefault(opponentElt => opponentElt.Player.Job == job);
                    if (teammate.IsEmpty())
                        break;
                    logicData.Receivers.Enqueue(teammate.Player);
                    logicData.PlayersInFOV.TeamMates.Remove(teammate);
                }

                // Pass over other players
                foreach (var teamMate in logicData.PlayersInFOV.TeamMates)
                {
                    // Relies on the eligible receiver types being contiguous from WR to FB in
                    // Player_Type.
                    if (teamMate.Player.Job.type >= Player_Type.WR && teamMate.Player.Job.type <= Player_Type.FB)
                        logicData.Receivers.Enqueue(teamMate.Player);
                }
            }
        }

        /// <summary>
        /// Throws the real pass at PositionTarget. The launch angle for the distance at the
        /// passer's ball speed gives the flight time, and PassTime is the absolute arrival time:
        /// game time plus flight time plus one logic step, e.g. 5.0 + 1.4 + 0.1 = 6.5. The passer
        /// goes to Pending and its body releases the ball; the receiver gets PassDone with the
        /// remaining 1.5 s, the other offensive players get BlockEndPlaybook, and every defender
        /// gets PassDone with the absolute time and the receiver.
        /// </summary>
        private void PassStepPass(PlayerLogicAttackFSMData logicData)
        {
            // Pass
            Point3D receiverPositionTarget = logicData.PositionTarget;
            Player receiver = logicData.GetTeam(_match).PlayerAndJob[logicData.Receiver];

            logicData.PassDistance = (float)(receiverPositionTarget - logicData.Player.BodyData.Position).Length;
            Vector3D originalDir = (receiverPositionTarget) - logicData.Player.BodyData.Position;
            float distance = (float) originalDir.Length;
            float ballSpeed = _match.Formula.GetPassBallSpeedValue(logicData.Player).Value;
            float angle = Physic.GetPassAngle(distance, ballSpeed);
            float timeTarget = Physic.GetPassTime(angle, ballSpeed) + _match.GameTime.ElapsedGameTimeInSecond + _match.GameTime.LogicGameStepInSecond;

            float time = timeTarget;
            logicData.PassTime = time;
            logicData.PassDistance = distance;
            logicData.PassSpeedVector = Physic.GetPassSpeedVector(originalDir, angle, ballSpeed);

            logicData.Send(Player.EventID.Pending);
            logicData.Player.BodyData.Send(Player.EventID.Pass, new EvArgPlayerPass(logicData.PassSpeedVector, logicData.PassDistance, logicData.PassForced));

            var receiverTeamData = logicData.GetTeamData(_match);
            // The receiver's message carries time relative to now, which OnPassDone feeds to
            // Physic.GetPassBallPosition; the defenders' message carries the absolute PassTime.
            receiverTeamData.SendMessageTo(receiver.Job, Player.EventID.PassDone, new EvArgPlayerOpponentPass(logicData.PassTime - _match.GameTime.ElapsedGameTimeInSecond));
            receiverTeamData.SendMessageToTeamMates(Player.EventID.BlockEndPlaybook, new EvArgPlayerOpponentPass(logicData.PassTime), receiver);
            
            var opponentTeamData = logicData.GetOpponentTeamData(_match);
            opponentTeamData.SendMessageToAll(Player.EventID.PassDone, new EvArgPlayerOpponentPass(logicData.PassTime, receiver));
        }

        /// <summary>
        /// Fake throw: the body gets the fake with the stored speed vector and distance, which
        /// PassStepForcedPass sets when the fake timer forces the throw, and every defender
        /// receives a FakeTransmission from this passer toward the receiver. UpdatePass then starts
        /// the next playbook action.
        /// </summary>
        private void PassStepFakePass(PlayerLogicAttackFSMData logicData)
        {
            // Pass
            Player receiver = logicData.GetTeam(_match).PlayerAndJob[logicData.Receiver];
            logicData.Player.BodyData.Send(Player.EventID.FakePass, new EvArgPlayerPass(logicData.PassSpeedVector, logicData.PassDistance));
            var opponentTeamData = logicData.GetOpponentTeamData(_match);
            opponentTeamData.SendMessageToAll(Player.EventID.FakeTransmission, new EvArgOpponentBallTransmition(logicData.Player, receiver)); 
        }

        /// <summary>
        /// Moves the passer away from rushers; returns true when one is close enough to force a
        /// throw. Each visible, non-ignored opponent is timed at its characteristic top speed
        /// (timeOpponentReach) and at its current speed (timeOpponentGoF). Within
        /// Constant.OpponentNearLauncherTime it is checked once per pass state: a non-positive
        /// GetOpponentCheckValue roll ignores it, otherwise it joins OpponentsChecked, which feeds
        /// the pressure score. A current-speed time within Constant.OpponentNearCancelTime forces
        /// the pass.
        /// </summary>
        private bool PassStepAvoidOpponent(PlayerLogicAttackFSMData logicData)
        {
            bool forcedPass = false;
            float offensiveMinTimeBeforeHit = Constant.OpponentNearLauncherTime;
            float offensiveMinTimeBeforeRed = Constant.OpponentNearCancelTime;
            Vector3D avoidMovement = new Vector3D();
            foreach (var opponentPAD in logicData.PlayersInFOV.Opponents)
            {
                if (!logicData.OpponentsIgnored.Contains(opponentPAD.Player.Job))
                {
                    var dir = opponentPAD.Player.BodyData.Position - logicData.Player.BodyData.Position;
                    var distance = (float) dir.Length;
                    var timeOpponentReach = distance/Physic.GetSpeedFromCharac(opponentPAD.Player.Speed);
                    var timeOpponentGoF = distance/opponentPAD.Player.BodyData.Speed;

                    if (timeOpponentReach <= offensiveMinTimeBeforeHit)
                    {
                        if (!logicData.OpponentsChecked.Contains(opponentPAD.Player.Job))
                        {
                            // An opponent that fails the check stays ignored until EnterPass
                            // clears the sets.
                            if (_match.Formula.GetOpponentCheckValue(logicData.Player, _match.Rand).Value <= 0)
                            {
                                logicData.OpponentsIgnored.Add(opponentPAD.Player.Job);
                                continue;
                            }
                            logicData.OpponentsChecked.Add(opponentPAD.Player.Job);
                        }

                        if (timeOpponentGoF <= offensiveMinTimeBeforeRed)
                        {
                            AddEvent(logicData.Player, " Passe Forcée !!!!!!");
                            forcedPass = true;
                            break;
                        }

                        // Each threat pushes away along the line to it, weighted by 1 / time²: a
                        // rusher 1 s away weighs 1, one 0.5 s away weighs 4.
                        var normalizedDir = opponentPAD.Player.BodyData.Position - logicData.Player.BodyData.Position;
                        normalizedDir.Normalize();
                        normalizedDir /= (timeOpponentReach * timeOpponentReach);
                        avoidMovement -= normalizedDir;
                    }
                }
            }

            // Compares the flee direction with straight back, v2 = (0, -team Y). yAvoid1 and
            // yAvoid2 are unit sideways vectors, (1, 0, 0) and (-1, 0, 0) for team direction Y =
            // +1. A flee direction more than 30° to one side gets an extra sideways push on that
            // same side, scaled by 1 + GetPassMovementValue; a nearly straight-back flee is
            // replaced by a pure sideways move, its side chosen from the angle between the
            // passer's own position vector and v2.
            if (avoidMovement != new Vector3D(0, 0, 0))
            {
                avoidMovement.Normalize();
                var v1 = new Vector(avoidMovement.X, avoidMovement.Y);
                var v2 = new Vector(0, -logicData.GetTeam(_match).Direction.Y);
                var angle = Vector.AngleBetween(v1, v2);
                
                Vector3D yAvoid1 = new Vector3D(-v2.Y, 0, 0);
                Vector3D yAvoid2 = new Vector3D(v2.Y, 0, 0);


                if (angle > 30.0)
                    avoidMovement += yAvoid2 * (1 + _match.Formula.GetPassMovementValue(logicData.Player).Value);
                else if (angle < -30.0)
                    avoidMovement += yAvoid1 * (1 + _match.Formula.GetPassMovementValue(logicData.Player).Value);
                else
                {
                    v1 = new Vector(logicData.Player.BodyData.Position.X, logicData.Player.BodyData.Position.Y);
                    angle = Vector.AngleBetween(v1, v2);
                    if (angle > 10.0)
                        avoidMovement = yAvoid1;
                    else
                        avoidMovement = yAvoid2;
                }

                // AvoidOpponent keeps the current look direction, so the passer keeps reading the
                // field while sliding.
                logicData.MoveType = Player.MoveType.AvoidOpponent;
                UpdateMovementToDirection(logicData, avoidMovement);
            }
            else
                logicData.Player.BodyData.Send(Player.EventID.Stop);

            return forcedPass;
        }

        /// <summary>
        /// Returns true once FakeTime has run down to zero or below, lowering it by one logic step
        /// per call; without DoFake it never forces. With 0.5 s from OnFakePass and a 0.1 s step it
        /// forces after about six calls.
        /// </summary>
        private bool PassStepManageFake(PlayerLogicAttackFSMData logicData) 
        {
            bool forcePass = false;
            if (logicData.DoFake)
            {
                if (logicData.FakeTime <= 0) forcePass = true;
                logicData.FakeTime -= _match.GameTime.LogicGameStepInSecond;
            }
            return forcePass;
        }

        /// <summary>
        /// Prepares a throw forced by pressure or by the fake timer. The target is the analysed
        /// receiver or, when none has been analysed yet, the front of the Receivers queue, which
        /// must then be non-empty. The speed vector aims at the receiver's present position at a
        /// fixed launch angle of Constant.PI / 4, PassTime is the absolute arrival time and
        /// PassDistance is 0. UpdatePass then switches to the Pass step, where a fake sends the
        /// speed vector set here.
        /// </summary>
        private void PassStepForcedPass(PlayerLogicAttackFSMData logicData)
        {
            // Pass
            Player receiver = logicData.Receiver.type == Player_Type.None ? logicData.Receivers.Peek() : logicData.GetTeam(_match).PlayerAndJob[logicData.Receiver];
            float ballSpeed = _match.Formula.GetPassBallSpeedValue(logicData.Player).Value;

            float passAngle = 0;
            float passTime = 0;
            Vector3D goal = new Vector3D();
            goal = receiver.BodyData.Position - logicData.Player.BodyData.Position;
            passAngle = Constant.PI / 4;
            passTime = Physic.GetPassTime(passAngle, ballSpeed) + _match.GameTime.ElapsedGameTimeInSecond + _match.GameTime.LogicGameStepInSecond;

            logicData.PassTime = passTime;
            logicData.Receiver = receiver.Job;
            logicData.PassDistance = 0;
            logicData.PassSpeedVector = Physic.GetPassSpeedVector(goal, passAngle, ballSpeed);
        }

        /// <summary>
        /// Decides whether to keep BlockTarget. On the first sighting it stores BlockDistRatio as
        /// the present distance over the announced BlockDist and returns false; afterwards it
        /// returns true either way but keeps the target only while that ratio has not grown past
        /// the first value and the first value is at most 1. Example: BlockDist 4 and first seen at
        /// 3 give 0.75; at 2.5 (0.625) the target is kept, at 3.5 (0.875) BlockTarget becomes null.
        /// A target out of view is dropped too.
        /// </summary>
        private bool BlockStepCheckTarget(PlayerLogicAttackFSMData logicData)
        {
            if (logicData.BlockTarget == null)
                throw new NullReferenceException("There is no target to check");

            if (logicData.PlayersInFOV.Opponents.Count > 0)
            {
                PlayerAndDist target = logicData.PlayersInFOV.Opponents.FirstOrDefault(opponentElt => opponentElt.Player == logicData.BlockTarget);
                if (!target.IsEmpty())
                {
                    if (logicData.BlockDistRatio == 0)
                    {
                        logicData.BlockDistRatio = target.distance / logicData.BlockDist;
                        return false;
                    }
                    if (logicData.BlockDistRatio >= target.distance / logicData.BlockDist && logicData.BlockDistRatio <= 1)
                        return true;
                }
            }

            logicData.BlockTarget = null;
            return true;
        }

        /// <summary>
        /// Walks all visible opponents in sorted order and claims each one not yet ignored that is
        /// already half a yard past the line of scrimmage: it joins OpponentsIgnored, teammates get
        /// PassProtectIgnore so they skip it, and the team gets a PlayerAnnouncement naming this
        /// player and that opponent. Returns true if anything was claimed. The loop empties
        /// PlayersInFOV.Opponents, so later code in the same tick sees no visible opponents.
        /// </summary>
        private bool BlockStepFindAndCheckTarget(PlayerLogicAttackFSMData logicData)
        {
            bool targetIgnored = false;
            while (logicData.PlayersInFOV.Opponents.Count > 0)
            {
                logicData.PlayersInFOV.Opponents.Sort();
                PlayerAndDist opponent = logicData.PlayersInFOV.Opponents.First();
                if (!logicData.OpponentsIgnored.Contains(opponent.Player.Job) && _match.PassScrimmageLineHalfYard(opponent.Player, opponent.Player.BodyData.Position))
                {
                    logicData.OpponentsIgnored.Add(opponent.Player.Job);
                    EvArgPlayerJob evArgJob = new EvArgPlayerJob(opponent.Player.Job);
                    EvArgTeamPlayerAnnoucement evArgTeamAnnoucement = new EvArgTeamPlayerAnnoucement(logicData.Player.Job, opponent.Player.Job, opponent.distance);
                    logicData.GetTeamData(_match).SendMessageToTeamMates(Player.EventID.PassProtectIgnore, evArgJob, logicData.Player);
                    logicData.GetTeamData(_match).Send(Team.EventID.PlayerAnnouncement, evArgTeamAnnoucement);
                    targetIgnored = true;
                }
                logicData.PlayersInFOV.Opponents.RemoveAt(0);
            }
            return targetIgnored;
        }

        /// <summary>
        /// Returns the opponent that sorts first among those in view, or null when none is visible.
        /// </summary>
        private Player BlockStepAssistBlock(PlayerLogicAttackFSMData logicData)
        {
            if (logicData.PlayersInFOV.Opponents.Count > 0)
            {
                logicData.PlayersInFOV.Opponents.Sort();
                return logicData.PlayersInFOV.Opponents.First().Player;
            }
            return null;
        }

        /// <summary>
        /// Closes on BlockTarget and returns true once within 1.1 m. Beyond 1.2 m it chases with
        /// UpdateMovementToPlayer, but only while the own team has a ball carrier; between 1.1 and
        /// 1.2 m it sends a direct MoveTo to the target's position.
        /// </summary>
        private bool BlockStepTrackTarget(PlayerLogicAttackFSMData logicData)
        {
            if (logicData.BlockTarget == null)
                throw new NullReferenceException("There is no target to track");

            Point3D position = logicData.Player.BodyData.Position;
            Point3D targetPosition = logicData.BlockTarget.BodyData.Position;
            if (Tools.DistanceIsGreaterThan(position, targetPosition, 1.2f))
            {
                Player carrier = _match.GetCarrier(logicData.Player.TeamIndex);
                if (carrier != null)
                {
                    UpdateMovementToPlayer(logicData, logicData.BlockTarget);
                }
            }
            else if (Tools.DistanceIsGreaterThan(position, targetPosition, 1.1f))
            {
                EvArgPlayerMoveTo evArgMoveTo = new EvArgPlayerMoveTo(logicData.BlockTarget.BodyData.Position, Player.MoveType.Default);
                logicData.Player.BodyData.Send(Player.EventID.MoveTo, evArgMoveTo);
            }
            else
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true within a quarter yard of BlockParams.gap; otherwise steps toward it and
        /// returns false, since the overridden UpdateMovementToDirection always returns true.
        /// </summary>
        private bool BlockStepMoveToPosition(PlayerLogicAttackFSMData logicData)
        {
            if (CheckPoint(logicData.Player.BodyData.Position, logicData.BlockParams.gap, Tools.YardToMeter(0.25f)))
                return true;

            Vector3D direction = logicData.BlockParams.gap - logicData.Player.BodyData.Position;
            direction.Normalize();
            return !UpdateMovementToDirection(logicData, direction);
        }

        /// <summary>
        /// When free and opponents are visible, takes the first after sorting as BlockTarget,
        /// stores its distance in BlockDist, starts toward it and returns true. Otherwise it keeps
        /// moving through UpdateMovementToDirectionAttack and returns false.
        /// </summary>
        private bool BlockStepRunBlock(PlayerLogicAttackFSMData logicData)
        {
            if (logicData.BlockTarget == null && logicData.PlayersInFOV.Opponents.Count > 0)
            {
                logicData.PlayersInFOV.Opponents.Sort();
                PlayerAndDist target = logicData.PlayersInFOV.Opponents.First();
                logicData.BlockTarget = target.Player;
                logicData.BlockDist = target.distance;
                UpdateMovementToPlayer(logicData, logicData.BlockTarget);
                return true;
            }

            Vector3D direction = logicData.Player.BodyData.Direction;
            float maxAngle = Constant.PI / 6;
            double angle = Vector.AngleBetween(new Vector(logicData.Player.BodyData.Direction.X, logicData.Player.BodyData.Direction.Y), new Vector(0, logicData.GetTeam(_match).Direction.Y));
            angle = angle > 0 ? Math.Min(angle, maxAngle) : Math.Max(angle, -maxAngle);
            if (Math.Abs(angle) > maxAngle)
            {
                direction.X = direction.X * Math.Cos(angle);
                direction.Y = direction.Y * Math.Sin(angle);
            }
            else
            {
                direction = logicData.GetTeam(_match).Direction;
            }
            UpdateMovementToDirectionAttack(logicData, direction);
            return false;
        }

        /// <summary>
        /// Asks the solver to resolve a run block or a pass block against BlockTarget, starts the
        /// body's block with EvalBestBlockOrientation, and reports a pending holding foul to the
        /// match once, resetting FoulDone so it is not sent again. Always returns true.
        /// </summary>
        private bool BlockStepBlock(PlayerLogicAttackFSMData logicData)
        {
            _match.Solver.AskResolution(logicData.Player, logicData.BlockTarget, logicData.IsRunBlock ? Resolution.RunBlock : Resolution.Block);
            EvArgPlayerBlock evArgBlock = new EvArgPlayerBlock(EvalBestBlockOrientation(logicData));
            logicData.Player.BodyData.Send(Player.EventID.Block, evArgBlock);
            if (logicData.FoulDone == Foul.Holding)
            {
                logicData.FoulDone = Foul.None;
                _match.MatchData.Send(Match.EventID.Foul, new EvArgPlayerFoul(logicData.Player, Foul.Holding));
            }
            return true;
        }

        /// <summary>
        /// Places the blocker on the line from the ball carrier to the target: at BlockDistRatio of
        /// that line when a ratio is known, otherwise 0.8 m short of the target. Example: carrier 5
        /// m from the target without a ratio gives factor (5 - 0.8) / 5 = 0.84, i.e. 4.2 m from the
        /// carrier. Nothing moves when the team has no carrier.
        /// </summary>
        private bool BlockStepBlockMovement(PlayerLogicAttackFSMData logicData)
        {
            Player carrier = _match.GetCarrier(logicData.Player.TeamIndex);
            if (carrier != null)
            {
                Vector3D carrierToTarget = logicData.BlockTarget.BodyData.Position - carrier.BodyData.Position;
                Point3D blockPosition = carrier.BodyData.Position + carrierToTarget * (logicData.BlockDistRatio != 0 ? logicData.BlockDistRatio : (carrierToTarget.Length - 0.8) / carrierToTarget.Length);
                EvArgPlayerMoveTo evArgMoveTo = new EvArgPlayerMoveTo(logicData.BlockTarget.BodyData.Position, blockPosition, Player.MoveType.PassProtect);
                logicData.Player.BodyData.Send(Player.EventID.MoveTo, evArgMoveTo);
            }
            return true;
        }

        /// <summary>
        /// Chases BlockTarget and returns true when within 1.25 m and in front of it, meaning the
        /// vector from target to blocker is within 90° of the target's heading. The vision cone is
        /// reset to BlockParams, and the move point is the target's own position because direction
        /// is the full offset.
        /// </summary>
        private bool BlockStepPursuit(PlayerLogicAttackFSMData logicData)
        {
            bool canBlock = false;
            Vector3D direction = logicData.BlockTarget.BodyData.Position - logicData.Player.BodyData.Position;
            if (Tools.DistanceIsLowerThan(logicData.Player.BodyData.Position, logicData.BlockTarget.BodyData.Position, 1.25f))
            {
                Vector3D dist = logicData.Player.BodyData.Position - logicData.BlockTarget.BodyData.Position;
                double angle = Math.Abs(Vector3D.AngleBetween(dist, logicData.BlockTarget.BodyData.Direction));
                if (angle <= 90)
                    canBlock = true;
            }

            logicData.FovParameters.Set(logicData.BlockParams.angle, logicData.BlockParams.distance, logicData.BlockParams.nbSteps);
            logicData.RequestFieldOfVision.NewRequest(direction);
            Point3D moveToPoint = logicData.Player.BodyData.Position + direction;
            logicData.MoveType = Player.MoveType.Default;
            logicData.Player.BodyData.Send(Player.EventID.MoveTo, new EvArgPlayerMoveTo(moveToPoint, logicData.MoveType));
            return canBlock;
        }

        /// <summary>
        /// Turns the current playbook action into the event that starts the matching state. REVERSE
        /// reuses the roll-out event and route, and fake pitch and fake hand-off use the real
        /// events; EnterPitch and EnterHandOff read the action type to set DoFake. Unlisted actions
        /// go to the base.
        /// </summary>
        protected override void ExecuteCurrentAction(PlayerLogicFSMData logicData)
        {
            switch (logicData.CurrentAction.Action)
            {
                case PlaybookAction.MOTION:
                    logicData.Send(Player.EventID.Motion);
                    break;
                case PlaybookAction.SHIFT:
                    logicData.Send(Player.EventID.Shift);
                    break;
                case PlaybookAction.ROLL_OUT:
                    // The roll-out and option-play routes come from the match route table and are
                    // mirrored by the action's direction in OnStartRouteQB.
                    logicData.Send(Player.EventID.RollOut, new EvArgPlayerRouteQB(logicData.CurrentAction.Argument1.Direction, _match.RoutesTypeDictionary[_match.IDRouteRollOut]));
                    break;
                case PlaybookAction.OPTION_PLAY:
                    logicData.Send(Player.EventID.OptionPlay, new EvArgPlayerRouteQB(logicData.CurrentAction.Argument1.Direction, _match.RoutesTypeDictionary[_match.IDRouteOptionPlay]));
                    break;
                case PlaybookAction.REVERSE:
                    logicData.Send(Player.EventID.RollOut, new EvArgPlayerRouteQB(logicData.CurrentAction.Argument1.Direction, _match.RoutesTypeDictionary[_match.IDRouteRollOut]));
                    break;
                case PlaybookAction.PASSING_ROUTE_SHORT:
                case PlaybookAction.PASSING_ROUTE_MEDIUM:
                case PlaybookAction.PASSING_ROUTE_LONG:
                    logicData.Send(Player.EventID.PassingRoute);
                    break;
                case PlaybookAction.BACK_PEDAL:
                    logicData.Send(Player.EventID.BackPedal);
                    break;
                case PlaybookAction.RUN:
                    logicData.Send(Player.EventID.Run);
                    break;
                case PlaybookAction.COUNTER_AND_RUN:
                    logicData.Send(Player.EventID.CounterAndRun);
                    break;
                case PlaybookAction.RUN_BLOCK_LEAD:
                    logicData.Send(Player.EventID.RunBlockLead);
                    break;
                case PlaybookAction.RUN_BLOCK_NEAR:
                    logicData.Send(Player.EventID.RunBlockNear);
                    break;
                case PlaybookAction.RUN_BLOCK_PULL:
                    logicData.Send(Player.EventID.RunBlockPull);
                    break;
                case PlaybookAction.RUN_BLOCK_PUSH:
                    logicData.Send(Player.EventID.RunBlockPush);
                    break;
                case PlaybookAction.PASS_PROTECT:
                    logicData.Send(Player.EventID.PassProtect);
                    break;
                case PlaybookAction.SCREEN:
                    logicData.Send(Player.EventID.Screen);
                    break;
                case PlaybookAction.NEXT_TO_QB:
                    logicData.Send(Player.EventID.NextToQB);
                    break;
                case PlaybookAction.WAIT:
                    logicData.Send(Player.EventID.Wait);
                    break;
                case PlaybookAction.SNAP:
                    logicData.Send(Player.EventID.Snap);
                    break;
                case PlaybookAction.PASS_PRIORITY:
                    logicData.Send(Player.EventID.PassPriority);
                    break;
                case PlaybookAction.PASS_TIMED:
                    logicData.Send(Player.EventID.PassTimed);
                    break;
                case PlaybookAction.PASS:
                    logicData.Send(Player.EventID.Pass);
                    break;
                case PlaybookAction.FAKE_PASS:
                    logicData.Send(Player.EventID.FakePass);
                    break;
                case PlaybookAction.PITCH:
                    logicData.Send(Player.EventID.Pitch);
                    break;
                case PlaybookAction.FAKE_PITCH:
                    logicData.Send(Player.EventID.Pitch);
                    break;
                case PlaybookAction.HAND_OFF:
                    logicData.Send(Player.EventID.HandOff);
                    break;
                case PlaybookAction.FAKE_HAND_OFF:
                    logicData.Send(Player.EventID.HandOff);
                    break;
                default:
                    base.ExecuteCurrentAction(logicData);
                    break;
            }
        }
        
        /// <summary>
        /// Prepares to line up one direction unit in front of the player of the given type found by
        /// the match, with default move type and vision.
        /// </summary>
        protected void InitNextToPlayer(PlayerLogicAttackFSMData data, Player_Type playerType)
        {
            Player player = _match.GetPlayerInTeamFromPlayerType(data.Player.TeamIndex, playerType);
            data.PositionTarget = player.BodyData.Position + player.BodyData.Direction;
            data.MoveType = Player.MoveType.Default;
            data.RequestFieldOfVision.NewRequest(data.PositionTarget);
            data.FovParameters.SetToDefault();
            AddEnterStateEvent(data.Player, "Next To " + playerType.ToString());
        }

        /// <summary>
        /// Walks to PositionTarget; a false result from UpdateMovementToPoint counts as arrival,
        /// which stops the player and sends ExecuteActions. Separately, a pending hand-off or pitch
        /// flag is delivered to the body once the player is in the ball reception area, then
        /// cleared so it is delivered once.
        /// </summary>
        protected void NextToPlayer(PlayerLogicAttackFSMData data)
        {
            if (!UpdateMovementToPoint(data, data.PositionTarget))
            {
                data.Player.BodyData.Send(Player.EventID.Stop);
                data.Send(Player.EventID.ExecuteActions);
            }

            if (IsInBallReceptionArea(data))
            {
                if (data.ReceivingHandOff)
                {
                    data.Player.BodyData.Send(Player.EventID.ReceiveHandOff, new EvArgPlayerBallTransmission(data.IsAnHardReceiving));
                    data.ReceivingHandOff = false;
                }
                if (data.ReceivingPitch)
                {
                    data.Player.BodyData.Send(Player.EventID.ReceivePitch, new EvArgPlayerBallTransmission(data.IsAnHardReceiving));
                    data.ReceivingPitch = false;
                }
            }
        }

        /// <summary>
        /// Advances the caller's enumerator to the first RUN_BLOCK_PUSH, SCREEN or man PASS_PROTECT
        /// action and returns true with that action as Current; false means none remains. The
        /// enumerator is passed by ref because Queue&lt;T&gt;.Enumerator is a struct, so a copy
        /// would leave the caller's position unchanged.
        /// </summary>
        protected virtual bool CanMakeAnAnnouncement(PlayerLogicFSMData logicData, ref Queue<PlayerAction>.Enumerator actionsQueue)
        {
            while(actionsQueue.MoveNext())
            {
                if(actionsQueue.Current.Action == PlaybookAction.RUN_BLOCK_PUSH || 
                    actionsQueue.Current.Action == PlaybookAction.SCREEN || 
                    (actionsQueue.Current.Action == PlaybookAction.PASS_PROTECT && actionsQueue.Current.Argument1.PassProtection == PassProtection.Man))
                    return true;
            }
            return false;
        }

        #region StateActions
        /// <summary>
        /// These overloads adapt the toolkit's callback signature to typed overloads; those reading
        /// args[0] expect the event to carry an argument of the named type.
        /// </summary>
        private void OnSnapBall(object[] args, StateMachineData data)
        {
            OnSnapBall((PlayerLogicAttackFSMData)data);
        }
        private void OnStartRouteQB(object[] args, StateMachineData data)
        {
            OnStartRouteQB((PlayerLogicAttackFSMData)data, (EvArgPlayerRouteQB)args[0]);
        }
        private void OnStartRoute(object[] args, StateMachineData data)
        {
            OnStartRoute((PlayerLogicAttackFSMData)data);
        }
        private void OnQBRun(object[] args, StateMachineData data)
        {
            OnQBRun((PlayerLogicAttackFSMData)data, (EvArgPlayerMoveTo)args[0]);
        }
        private void OnRun(object[] args, StateMachineData data)
        {
            OnRun((PlayerLogicAttackFSMData)data);
        }
        private void OnCounterAndRun(object[] args, StateMachineData data)
        {
            OnCounterAndRun((PlayerLogicAttackFSMData)data);
        }
        private void OnRunBlockPull(object[] args, StateMachineData data)
        {
            OnRunBlockPull((PlayerLogicAttackFSMData)data);
        }
        private void OnRunBlockNear(object[] args, StateMachineData data)
        {
            OnRunBlockNear((PlayerLogicAttackFSMData)data);
        }
        private void OnRunBlockLead(object[] args, StateMachineData data)
        {
            OnRunBlockLead((PlayerLogicAttackFSMData)data);
        }
        private void OnRunBlockPush(object[] args, StateMachineData data)
        {
            OnRunBlockPush((PlayerLogicAttackFSMData)data);
        }
        private void OnPass(object[] args, StateMachineData data)
        {
            OnPass((PlayerLogicAttackFSMData)data);
        }
        private void OnPassTimed(object[] args, StateMachineData data)
        {
            OnPassTimed((PlayerLogicAttackFSMData)data);
        }
        private void OnPassPriority(object[] args, StateMachineData data)
        {
            OnPassPriority((PlayerLogicAttackFSMData)data);
        }
        private void OnFakePass(object[] args, StateMachineData data)
        {
            OnFakePass((PlayerLogicAttackFSMData)data);
        }
        private void OnPassDone(object[] args, StateMachineData data)
        {
            OnPassDone((PlayerLogicAttackFSMData)data, (EvArgPlayerOpponentPass)args[0]);
        }
        private void OnReceiveSnap(object[] args, StateMachineData data)
        {
            OnReceiveSnap((PlayerLogicAttackFSMData)data, (EvArgPlayerBallTransmission)args[0]);
        }
        private void OnReceivePitch(object[] args, StateMachineData data)
        {
            OnReceivePitch((PlayerLogicAttackFSMData)data, (EvArgPlayerBallTransmission)args[0]);
        }
        private void OnReceiveHandOff(object[] args, StateMachineData data)
        {
            OnReceiveHandOff((PlayerLogicAttackFSMData)data, (EvArgPlayerBallTransmission)args[0]);
        }
        private void OnBallReceived(object[] args, StateMachineData data)
        {
            OnBallReceived((PlayerLogicAttackFSMData)data, (EvArgBallTransmition)args[0]);
        }

        private void OnReAnnounce(object[] args, StateMachineData data)
        {
            OnReAnnounce((PlayerLogicAttackFSMData)data);
        }
        private void OnAnnouncement(object[] args, StateMachineData data)
        {
            OnAnnouncement((PlayerLogicAttackFSMData)data, (EvArgPlayerJob)args[0]);
        }
        protected void OnIgnoreTarget(object[] args, StateMachineData data)
        {
            OnIgnoreTarget((PlayerLogicAttackFSMData)data, (EvArgPlayerJob)args[0]);
        }
        protected void OnBlockTarget(object[] args, StateMachineData data)
        {
            OnBlockTarget((PlayerLogicAttackFSMData)data, (EvArgPlayerJob)args[0]);
        }
        protected void OnAssistTarget(object[] args, StateMachineData data)
        {
            OnAssistTarget((PlayerLogicAttackFSMData)data, (EvArgPlayerJob)args[0]);
        }
        private void OnEndPlaybookInBlock(object[] args, StateMachineData data)
        {
            OnEndPlaybookInBlock((PlayerLogicAttackFSMData)data);
        }
        #endregion
        #region StateActionsCalls
        /// <summary>
        /// Outside run blocking, the end of the playbook ends attack-block mode; run blockers keep
        /// it.
        /// </summary>
        private void OnEndPlaybookInBlock(PlayerLogicAttackFSMData data)
        {
            if (!data.IsRunBlock)
                data.IsAttackBlock = false;
        }

        /// <summary>
        /// Stores the hand-off for the update loop, which gives it to the body when the ball is
        /// within reach; failed marks a hard reception.
        /// </summary>
        private void OnReceiveHandOff(PlayerLogicAttackFSMData data, EvArgPlayerBallTransmission arg)
        {
            data.ReceivingHandOff = true;
            data.IsAnHardReceiving = arg.failed;
        }
        private void OnReceivePitch(PlayerLogicAttackFSMData data, EvArgPlayerBallTransmission arg)
        {
            data.ReceivingPitch = true;
            data.IsAnHardReceiving = arg.failed;
        }
        /// <summary>
        /// Prepares the receiver of a pass. Reaction time comes from the formula, but when exactly
        /// one of LocalAlreadyUseGame and VisitorAlreadyUseGame is set, it becomes 2 if that flag
        /// belongs to the defending side's index and 1 if it belongs to the attacking side's.
        /// </summary>
        private void OnPassDone(PlayerLogicAttackFSMData logicData, EvArgPlayerOpponentPass arg)
        {
            logicData.TimeReactivity = _match.Formula.GetReactivityValue(logicData.Player).Value;
            if (_match.LocalAlreadyUseGame != _match.VisitorAlreadyUseGame)
            {
                if ((_match.GetDefenseIndex() == 0 && _match.LocalAlreadyUseGame) || (_match.GetDefenseIndex() == 1 && _match.VisitorAlreadyUseGame))
                    logicData.TimeReactivity = 2;
                else if ((_match.GetAttackIndex() == 0 && _match.LocalAlreadyUseGame) || (_match.GetAttackIndex() == 1 && _match.VisitorAlreadyUseGame))
                    logicData.TimeReactivity = 1;
            }
            // The receiver keeps running its route in PlaybookAndCheck mode, aiming at the ball's
            // predicted position one logic step after arg.time.
            logicData.CurrentReceiverStep = ReceiverStep.PlaybookAndCheck;
            logicData.PassTime = arg.time;
            logicData.PassDistance = 65535;
            logicData.ReceivingPass = true;
            logicData.PositionTarget = Physic.GetPassBallPosition(_match.BallData.VInit, _match.BallData.PInit, logicData.PassTime + _match.GameTime.LogicGameStepInSecond);
        }
        /// <summary>
        /// Reacts to the ball arriving in hand. After a snap, the snap is closed and the next
        /// playbook action starts. A runner in the run state releases its blockers from the
        /// playbook and, if already past the line of scrimmage, releases the defence's pursuit too
        /// and turns off the line check; otherwise IsScrimageLineToCheck is set for
        /// CheckScrimmageLine. Any other catch becomes a run for the end zone.
        /// </summary>
        private void OnBallReceived(PlayerLogicAttackFSMData logicData, EvArgBallTransmition originEvent)
        {
            var stateID = (StateID)logicData.CurrentStateID;

            if (stateID == StateID.ReceiveSnap)
            {
                OnSnapDone(logicData);
                ExecuteFirstAction(logicData);
                return;
            }

            if (stateID == StateID.Run)
            {
                _match.TeamsData[logicData.Player.TeamIndex].SendMessageToTeamMates(Player.EventID.BlockEndPlaybook, null, logicData.Player);
                if (_match.PassScrimmageLine(logicData.Player, logicData.Player.BodyData.Position))
                {
                    _match.TeamsData[logicData.Player.OpponentIndex].SendMessageToAll(Player.EventID.PursuitEndPlaybook);
                    logicData.IsScrimageLineToCheck = false;
                    return;
                }
                logicData.IsScrimageLineToCheck = true;
            }
            else
                logicData.Player.LogicData.Send(Player.EventID.GoToEndZone, new EvArgGoToEndZone(true));
        }
        #endregion
        /// <summary>
        /// Loads a QB route from the match table as positions relative to the player: X and Y are
        /// multiplied by the team's Y direction so the route faces upfield for either team, X is
        /// mirrored again for Direction.Left, and the player's position is added. Example: point
        /// (2, -5) for a team going -Y to the left becomes (-2, 5), then (2, 5), plus the player's
        /// position. GoNextRouteAction makes the first route tick dequeue the first action.
        /// </summary>
        private void OnStartRouteQB(PlayerLogicAttackFSMData data, EvArgPlayerRouteQB arg)
        {
            data.RouteActions.Clear();
            data.GoNextRouteAction = true;
            var routeActions = _match.RoutesDictionary[(int)arg.route.Id];
            foreach (var routeActionValue in routeActions)
            {
                var routeAction = new RouteAction(routeActionValue);
                if (routeAction.Argument.ArgumentType == Playbook_Actions_Arg.POSITION)
                {
                    var pos = routeAction.Argument.Position;
                    var newPos = new Point3D(pos.X, routeAction.Argument.Position.Y, routeAction.Argument.Position.Z);
                    newPos.X = newPos.X * data.GetTeam(_match).Direction.Y;
                    newPos.Y = newPos.Y * data.GetTeam(_match).Direction.Y;
                    if (arg.direction == Direction.Left)
                        newPos.X = -newPos.X;
                    newPos.X = newPos.X + data.Player.BodyData.Position.X;
                    newPos.Y = newPos.Y + data.Player.BodyData.Position.Y;
                    routeAction.Argument.Position = newPos;
                }
                data.RouteActions.Enqueue(routeAction);
            }
        }
        /// <summary>
        /// Drops the announced opponent from this player's visible list, at most one entry, so
        /// ChoosingTarget cannot pick a player a teammate already took.
        /// </summary>
        private void OnAnnouncement(PlayerLogicAttackFSMData data, EvArgPlayerJob arg)
        {
            if (data.PlayersInFOV.Opponents.Count > 0)
            {
                for (int i = 0; i < data.PlayersInFOV.Opponents.Count; ++i)
                {
                    if (data.PlayersInFOV.Opponents[i].Player.Job == arg.job)
                    {
                        data.PlayersInFOV.Opponents.RemoveAt(i);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Only a player waiting after its own announcement goes back to choosing; others ignore
        /// the request.
        /// </summary>
        private void OnReAnnounce(PlayerLogicAttackFSMData data)
        {
            if (data.AnnoucementStep == AnnoucementStep.WaitingAnnouncement)
                data.AnnoucementStep = AnnoucementStep.ChoosingTarget;
        }

        #region Announcement
        /// <summary>
        /// Finds the first blocking action in the queue and sets up the scan for it: a push looks
        /// through a cone rotated 45° toward the push side, man protection uses the pass-protect
        /// angle, and a screen looks through half the push angle out to 3 yards. The player then
        /// scans for 3 s before choosing. Without such an action only DirectionTarget is cleared.
        /// </summary>
        private void EnterAnnouncement(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Announcement");

            var playerData = (PlayerLogicAttackFSMData)data;
            Queue<PlayerAction>.Enumerator actionsQueue = playerData.Actions.GetEnumerator();
            playerData.DirectionTarget = new Vector3D();

            if (CanMakeAnAnnouncement(playerData, ref actionsQueue))
            {
                Vector3D originDirection = playerData.Player.BodyData.Direction;
                Vector3D directionTarget = originDirection;

                if (actionsQueue.Current.Action == PlaybookAction.RUN_BLOCK_PUSH)
                {
                    PushDirection pushDirection = actionsQueue.Current.Argument1.PushDirection;

                    switch (pushDirection)
                    {
                        case PushDirection.Right:
                            directionTarget = Tools.Rotate45(originDirection, false);
                            break;
                        case PushDirection.Left:
                            directionTarget = Tools.Rotate45(originDirection, true);
                            break;
                    }

                    playerData.FovParameters.Set(Constant.AnglePushAnnouncement, Constant.DistanceBlockAnnouncement, Constant.NbStepBlockAnnouncement);
                }
                else if (actionsQueue.Current.Action == PlaybookAction.PASS_PROTECT)
                {
                    playerData.FovParameters.Set(Constant.AnglePassProtectAnnouncement, Constant.DistanceBlockAnnouncement, Constant.NbStepBlockAnnouncement);
                }
                else
                {
                    playerData.FovParameters.Set(Constant.AnglePushAnnouncement / 2, Tools.YardToMeter(3), Constant.NbStepBlockAnnouncement);
                }

                // The action is only read through the enumerator, so it also stays in the queue.
                playerData.CurrentAction = actionsQueue.Current;
                playerData.AnnoucementStep = AnnoucementStep.SearchingTarget;
                playerData.DirectionTarget = directionTarget;
                playerData.RequestFieldOfVision.NewRequest(directionTarget);
                playerData.Time = 3;
            }
        }
        /// <summary>
        /// For the first Time seconds (3 after entering) the player only keeps looking along
        /// DirectionTarget. Then SearchingTarget sorts the visible opponents and goes to
        /// ChoosingTarget if there are any, else Waiting. ChoosingTarget takes the first, announces
        /// it to the team and, unless this is a tight end, tells every teammate so they drop it; a
        /// GetAnnouncementValue roll above zero leaves the player in WaitingAnnouncement, where
        /// ReAnnouncing can make it choose again.
        /// </summary>
        private void UpdateAnnouncement(StateMachineData data)
        {
            var playerData = (PlayerLogicAttackFSMData)data;
            if (playerData.Time > 0)
            {
                // A zero DirectionTarget means EnterAnnouncement found no blocking action, so no
                // scan is requested.
                if (playerData.DirectionTarget.X != 0 || playerData.DirectionTarget.Y != 0 || playerData.DirectionTarget.Z != 0)
                {
                    playerData.RequestFieldOfVision.NewRequest(playerData.DirectionTarget);
                }

                playerData.Time -= _match.GameTime.LogicGameStepInSecond;
                return;
            }

            if (playerData.CurrentAction != null)
            {
                switch (playerData.AnnoucementStep)
                {
                    case AnnoucementStep.SearchingTarget:
                        // The sort made here persists, so ChoosingTarget on a later tick takes the
                        // first sorted opponent.
                        playerData.PlayersInFOV.Opponents.Sort();
                        if (playerData.PlayersInFOV.Opponents.Count > 0)
                            playerData.AnnoucementStep = AnnoucementStep.ChoosingTarget;
                        else
                            playerData.AnnoucementStep = AnnoucementStep.Waiting;
                        break;

                    case AnnoucementStep.ChoosingTarget:
                        if (playerData.PlayersInFOV.Opponents.Count > 0)
                        {
                            DebugLog.DisplayAnnouncementTarget(playerData.PlayersInFOV.Opponents, playerData.Player);
                            var pePAD = playerData.PlayersInFOV.Opponents.First();
                            playerData.BlockTarget = pePAD.Player;
                            playerData.BlockDist = pePAD.distance;
                            // Removing the chosen opponent lets a re-announcement pick the next
                            // one.
                            playerData.PlayersInFOV.Opponents.RemoveAt(0);

                            DebugLog.Text(playerData.Player.Job + " targets " + playerData.BlockTarget.Job, _match.IsFuturSimulationRunning);

                            EvArgTeamPlayerAnnoucement evArgTeamAnnoucement = new EvArgTeamPlayerAnnoucement(playerData.Player.Job, playerData.BlockTarget.Job, pePAD.distance);
                            playerData.GetTeamData(_match).Send(Team.EventID.PlayerAnnouncement, evArgTeamAnnoucement);

                            if (playerData.Player.Job.type != Player_Type.TE)
                            {
                                playerData.GetTeamData(_match).SendMessageToAll(Player.EventID.AnnouncingPlayer, new EvArgPlayerJob(playerData.BlockTarget.Job));
                            }

                            if (_match.Formula.GetAnnouncementValue(playerData.Player, _match.Rand).Value > 0)
                                playerData.AnnoucementStep = AnnoucementStep.WaitingAnnouncement;
                            else
                                playerData.AnnoucementStep = AnnoucementStep.Waiting;
                        }
                        else
                        {
                            playerData.AnnoucementStep = AnnoucementStep.Waiting;
                        }
                        break;
                }
            }
        }
        #endregion
        #region Snap
        /// <summary>
        /// Reached through the SnapBall broadcast sent by the ball receiver when its pre-snap
        /// countdown ends.
        /// </summary>
        private void OnSnapBall(PlayerLogicAttackFSMData data)
        {
            data.CurrentSnapStep = SnapStep.BallTransmission;
        }

        /// <summary>
        /// The snapper takes the receiving job from the SNAP action and tells that teammate to
        /// start the snap announcement.
        /// </summary>
        private void EnterSnap(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Snap");
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;

            playerData.Receiver = playerData.CurrentAction.Argument1.Job;
            playerData.CurrentSnapStep = SnapStep.WaitingAnnouncement;
            playerData.GetTeamData(_match).SendMessageTo(playerData.Receiver, Player.EventID.AnnounceSnap);
        }

        /// <summary>
        /// On BallTransmission the snap happens in one tick: the chance from the short-snap formula
        /// (teammate closer than Constant.LongSnapMinDistance) or the long-snap formula is logged
        /// with a draw in tenths from RandClamped(1, 1001) / 10; the receiver gets ReceiveSnap with
        /// failed = false, the snapper returns to ExecuteActions, and its body sends the ball
        /// toward the receiver's position.
        /// </summary>
        private void UpdateSnap(StateMachineData data)
        {
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;
            switch (playerData.CurrentSnapStep)
            {
                case SnapStep.BallTransmission:
                    Player teamMate = _match.Teams[playerData.Player.TeamIndex].PlayerAndJob[playerData.Receiver];
                    float chance = Tools.DistanceIsLowerThan(playerData.Player.BodyData.Position, teamMate.BodyData.Position, Constant.LongSnapMinDistance) ?
                        _match.Formula.GetSnapValue(playerData.Player, false, false).Value :
                        _match.Formula.GetLongSnapValue(playerData.Player, false, false).Value;
                    float randMarch = _match.Rand.RandClamped(1, 1001) / 10.0f;
                    AddEvent(playerData.Player, "try snap rand :" + randMarch.ToString("#.0") + " chance " + chance.ToString("#.0"));
                    bool failed = false;
                    playerData.GetTeamData(_match).SendMessageTo(teamMate.Job, Player.EventID.ReceiveSnap, new EvArgPlayerBallTransmission(failed));
                    playerData.Send(Player.EventID.ExecuteActions);
                    playerData.Player.BodyData.Send(Player.EventID.Snap, new EvArgPlayerPass(teamMate.BodyData.Position));
                    break;
            }
        }

        private void EnterSnapAnnouncement(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Snap Announcement");
        }

        /// <summary>
        /// The ball receiver lowers the match-wide PreSnapDelay by one logic step per tick; once it
        /// is negative it reports a pending delay-of-game foul, switches itself to ReceiveSnap and
        /// broadcasts SnapBall so the snapper releases the ball.
        /// </summary>
        private void UpdateSnapAnnouncement(StateMachineData data)
        {
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;
            _match.PreSnapDelay -= _match.GameTime.LogicGameStepInSecond;
            if (_match.PreSnapDelay < 0)
            {
                if (playerData.FoulDone == Foul.DelayOfGame)
                    _match.MatchData.Send(Match.EventID.Foul, new EvArgPlayerFoul(playerData.Player, Foul.DelayOfGame));
                playerData.Send(Player.EventID.ReceiveSnap);
                playerData.GetTeamData(_match).SendMessageToAll(Player.EventID.SnapBall);
            }
        }

        /// <summary>
        /// Only records whether the snap is a hard reception.
        /// </summary>
        private void OnReceiveSnap(PlayerLogicAttackFSMData data, EvArgPlayerBallTransmission arg)
        {
            data.IsAnHardReceiving = arg.failed;
        }

        private void EnterReceiveSnap(StateMachineData data)
        {
            DebugLog.EnterState(this, (PlayerLogicFSMData)data, "Receive Snap");
        }

        /// <summary>
        /// Each tick inside the reception area asks the body to take the snap; OnBallReceived then
        /// closes the snap and starts the next action.
        /// </summary>
        private void UpdateReceiveSnap(StateMachineData data)
        {
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;

            if (IsInBallReceptionArea(playerData))
            {
                playerData.Player.BodyData.Send(Player.EventID.ReceiveSnap, new EvArgPlayerBallTransmission(playerData.IsAnHardReceiving));
            }
        }
        #endregion
        #region RollOut
        /// <summary>
        /// Route-following QB movement; RouteActions must already hold the route from
        /// OnStartRouteQB, since the vision request peeks at its first position.
        /// </summary>
        private void EnterRollOut(StateMachineData data)
        {
            DebugLog.EnterState(this, (PlayerLogicFSMData)data, "RollOut");
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;
            playerData.MoveType = Player.MoveType.Route;
            playerData.FovParameters.SetToDefault();
            playerData.RequestFieldOfVision.NewRequest(playerData.RouteActions.Peek().Argument.Position);
        }
        /// <summary>
        /// When the route runs out, the next playbook action starts, or the player heads for the
        /// end zone when there is none.
        /// </summary>
        private void UpdateRollOut(StateMachineData data)
        {
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;
            if (!UpdateMovementRouteActionAttack(playerData))
            {
                if (!ExecuteFirstAction(playerData))
                {
                    playerData.Send(Player.EventID.GoToEndZone, new EvArgGoToEndZone(true));
                }
            }
        }
        #endregion
        #region OptionPlay
        /// <summary>
        /// Same as roll out, with vision stretched to 7 yards.
        /// </summary>
        private void EnterOptionPlay(StateMachineData data)
        {
            DebugLog.EnterState(this, (PlayerLogicFSMData)data, "Option Play");
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;
            playerData.MoveType = Player.MoveType.Route;
            Vector3D goal = playerData.RouteActions.Peek().Argument.Position - playerData.Player.BodyData.Position;
            playerData.FovParameters.SetToDefault();
            playerData.FovParameters.SetDistance(Tools.YardToMeter(7));
            playerData.RequestFieldOfVision.NewRequest(goal);
        }
        private void UpdateOptionPlay(StateMachineData data)
        {
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;
            if (!UpdateMovementRouteActionAttack(playerData))
            {
                if (!ExecuteFirstAction(playerData))
                {
                    playerData.Send(Player.EventID.GoToEndZone, new EvArgGoToEndZone(true));
                }
            }
        }
        #endregion
        #region BackPedal
        /// <summary>
        /// Back-pedals footStep units straight back against the team direction, e.g. footStep 5
        /// with team direction (0, 1) targets 5 units lower in Y; the vision range matches the
        /// drop.
        /// </summary>
        private void EnterBackPedal(StateMachineData data)
        {
            DebugLog.EnterState(this, (PlayerLogicFSMData)data, "Back Pedal");
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;

            int footStep = playerData.CurrentAction.Argument1.FootStep;
            playerData.PositionTarget = playerData.Player.BodyData.Position - footStep * playerData.GetTeam(_match).Direction;
            playerData.MoveType = Player.MoveType.BackPedal;
            playerData.FovParameters.Set(FieldOfVision.DefaultAngleOfVision, footStep, FieldOfVision.DefaultVisionSteps);
            playerData.RequestFieldOfVision.NewRequest(playerData.PositionTarget);
        }
        private void UpdateBackPedal(StateMachineData data)
        {
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;

            // A false result counts as arrival within Constant.BackPedalTargetDistance.
            if (!UpdateMovementToPoint(playerData, playerData.PositionTarget, Constant.BackPedalTargetDistance))
            {
                playerData.Player.BodyData.Send(Player.EventID.Stop);
                playerData.Send(Player.EventID.ExecuteActions);
            }
        }
        #endregion
        #region PassingRoute
        /// <summary>
        /// Loads a receiver route like OnStartRouteQB, but fake legs are dropped unless the action
        /// asks for a fake, and X is mirrored by the player's side of GamePosition, so positive
        /// route X always points away from the ball. Example: team going +Y, ball at X 0, player at
        /// X -10: route X 3 becomes -3 and ends at -13; from X +10 it ends at 13.
        /// </summary>
        private void OnStartRoute(PlayerLogicAttackFSMData data)
        {
            data.RouteActions.Clear();
            data.GoNextRouteAction = true;
            data.DoFake = data.CurrentAction.Argument2.DoFake;
            var routeActions = _match.RoutesDictionary[data.CurrentAction.Argument1.Route.ID];
            foreach (var routeActionValue in routeActions)
            {
                if (!data.DoFake && routeActionValue.Action == Route_Actions_Type.FAKE_MOVE_TO)
                    continue;
                var routeAction = new RouteAction(routeActionValue);
                if (routeAction.Argument.ArgumentType == Playbook_Actions_Arg.POSITION)
                {
                    var pos = routeAction.Argument.Position;
                    var newPos = new Point3D(pos.X, routeAction.Argument.Position.Y, routeAction.Argument.Position.Z);
                    newPos.X = newPos.X*_match.Teams[data.Player.TeamIndex].Direction.Y;
                    newPos.Y = newPos.Y * _match.Teams[data.Player.TeamIndex].Direction.Y;
                    if (_match.Teams[data.Player.TeamIndex].Direction.Y > 0 && _match.GamePosition.X > data.Player.BodyData.Position.X ||
                        _match.Teams[data.Player.TeamIndex].Direction.Y < 0 && _match.GamePosition.X < data.Player.BodyData.Position.X)
                        newPos.X = -newPos.X;
                    newPos.X = newPos.X + data.Player.BodyData.Position.X;
                    newPos.Y = newPos.Y + data.Player.BodyData.Position.Y;
                    routeAction.Argument.Position = newPos;
                }
                data.RouteActions.Enqueue(routeAction);
            }
        }
        /// <summary>
        /// Starts a plain route run (Playbook step) with a 4-yard vision cone toward the first
        /// route point; RouteActions must be non-empty.
        /// </summary>
        private void EnterPassingRoute(StateMachineData data)
        {
            DebugLog.EnterState(this, (PlayerLogicFSMData)data, "Passing Route");
            var playerData = (PlayerLogicAttackFSMData)data;
            playerData.MoveType = Player.MoveType.Route;
            playerData.CurrentReceiverStep = ReceiverStep.Playbook;
            playerData.ReceivingPass = false;
            Vector3D goal = playerData.RouteActions.Peek().Argument.Position - playerData.Player.BodyData.Position;
            playerData.FovParameters.SetToDefault();
            playerData.FovParameters.SetDistance(Tools.YardToMeter(4));
            playerData.RequestFieldOfVision.NewRequest(goal);
            AddEnterStateEvent(playerData.Player, "Passing Route");
        }
        /// <summary>
        /// Runs the receiver's route and handles catching. Playbook just runs the route.
        /// PlaybookAndCheck runs it too, but near the predicted landing point slows while the ball
        /// is still more than 5 yards out and stops within 0.75 yards, switching to Receiving.
        /// MovingToBallDest walks to PositionTarget and Receiving waits; both return early until
        /// the ball is in the reception area. Finally a player in the area passes any pending
        /// reception to the body, and any other keeps running the route.
        /// </summary>
        private void UpdatePassingRoute(StateMachineData data)
        {
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;

            switch (playerData.CurrentReceiverStep)
            {
                case ReceiverStep.MovingToBallDest:
                    if (!UpdateMovementToPoint(playerData, playerData.PositionTarget, Tools.YardToMeter(2)))
                    {
                        playerData.CurrentReceiverStep = ReceiverStep.Receiving;
                        if (Tools.DistanceIsGreaterThan(playerData.Player.BodyData.Position, _match.BallData.Position, Tools.YardToMeter(0.5f)))
                        {
                            playerData.Player.BodyData.Send(Player.EventID.Stop);
                        }
                    }
                    if (!IsInBallReceptionArea(playerData))
                    {
                        return;
                    }
                    break;
                case ReceiverStep.PlaybookAndCheck:
                    var isArrive = Tools.DistanceIsLowerThan(playerData.Player.BodyData.Position, playerData.PositionTarget, Tools.YardToMeter(3));
                    var isBallArrive = Tools.DistanceIsGreaterThan(playerData.PositionTarget, _match.BallData.Position, Tools.YardToMeter(5));
                    if (isArrive)
                    {
                        if (isBallArrive)
                        {
                            playerData.Player.BodyData.Send(Player.EventID.SlowDown, new EvArgPlayerSlowDown(10));
                        }

                        // The landing point's height is dropped so only ground distance counts.
                        var positionDistToCheck = new Point3D(playerData.PositionTarget.X, playerData.PositionTarget.Y, 0);
                        if (Tools.DistanceIsLowerThan(playerData.Player.BodyData.Position, positionDistToCheck, Tools.YardToMeter(0.75f)))
                        {
                            playerData.CurrentReceiverStep = ReceiverStep.Receiving;
                            playerData.Player.BodyData.Send(Player.EventID.Stop);
                            return;
                        }
                    }
                    break;
                case ReceiverStep.Receiving:
                    if (!IsInBallReceptionArea(playerData))
                        return;
                    break;
            }

            if (IsInBallReceptionArea(playerData))
            {
                if (playerData.ReceivingHandOff)
                {
                    playerData.Player.BodyData.Send(Player.EventID.ReceiveHandOff, new EvArgPlayerBallTransmission(playerData.IsAnHardReceiving));
                    playerData.ReceivingHandOff = false;
                }
                if (playerData.ReceivingPitch)
                {
                    playerData.Player.BodyData.Send(Player.EventID.ReceivePitch, new EvArgPlayerBallTransmission(playerData.IsAnHardReceiving));
                    playerData.ReceivingPitch = false;
                }
                if (playerData.ReceivingPass)
                {
                    playerData.Player.BodyData.Send(Player.EventID.ReceivePass);
                    playerData.ReceivingPass = false;
                }
            }
            else
            {
                // The result does not change the state here; once the route is exhausted the
                // receiver stays stopped in this state.
                UpdateMovementRouteActionAttack(playerData);
            }
        }
        #endregion
        #region Run
        /// <summary>
        /// A QB scramble: heads for the given destination without a scrimmage-line check, releases
        /// every blocker from the playbook and ends the defence's pursuit playbook.
        /// </summary>
        private void OnQBRun(PlayerLogicAttackFSMData data, EvArgPlayerMoveTo arg)
        {
            data.PositionTarget = arg.destination;
            data.CurrentRunStep = RunStep.MovingToGap;
            data.MoveType = Player.MoveType.Default;
            data.IsScrimageLineToCheck = false;
            data.Player.BodyData.Send(Player.EventID.QBRun);
            _match.TeamsData[data.Player.TeamIndex].SendMessageToAll(Player.EventID.BlockEndPlaybook);
            _match.TeamsData[data.Player.OpponentIndex].SendMessageToAll(Player.EventID.PursuitEndPlaybook);
        }
        /// <summary>
        /// Targets one team-direction unit behind the gap and turns on the scrimmage-line check; a
        /// player already holding the ball also switches its body to the run at once.
        /// </summary>
        private void OnRun(PlayerLogicAttackFSMData data)
        {
            data.PositionTarget = _match.Gap((int)data.CurrentAction.Argument1.Gap) - _match.Teams[data.Player.TeamIndex].Direction;
            data.CurrentRunStep = RunStep.MovingToGap;
            data.MoveType = Player.MoveType.Default;
            data.IsScrimageLineToCheck = true;

            if (data.Player.BodyData.IsBallCarrier)
            {
                data.Player.BodyData.Send(Player.EventID.QBRun);
                return;
            }
        }
        /// <summary>
        /// Sets up the counter fake: a one-metre step rotated 45° off the gap direction, taken with
        /// the Fake move type before the real run.
        /// </summary>
        private void OnCounterAndRun(PlayerLogicAttackFSMData data)
        {
            Vector3D goalDirection = _match.Gap((int)data.CurrentAction.Argument1.Gap) - data.Player.BodyData.Position;
            double angle = Vector.AngleBetween(new Vector(goalDirection.X, goalDirection.Y), new Vector(1, 0));
            Vector3D direction = Tools.Rotate45(goalDirection, angle >= 90);
            direction.Normalize();
            data.PositionTarget = data.Player.BodyData.Position + direction;
            data.CurrentRunStep = RunStep.Counter;
            data.MoveType = Player.MoveType.Fake;
        }
        /// <summary>
        /// Smooth path finding toward PositionTarget; UpdateRun switches to avoid-path finding at
        /// the gap.
        /// </summary>
        private void EnterRun(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Run");
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;
            playerData.FovParameters.Set(Constant.AngleRun, Constant.DistanceRun);
            playerData.FovParameters.SetPathFind(FieldOfVisionParameters.PathFindType.SmoothPath);
            playerData.RequestFieldOfVision.NewRequest(playerData.PositionTarget - playerData.Player.BodyData.Position);
            AddEnterStateEvent(playerData.Player, "Run");
        }
        /// <summary>
        /// Advances the run one step per tick, delivers any pending ball reception, then lets the
        /// base check the line of scrimmage.
        /// </summary>
        private void UpdateRun(StateMachineData data)
        {
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;
            switch (playerData.CurrentRunStep)
            {
                case RunStep.Counter:
                    if (!UpdateMovementToPoint(playerData, playerData.PositionTarget, 0.25f))
                    {
                        // When the fake step ends the defence is told of the counter and the
                        // target becomes the point behind the gap.
                        playerData.GetOpponentTeamData(_match).SendMessageToAll(Player.EventID.Counter, new EvArgPlayerJob(playerData.Player.Job));
                        playerData.PositionTarget = _match.Gap((int)playerData.CurrentAction.Argument1.Gap) - _match.Teams[playerData.Player.TeamIndex].Direction;
                        playerData.CurrentRunStep = RunStep.MovingToGap;
                        playerData.MoveType = Player.MoveType.Default;
                    }
                    break;
                case RunStep.MovingToGap:
                    // Within two yards of that point the runner stops steering for it and runs
                    // straight upfield.
                    if (CheckPoint(playerData.Player.BodyData.Position, playerData.PositionTarget, Tools.YardToMeter(2)))
                    {
                        playerData.CurrentRunStep = RunStep.CrossingGap;
                        playerData.FovParameters.SetPathFind(FieldOfVisionParameters.PathFindType.AvoidPath);
                    }
                    else
                    {
                        UpdateMovementToDirectionAttack(playerData, playerData.PositionTarget - playerData.Player.BodyData.Position);
                    }
                    break;
                case RunStep.CrossingGap:
                    UpdateMovementToDirectionAttack(playerData, _match.Teams[playerData.Player.TeamIndex].Direction);
                    break;
            }

            if (IsInBallReceptionArea(playerData))
            {
                if (playerData.ReceivingHandOff)
                {
                    playerData.Player.BodyData.Send(Player.EventID.ReceiveHandOff, new EvArgPlayerBallTransmission(playerData.IsAnHardReceiving));
                    playerData.ReceivingHandOff = false;
                }
                if (playerData.ReceivingPitch)
                {
                    playerData.Player.BodyData.Send(Player.EventID.ReceivePitch, new EvArgPlayerBallTransmission(playerData.IsAnHardReceiving));
                    playerData.ReceivingPitch = false;
                }
                if (playerData.ReceivingPass)
                {
                    playerData.Player.BodyData.Send(Player.EventID.ReceivePass);
                    playerData.ReceivingPass = false;
                }
            }
            
            CheckScrimmageLine(playerData);
        }
        #endregion
        #region RunBlock
        /// <summary>
        /// Pull block: the block point is the gap's X at the player's own Y, a lateral move along
        /// the line.
        /// </summary>
        private void OnRunBlockPull(PlayerLogicAttackFSMData data)
        {
            double x, y;
            Point3D gap = _match.Gap((int)data.CurrentAction.Argument1.Gap);
            x = gap.X;
            y = data.Player.BodyData.Position.Y;

            data.BlockParams = new PlayerLogicFSMData.BlockParameters(new Point3D(x, y, 0),
                Constant.AngleRunBlockNear, Constant.DistanceRunBlockNear, Constant.NbStepRunBlockNear);
        }
        /// <summary>
        /// Near block: the gap's X, one team-direction unit behind the gap's Y.
        /// </summary>
        private void OnRunBlockNear(PlayerLogicAttackFSMData data)
        {
            double x, y;
            Point3D gap = _match.Gap((int)data.CurrentAction.Argument1.Gap);
            x = gap.X;
            y = _match.Gap((int)data.CurrentAction.Argument1.Gap).Y - data.GetTeam(_match).Direction.Y;

            data.BlockParams = new PlayerLogicFSMData.BlockParameters(new Point3D(x, y, 0),
                Constant.AngleRunBlockNear, Constant.DistanceRunBlockNear, Constant.NbStepRunBlockNear);
        }
        /// <summary>
        /// Lead block: the same point as a near block, with the lead vision constants.
        /// </summary>
        private void OnRunBlockLead(PlayerLogicAttackFSMData data)
        {
            double x, y;
            Point3D gap = _match.Gap((int)data.CurrentAction.Argument1.Gap);
            x = gap.X;
            y = _match.Gap((int)data.CurrentAction.Argument1.Gap).Y - data.GetTeam(_match).Direction.Y;

            data.BlockParams = new PlayerLogicFSMData.BlockParameters(new Point3D(x, y, 0),
                Constant.AngleRunBlockLead, Constant.DistanceRunBlockLead, Constant.NbStepRunBlockLead);
        }

        /// <summary>
        /// Starts run blocking toward BlockParams.gap, looking at it through the block's vision
        /// cone.
        /// </summary>
        private void EnterRunBlock(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Run Block");
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;
            Vector3D blockDirection = playerData.BlockParams.gap - playerData.Player.BodyData.Position;

            playerData.CurrentBlockStep = BlockStep.MovingToPosition;
            playerData.IsRunBlock = true;
            playerData.IsAttackBlock = true;
            playerData.FovParameters.Set(playerData.BlockParams.angle, playerData.BlockParams.distance, playerData.BlockParams.nbSteps);
            playerData.RequestFieldOfVision.NewRequest(blockDirection);
        }
        /// <summary>
        /// Walks to the block point while claiming opponents who crossed the line; once there it
        /// looks upfield for a target, announces it to the team and hands over to the Block state.
        /// MovingToTarget keeps resending Block.
        /// </summary>
        private void UpdateRunBlock(StateMachineData data)
        {
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;
            switch (playerData.CurrentBlockStep)
            {
                case BlockStep.MovingToPosition:
                    BlockStepFindAndCheckTarget(playerData);
                    if (BlockStepMoveToPosition(playerData))
                    {
                        playerData.RequestFieldOfVision.NewRequest(playerData.GetTeam(_match).Direction);
                        playerData.CurrentBlockStep = BlockStep.LookingForTarget;
                    }
                    break;
                case BlockStep.LookingForTarget:
                    if (BlockStepRunBlock(playerData))
                    {
                        EvArgTeamPlayerAnnoucement evArgTeamAnnoucement = new EvArgTeamPlayerAnnoucement(playerData.Player.Job, playerData.BlockTarget.Job, playerData.BlockDist);
                        playerData.GetTeamData(_match).Send(Team.EventID.PlayerAnnouncement, evArgTeamAnnoucement);
                        playerData.CurrentBlockStep = BlockStep.MovingToTarget;
                        playerData.Send(Player.EventID.Block);
                    }
                    break;
                case BlockStep.MovingToTarget:
                    playerData.Send(Player.EventID.Block);
                    break;
            }

            // A blocker that is still positioning can also take a pass thrown to it.
            if (playerData.CurrentBlockStep != BlockStep.MovingToTarget)
            {
                if (IsInBallReceptionArea(playerData))
                {
                    if (playerData.ReceivingPass)
                    {
                        playerData.Player.BodyData.Send(Player.EventID.ReceivePass);
                        playerData.ReceivingPass = false;
                    }
                }
            }
        }
        #endregion
        #region Block
        protected void OnIgnoreTarget(PlayerLogicAttackFSMData data, EvArgPlayerJob arg)
        {
            if (!data.OpponentsIgnored.Contains(arg.job))
                data.OpponentsIgnored.Add(arg.job);
        }
        /// <summary>
        /// A primary target replaces an assist target or fills an empty slot; an existing primary
        /// target is kept. BlockDistRatio is the blocker-to-carrier distance over the
        /// target-to-carrier distance, e.g. 3 m and 6 m give 0.5; without a carrier it is left
        /// unchanged.
        /// </summary>
        protected void OnBlockTarget(PlayerLogicAttackFSMData data, EvArgPlayerJob arg)
        {
            if (data.BlockAssist || data.BlockTarget == null)
            {
                data.BlockAssist = false;
                data.BlockTarget = data.GetOpponentTeam(_match).PlayerAndJob[arg.job];
                data.BlockTargetFirstPos = data.BlockTarget.BodyData.Position;
                data.CurrentBlockStep = BlockStep.MovingToTarget;
                data.MoveType = Player.MoveType.Default;

                Player qb = _match.GetCarrier(data.Player.TeamIndex);
                if (qb != null)
                {
                    var distanceBlockQb = data.BlockTarget.BodyData.Position - qb.BodyData.Position;
                    var distanceBlockerQb = data.Player.BodyData.Position - qb.BodyData.Position;
                    float distanceLength = (float)distanceBlockQb.Length;
                    float qbToBlockerLength = (float)distanceBlockerQb.Length;
                    data.BlockDistRatio = qbToBlockerLength / distanceLength;
                }
                DebugLog.Text(data.Player.Job + " block " + data.BlockTarget.Job, _match.IsFuturSimulationRunning);
            }
        }
        /// <summary>
        /// An assist target is taken only by a blocker without one, and is flagged so a later
        /// primary assignment can replace it.
        /// </summary>
        protected void OnAssistTarget(PlayerLogicAttackFSMData data, EvArgPlayerJob arg)
        {
            if (data.BlockTarget == null)
            {
                data.BlockAssist = true;
                data.BlockTarget = data.GetOpponentTeam(_match).PlayerAndJob[arg.job];
                data.BlockTargetFirstPos = data.BlockTarget.BodyData.Position;
                data.CurrentBlockStep = BlockStep.MovingToTarget;
                data.MoveType = Player.MoveType.Default;
            }
        }

        /// <summary>
        /// Sets up pass protection. A lineman within Constant.LinemanMaxDistanceFromLine drops
        /// straight back, keeping its X, to a depth behind GamePosition that grows with position:
        /// guard 1.7, tackle 2.7, tight end 3.7, others 4.7 yards. Example: line at Y 20, team
        /// going +Y, a tackle targets 20 - 2.7 yd ≈ 17.53. A back protects the QB, or the punter
        /// with punt data, aiming 0.75 units in front of its back-pedal target if it is
        /// back-pedalling, else at its position.
        /// </summary>
        protected void EnterPassProtection(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Pass Protection");
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;
            Point3D blockTargetPosition = new Point3D();
            Vector3D blockDirection = playerData.GetTeam(_match).Direction;
            float distFromLine = Tools.DistFromLineOfScrimmage(playerData.Player.BodyData.Position, _match.GamePosition);
            if (distFromLine <= Constant.LinemanMaxDistanceFromLine)
            {
                float decalY = 0;
                switch (playerData.Player.Job.type)
                {
                    case Player_Type.G:
                        decalY = Tools.YardToMeter(1.7f);
                        break;
                    case Player_Type.T:
                        decalY = Tools.YardToMeter(2.7f);
                        break;
                    case Player_Type.TE:
                        decalY = Tools.YardToMeter(3.7f);
                        break;
                    default:
                        decalY = Tools.YardToMeter(4.7f);
                        break;
                }
                double y = _match.GamePosition.Y - _match.Teams[playerData.Player.TeamIndex].Direction.Y * decalY;
                blockTargetPosition = new Point3D(playerData.Player.BodyData.Position.X, y, 0);
                playerData.CurrentBlockStep = BlockStep.MovingToPosition;
                playerData.MoveType = Player.MoveType.BackPedal;
            }
            else
            {
                Player mate = null;
                if (!(playerData is PlayerLogicPuntFSMData))
                {
                    mate = _match.GetPlayerInTeamFromPlayerType(playerData.Player.TeamIndex, Player_Type.QB);
                }
                else
                {
                    mate = _match.GetPlayerInTeamFromPlayerType(playerData.Player.TeamIndex, Player_Type.P);
                }
                if (mate.LogicData.CurrentAction != null && mate.LogicData.CurrentAction.Action == PlaybookAction.BACK_PEDAL)
                {
                    playerData.PositionTarget = mate.LogicData.PositionTarget + playerData.GetTeam(_match).Direction * 0.75f;
                }
                else
                {
                    playerData.PositionTarget = mate.BodyData.Position;
                }
                blockDirection = new Point3D() - playerData.Player.BodyData.Position;
                playerData.CurrentBlockStep = BlockStep.ProtectQB;
                playerData.MoveType = Player.MoveType.Default;
            }

            // Marks pass blocking rather than run blocking, which OnEndPlaybookInBlock reads at
            // the end of the playbook.
            playerData.IsRunBlock = false;
            playerData.IsAttackBlock = true;
            playerData.BlockAssist = false;

            playerData.BlockParams = new PlayerLogicFSMData.BlockParameters(blockTargetPosition,
                Constant.AnglePassProtection, Constant.DistancePassProtection, Constant.NbStepPassProtection);

            playerData.FovParameters.Set(playerData.BlockParams.angle, playerData.BlockParams.distance, playerData.BlockParams.nbSteps);
            playerData.RequestFieldOfVision.NewRequest(blockDirection);

            AddEnterStateEvent(playerData.Player, "Pass Protection");
        }
        /// <summary>
        /// Runs one tick of pass protection; blockDirection starts as the team direction, some
        /// steps replace it, and it is always re-requested at the end.
        /// </summary>
        protected void UpdatePassProtection(StateMachineData data)
        {
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;

            Vector3D blockDirection = playerData.GetTeam(_match).Direction;
            switch (playerData.CurrentBlockStep)
            {
                case BlockStep.ProtectQB:
                    Player qb = null;
                    if (!(playerData is PlayerLogicPuntFSMData))
                    {
                        qb = _match.GetPlayerInTeamFromPlayerType(playerData.Player.TeamIndex, Player_Type.QB);
                    }
                    else
                    {
                        qb = _match.GetPlayerInTeamFromPlayerType(playerData.Player.TeamIndex, Player_Type.P);
                    }
                    Point3D qbPos = qb.BodyData.Position;
                    // The blocker stands 1 m upfield of the QB, along the team direction.
                    var targetPosQB = new Point3D(qbPos.X, qb.BodyData.Position.Y + playerData.GetTeam(_match).Direction.Y, qb.BodyData.Position.Z);
                    blockDirection = targetPosQB - playerData.Player.BodyData.Position;

                    // On reaching the spot in front of the QB the protector sends Block, stops,
                    // looks upfield and starts looking for targets with a 2 s timer; claiming runs
                    // on every tick of this step.
                    if (!UpdateMovementToPoint(playerData, targetPosQB, Tools.YardToMeter(0.2f)))
                    {
                        playerData.Send(Player.EventID.Block);
                        playerData.Player.BodyData.Send(Player.EventID.Stop);
                        playerData.CurrentBlockStep = BlockStep.LookingForTarget;
                        playerData.Time = 2;
                        playerData.RequestFieldOfVision.NewRequest(playerData.GetTeam(_match).Direction);
                    }

                    BlockStepFindAndCheckTarget(playerData);
                    break;

                case BlockStep.MovingToPosition:
                    // While dropping, visible rushers can be claimed; once BlockTarget has crossed
                    // the line and the team has a carrier, BlockDistRatio is recorded and the
                    // blocker goes for it.
                    if (playerData.BlockTarget == null)
                    {
                        BlockStepFindAndCheckTarget(playerData);
                    }
                    else if (_match.PassScrimmageLine(playerData.BlockTarget, playerData.BlockTarget.BodyData.Position))
                    {
                        Player mate = _match.GetCarrier(playerData.Player.TeamIndex);
                        if (mate != null)
                        {
                            var distanceBlockQb = playerData.BlockTarget.BodyData.Position - mate.BodyData.Position;
                            var distanceBlockerQb = playerData.Player.BodyData.Position - mate.BodyData.Position;
                            float distanceLength = (float)distanceBlockQb.Length;
                            float qbToBlockerLength = (float)distanceBlockerQb.Length;
                            playerData.BlockDistRatio = qbToBlockerLength / distanceLength;

                            playerData.CurrentBlockStep = BlockStep.MovingToTarget;
                            break;
                        }
                    }
                    if (BlockStepMoveToPosition(playerData))
                    {
                        playerData.Player.BodyData.Send(Player.EventID.Stop);

                        playerData.CurrentBlockStep = BlockStep.LookingForTarget;
                        playerData.Time = 0.1f;
                    }
                    break;

                case BlockStep.LookingForTarget:
                    // Every 0.1 s the ignore list is cleared, so opponents claimed earlier are
                    // reconsidered.
                    if (playerData.Time <= 0f)
                    {
                        playerData.OpponentsIgnored.Clear();
                        playerData.Time = 0.1f;
                    }
                    BlockStepFindAndCheckTarget(playerData);
                    playerData.Time -= _match.GameTime.LogicGameStepInSecond;
                    break;

                // An assisting blocker may claim another rusher, which blocks the switch to
                // Blocking this tick. In range, the blocker goes Blocking through the Block event;
                // a target beyond the line that has moved at least one unit farther upfield than
                // where it was first seen is abandoned, and the blocker looks back toward the QB.
                case BlockStep.MovingToTarget:
                    bool isNearerTarget = false;
                    if (playerData.BlockAssist)
                        isNearerTarget = BlockStepFindAndCheckTarget(playerData);

                    if (BlockStepTrackTarget(playerData) && !isNearerTarget)
                    {
                        playerData.CurrentBlockStep = BlockStep.Blocking;
                        playerData.Send(Player.EventID.Block);
                    }
                    else if ((playerData.BlockTarget.BodyData.Position.Y - _match.GamePosition.Y) * playerData.GetTeam(_match).Direction.Y > 0 &&
                        (playerData.BlockTarget.BodyData.Position.Y - playerData.BlockTargetFirstPos.Y) * playerData.GetTeam(_match).Direction.Y >= 1)
                    {
                        qb = null;
                        if (!(playerData is PlayerLogicPuntFSMData))
                        {
                            qb = _match.GetPlayerInTeamFromPlayerType(playerData.Player.TeamIndex, Player_Type.QB);
                        }
                        else
                        {
                            qb = _match.GetPlayerInTeamFromPlayerType(playerData.Player.TeamIndex, Player_Type.P);
                        }
                        blockDirection = qb.BodyData.Position - playerData.Player.BodyData.Position;
                        playerData.Player.BodyData.Send(Player.EventID.Stop);

                        playerData.CurrentBlockStep = BlockStep.LookingForTarget;
                        playerData.Time = 0.1f;
                    }
                    break;
            }

            // Receptions are handled only while not chasing a target.
            if (playerData.CurrentBlockStep != BlockStep.MovingToTarget)
            {
                if (IsInBallReceptionArea(playerData))
                {
                    if (playerData.ReceivingPass)
                    {
                        playerData.Player.BodyData.Send(Player.EventID.ReceivePass);
                        playerData.ReceivingPass = false;
                    }
                }
            }
            playerData.RequestFieldOfVision.NewRequest(blockDirection);
        }
        #endregion
        #region Screen
        /// <summary>
        /// Starts a screen: half a yard back with back-pedal movement and a 0.3 s first phase spent
        /// near the line.
        /// </summary>
        private void EnterScreen(StateMachineData data)
        {
            DebugLog.EnterState(this, (PlayerLogicFSMData)data, "Screen");
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;
            AddEnterStateEvent(playerData.Player, "Screen");
            playerData.IsRunBlock = false;
            playerData.IsAttackBlock = true;
            playerData.Time = 0.3f;
            playerData.MoveType = Player.MoveType.BackPedal;
            playerData.CurrentBlockStep = BlockStep.MovingToPosition;
            Point3D targetGap;
            targetGap = new Point3D(playerData.Player.BodyData.Position.X, playerData.Player.BodyData.Position.Y - Tools.YardToMeter(0.5f) * playerData.GetTeam(_match).Direction.Y, playerData.Player.BodyData.Position.Z);
            playerData.BlockParams = new PlayerLogicFSMData.BlockParameters(targetGap,
                Constant.AngleScreen, Constant.DistanceScreen, Constant.NbStepScreen);

            playerData.FovParameters.Set(playerData.BlockParams.angle, playerData.BlockParams.distance, playerData.BlockParams.nbSteps);
            playerData.RequestFieldOfVision.NewRequest(_match.Teams[playerData.Player.TeamIndex].Direction);
        }
        /// <summary>
        /// Runs in two phases keyed on Time. While Time is positive the blocker drops, checks for
        /// rushers and can engage any that crossed the line within two yards; once Time runs out,
        /// or after one block attempt, it moves to a point 9 yards from X = 0 on the screen side
        /// and run-blocks from there, handing over to the Block state when it finds a target.
        /// </summary>
        private void UpdateScreen(StateMachineData data)
        {
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;

            if (playerData.Time > 0)
            {
                switch (playerData.CurrentBlockStep)
                {
                    case BlockStep.ProtectQB:
                        break;

                    case BlockStep.MovingToPosition:
                        // A claimed target that crossed the line is engaged at once.
                        if (playerData.BlockTarget != null && _match.PassScrimmageLine(playerData.BlockTarget, playerData.BlockTarget.BodyData.Position))
                        {
                            playerData.CurrentBlockStep = BlockStep.MovingToTarget;
                            break;
                        }
                        if (BlockStepMoveToPosition(playerData))
                        {
                            playerData.CurrentBlockStep = BlockStep.CheckingTarget;
                            playerData.Player.BodyData.Send(Player.EventID.Stop);
                        }
                        else
                        {
                            if (playerData.PlayersInFOV.Opponents.Count > 0)
                            {
                                playerData.PlayersInFOV.Opponents.Sort();
                                var first = playerData.PlayersInFOV.Opponents.First();
                                if (_match.PassScrimmageLine(first.Player, first.Player.BodyData.Position) && first.distance <= Tools.YardToMeter(2.0f))
                                {
                                    playerData.BlockTarget = first.Player;
                                    playerData.CurrentBlockStep = BlockStep.MovingToTarget;
                                }
                            }
                        }
                        break;

                    case BlockStep.CheckingTarget:
                        BlockStepFindAndCheckTarget(playerData);
                        playerData.RequestFieldOfVision.NewRequest(_match.Teams[playerData.Player.TeamIndex].Direction);
                        // CheckingTarget is the step that spends the 0.3 s.
                        playerData.Time -= _match.GameTime.LogicGameStepInSecond;
                        break;

                    case BlockStep.MovingToTarget:
                        
                        if (CheckPoint(playerData.Player.BodyData.Position, playerData.BlockTarget.BodyData.Position, Constant.DistanceToBlock))
                        {
                            playerData.CurrentBlockStep = BlockStep.Blocking;
                            break;
                        }
                        else
                        {
                            UpdateMovementToBlockTarget(playerData);
                        }

                        break;

                    case BlockStep.Blocking:
                        if (Tools.DistanceIsGreaterThan(playerData.Player.BodyData.Position, playerData.BlockTarget.BodyData.Position, 1.25f))
                        {
                            playerData.CurrentBlockStep = BlockStep.MovingToTarget;
                        }
                        else
                        {
                            Vector3D dist = playerData.Player.BodyData.Position - playerData.BlockTarget.BodyData.Position;
                            double angle = Vector3D.AngleBetween(dist, playerData.BlockTarget.BodyData.Direction);
                            if (angle <= 90)
                            {
                                BlockStepBlock(playerData);
                            }

                            float x = 0;
                            // The release point is an absolute X of +9 yards when the action's
                            // direction is Left for a team going -Y or Right for a team going +Y,
                            // otherwise -9 yards, at the player's current Y.
                            if ((playerData.CurrentAction.Argument1.Direction == Direction.Left && playerData.GetTeam(_match).Direction.Y < 0) ||
                                 (playerData.CurrentAction.Argument1.Direction == Direction.Right && playerData.GetTeam(_match).Direction.Y > 0))
                            {
                                x += Tools.YardToMeter(9);
                            }
                            else
                            {
                                x -= Tools.YardToMeter(9);
                            }
                            var newGap = new Point3D(x, playerData.Player.BodyData.Position.Y, playerData.Player.BodyData.Position.Z);
                            playerData.BlockParams = new PlayerLogicFSMData.BlockParameters(newGap, Constant.AngleRunBlockLead, Constant.DistanceRunBlockLead, Constant.NbStepRunBlockLead);
                            // Time 0 sends every later tick to the second phase.
                            playerData.Time = 0;
                            playerData.BlockTarget = null;
                            playerData.MoveType = Player.MoveType.Default;
                            playerData.CurrentBlockStep = BlockStep.MovingToPosition;
                        }
                        break;
                }
            }
            else
            {
                switch (playerData.CurrentBlockStep)
                {
                    // When the first-phase timer expires while checking, the blocker is released
                    // to the same 9-yard point.
                    case BlockStep.CheckingTarget:
                        float newposX = 0;
                        if ((playerData.CurrentAction.Argument1.Direction == Direction.Left && playerData.GetTeam(_match).Direction.Y < 0) ||
                        (playerData.CurrentAction.Argument1.Direction == Direction.Right && playerData.GetTeam(_match).Direction.Y > 0))
                        {
                            newposX += Tools.YardToMeter(9);
                        }
                        else
                        {
                            newposX -= Tools.YardToMeter(9);
                        }
                        var newPos = new Point3D(newposX, playerData.Player.BodyData.Position.Y, playerData.Player.BodyData.Position.Z);
                        playerData.BlockParams = new PlayerLogicFSMData.BlockParameters(newPos, Constant.AngleRunBlockLead, Constant.DistanceRunBlockLead, Constant.NbStepRunBlockLead);
                        playerData.Time = 0;
                        playerData.BlockTarget = null;
                        playerData.MoveType = Player.MoveType.Default;
                        playerData.CurrentBlockStep = BlockStep.MovingToPosition;
                        break;

                    case BlockStep.MovingToPosition:
                        if (BlockStepMoveToPosition(playerData))
                        {
                            playerData.RequestFieldOfVision.NewRequest(_match.Teams[playerData.Player.TeamIndex].Direction);
                            playerData.CurrentBlockStep = BlockStep.LookingForTarget;

                            playerData.Player.BodyData.Send(Player.EventID.Stop);
                        }
                        break;

                    case BlockStep.LookingForTarget:
                        if (BlockStepRunBlock(playerData))
                        {
                            playerData.CurrentBlockStep = BlockStep.MovingToTarget;
                            playerData.Send(Player.EventID.Block);
                        }
                        break;
                }
            }
        }
        #endregion
        #region RunBlockPush
        /// <summary>
        /// A push block has no point to reach, so BlockParams.gap is the origin; the step depends
        /// on whether an announcement already set a target.
        /// </summary>
        private void OnRunBlockPush(PlayerLogicAttackFSMData data)
        {
            data.BlockParams = new PlayerLogicFSMData.BlockParameters(new Point3D(),
                Constant.AngleRunBlockPush, Constant.DistanceRunBlockPush, Constant.NbStepRunBlockPush);

            data.Time = 1;

            data.IsRunBlock = true;
            data.IsAttackBlock = true;
            data.CurrentBlockStep = data.BlockTarget == null ? BlockStep.LookingForTarget : BlockStep.MovingToTarget;
        }
        #endregion
        #region Block
        /// <summary>
        /// Looks at the target when there is one, else straight ahead, and tells the team which
        /// opponent this player is blocking.
        /// </summary>
        private void EnterBlock(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Block");
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;

            Vector3D blockDirection;

            if (playerData.BlockTarget != null)
                blockDirection = playerData.BlockTarget.BodyData.Position - playerData.Player.BodyData.Position;
            else
                blockDirection = playerData.Player.BodyData.Direction;

            playerData.FovParameters.Set(playerData.BlockParams.angle, playerData.BlockParams.distance, playerData.BlockParams.nbSteps);
            playerData.RequestFieldOfVision.NewRequest(blockDirection);

            if (playerData.BlockTarget != null)
            {
                EvArgTeamOpponentBlock targetAnnoucement = new EvArgTeamOpponentBlock(playerData.Player.Job, playerData.BlockTarget.Job);
                playerData.GetTeamData(_match).Send(Team.EventID.TargetBlock, targetAnnoucement);
            }
        }
        /// <summary>
        /// Runs one block tick. For pass protection, a target beyond the line that has moved at
        /// least one unit farther upfield than where it started is released and the blocker looks
        /// back toward the QB. Otherwise LookingForTarget claims opponents and waits for a CanBlock
        /// or CanAssist target, MovingToTarget closes to Constant.DistanceToBlock, Blocking engages
        /// from in front or switches to Pursuit when the target faces away, and Pursuit chases
        /// until in front again.
        /// </summary>
        private void UpdateBlock(StateMachineData data)
        {
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;

            if (playerData.CurrentAction.Action == PlaybookAction.PASS_PROTECT && playerData.CurrentBlockStep != BlockStep.LookingForTarget)
            {
                if ((playerData.BlockTarget.BodyData.Position.Y - _match.GamePosition.Y) * playerData.GetTeam(_match).Direction.Y > 0 &&
                        (playerData.BlockTarget.BodyData.Position.Y - playerData.BlockTargetFirstPos.Y) * playerData.GetTeam(_match).Direction.Y >= 1)
                {
                    Player qb = null;
                    if (!(playerData is PlayerLogicPuntFSMData))
                    {
                        qb = _match.GetPlayerInTeamFromPlayerType(playerData.Player.TeamIndex, Player_Type.QB);
                    }
                    else
                    {
                        qb = _match.GetPlayerInTeamFromPlayerType(playerData.Player.TeamIndex, Player_Type.P);
                    }
                    Vector3D newBlockDirection = qb.BodyData.Position - playerData.Player.BodyData.Position;
                    playerData.Player.BodyData.Send(Player.EventID.Stop);

                    playerData.CurrentBlockStep = BlockStep.LookingForTarget;
                    playerData.BlockTarget = null;
                    playerData.Time = 0.1f;
                    playerData.RequestFieldOfVision.NewRequest(newBlockDirection);
                    return;
                }
            }

            switch (playerData.CurrentBlockStep)
            {
                case BlockStep.LookingForTarget:
                    // Clearing the ignore list on every tick re-sends the claims for rushers still
                    // past the line.
                    playerData.OpponentsIgnored.Clear();
                    BlockStepFindAndCheckTarget(playerData);
                    if (IsInBallReceptionArea(playerData))
                    {
                        if (playerData.ReceivingPass)
                        {
                            playerData.Player.BodyData.Send(Player.EventID.ReceivePass);
                            playerData.ReceivingPass = false;
                        }
                    }
                    if (playerData.CurrentAction.Action != PlaybookAction.PASS_PROTECT)
                        playerData.RequestFieldOfVision.NewRequest(playerData.GetTeam(_match).Direction);

                    break;

                case BlockStep.MovingToTarget:
                    BlockStepFindAndCheckTarget(playerData);
                    if (CheckPoint(playerData.Player.BodyData.Position, playerData.BlockTarget.BodyData.Position, Constant.DistanceToBlock))
                    {
                        playerData.Time = 0;
                        playerData.MoveType = Player.MoveType.Default;
                        playerData.CurrentBlockStep = BlockStep.Blocking;
                    }
                    else
                    {
                        UpdateMovementToBlockTarget(playerData);
                    }
                    break;

                case BlockStep.Blocking:
                    BlockStepFindAndCheckTarget(playerData);
                    if (Tools.DistanceIsGreaterThan(playerData.Player.BodyData.Position, playerData.BlockTarget.BodyData.Position, 1.25f))
                    {
                        playerData.CurrentBlockStep = BlockStep.MovingToTarget;
                    }
                    else
                    {
                        Vector3D dist = playerData.Player.BodyData.Position - playerData.BlockTarget.BodyData.Position;
                        double angle = Math.Abs(Vector3D.AngleBetween(dist, playerData.BlockTarget.BodyData.Direction));
                        // A new block starts only while the body is not already in its block
                        // state, and Time counts down only on those ticks.
                        if (playerData.Player.BodyData.CurrentStateID != (int)PlayerBodyFSM.StateID.Block)
                        {
                            if (angle <= 90)
                            {
                                BlockStepBlock(playerData);
                            }
                            else
                            {
                                // The target faces away from the blocker, so the blocker must
                                // first get in front.
                                playerData.CurrentBlockStep = BlockStep.Pursuit;
                            }
                            playerData.Time -= _match.GameTime.LogicGameStepInSecond;
                        }
                    }
                    break;

                case BlockStep.Pursuit:
                    if (BlockStepPursuit(playerData))
                    {
                        playerData.CurrentBlockStep = BlockStep.Blocking;
                    }
                    break;
            }
        }
        #endregion
        #region NextToQB
        /// <summary>
        /// Lines up beside the QB through the shared next-to-player helpers.
        /// </summary>
        private void EnterNextToQB(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Next To QB");
            InitNextToPlayer((PlayerLogicAttackFSMData)data, Player_Type.QB);
        }
        private void UpdateNextToQB(StateMachineData data)
        {
            NextToPlayer((PlayerLogicAttackFSMData)data);
        }
        #endregion
        #region Wait
        private void EnterWait(StateMachineData data)
        {
            DebugLog.EnterState(this, (PlayerLogicFSMData)data, "Wait");
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;
            // The wait duration comes from the WAIT action.
            playerData.Time = playerData.CurrentAction.Argument1.Time;
            AddEnterStateEvent(playerData.Player, "Wait");
        }
        private void UpdateWait(StateMachineData data)
        {
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;
            
            // A ball carrier does not wait and starts the next playbook action at once; others
            // count down and can still take a hand-off or pitch during the wait.
            if (playerData.Time > 0 && !playerData.Player.BodyData.IsBallCarrier)
            {
                playerData.Time -= _match.GameTime.LogicGameStepInSecond;
                if (IsInBallReceptionArea(playerData))
                {
                    if (playerData.ReceivingHandOff)
                    {
                        playerData.Player.BodyData.Send(Player.EventID.ReceiveHandOff, new EvArgPlayerBallTransmission(playerData.IsAnHardReceiving));
                        playerData.ReceivingHandOff = false;
                    }
                    if (playerData.ReceivingPitch)
                    {
                        playerData.Player.BodyData.Send(Player.EventID.ReceivePitch, new EvArgPlayerBallTransmission(playerData.IsAnHardReceiving));
                        playerData.ReceivingPitch = false;
                    }
                }
            }
            else
            {
                ExecuteFirstAction(playerData);
            }
        }
        #endregion
        #region Pass
        /// <summary>
        /// A fake pass considers only the job named in the action and forces the fake after 0.5 s
        /// through PassStepManageFake.
        /// </summary>
        private void OnFakePass(PlayerLogicAttackFSMData data)
        {
            data.ReceiversPriority.Clear();
            data.DoFake = true;
            data.FakeTime = 0.5f;
            data.ReceiversPriority.Add(data.CurrentAction.Argument1.Job);
        }
        /// <summary>
        /// A plain pass has no priority list, so every eligible teammate in view is queued in
        /// sorted order.
        /// </summary>
        private void OnPass(PlayerLogicAttackFSMData data)
        {
            data.ReceiversPriority.Clear();
            data.DoFake = false;
        }
        /// <summary>
        /// A timed pass lists one priority receiver, which also gets the timed bonus in
        /// PassStepAnalysing.
        /// </summary>
        private void OnPassTimed(PlayerLogicAttackFSMData data)
        {
            data.ReceiversPriority.Clear();
            data.DoFake = false;
            data.ReceiversPriority.Add(data.CurrentAction.Argument1.Job);
        }
        /// <summary>
        /// Merges consecutive PASS_PRIORITY actions into one ordered priority list and removes them
        /// from the queue. Example: current PRIORITY(WR1) with queue PRIORITY(TE1), RUN gives
        /// priorities [WR1, TE1], CurrentAction PRIORITY(TE1), and RUN next.
        /// </summary>
        private void OnPassPriority(PlayerLogicAttackFSMData data)
        {
            data.ReceiversPriority.Clear();
            data.DoFake = false;
            data.ReceiversPriority.Add(data.CurrentAction.Argument1.Job);
            while (data.Actions.Count > 0 && data.Actions.Peek().Action == data.CurrentAction.Action)
            {
                data.CurrentAction = data.Actions.Dequeue();
                data.ReceiversPriority.Add(data.CurrentAction.Argument1.Job);
            }
        }

        /// <summary>
        /// Resets the pass bookkeeping for a new read and stops the passer; Time starts at
        /// GetLookAtRotationValue for 45°. The DoingPass flag set here is cleared by ExitPass.
        /// </summary>
        private void EnterPass(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Pass");
            PlayerLogicAttackFSMData dataPlayer = (PlayerLogicAttackFSMData)data;
            dataPlayer.Receivers.Clear();
            dataPlayer.OpponentsChecked.Clear();
            dataPlayer.OpponentsIgnored.Clear();
            dataPlayer.Receiver = new PlayerJob(Player_Type.None, 0);
            dataPlayer.Time = _match.Formula.GetLookAtRotationValue(dataPlayer.Player, 45f).Value;
            // Scan the fild for receivers
            dataPlayer.CurrentPassStep = PassStep.CollectingReceiver;
            dataPlayer.Player.BodyData.Send(Player.EventID.Stop);
            dataPlayer.FovParameters.DoingPass = true;
            dataPlayer.FovParameters.Set(Constant.AnglePassView, Constant.DistancePassView, Constant.NbStepPassView);
            dataPlayer.RequestFieldOfVision.NewRequest(_match.Teams[dataPlayer.Player.TeamIndex].Direction);
            AddEnterStateEvent(dataPlayer.Player, "Pass");
        }
        private void ExitPass(StateMachineData data)
        {
            PlayerLogicAttackFSMData dataPlayer = (PlayerLogicAttackFSMData)data;
            dataPlayer.FovParameters.DoingPass = false;
        }
        /// <summary>
        /// Drives the pass read each tick. ForcastProcess asks the solver for a pass forecast and
        /// moves to WaitingResolution. LocalProcess runs the pass sub-steps, then, unless throwing,
        /// lets pressure or the fake timer force a throw and turns the pass into a QB run when run
        /// destinations exist and no receiver is queued.
        /// </summary>
        private void UpdatePass(StateMachineData data)
        {
            PlayerLogicAttackFSMData dataPlayer = (PlayerLogicAttackFSMData)data;
            switch (dataPlayer.CurrentStep)
            {
                // Forecast : Is an issue ? end pass ? pass ? player induce pass :
                case StateStep.ForcastProcess:
                    _match.Solver.AskForecast<Player>(dataPlayer.Player, null, Forecast.Pass, 7f, 1);
                    dataPlayer.CurrentStep = StateStep.WaitingResolution;
                    break;

                case StateStep.LocalProcess:
                    switch (dataPlayer.CurrentPassStep)
                    {
                        case PassStep.AnalysingReceiver:
                            // The analysis only happens once the look or analysis time in Time has
                            // run out.
                            if (dataPlayer.Time <= 0)
                            {
                                if (!PassStepAnalysing(dataPlayer))
                                {
                                    dataPlayer.CurrentPassStep = PassStep.SwitchingReceiver;
                                }
                                else
                                {
                                    dataPlayer.CurrentPassStep = PassStep.Pass;
                                    dataPlayer.PassForced = false;
                                }
                            }
                            break;

                        case PassStep.SwitchingReceiver:
                            if (dataPlayer.Receivers.Count > 0)
                            {
                                var receiver = dataPlayer.Receivers.Peek();
                                dataPlayer.CurrentPassStep = PassStep.AnalysingReceiver;
                                // Switching to a receiver turns the body toward it and sets the
                                // analysis time spent before scoring.
                                dataPlayer.Time = _match.Formula.GetPassTargetAnalyseValue(dataPlayer.Player).Value;
                                dataPlayer.Player.BodyData.Send(Player.EventID.LookAt, new EvArgPlayerLookAt(receiver.BodyData.Position));
                            }
                            else
                            {
                                dataPlayer.CurrentPassStep = PassStep.CollectingReceiver;
                            }
                            break;

                        case PassStep.CollectingReceiver:
                            PassStepCollectingReceivers(dataPlayer);

                            // Next state after collecting
                            dataPlayer.CurrentStep = StateStep.LocalProcess;
                            dataPlayer.CurrentPassStep = PassStep.SwitchingReceiver;
                            break;

                        case PassStep.Pass:
                            if (!dataPlayer.DoFake)
                            {
                                PassStepPass(dataPlayer);
                            }
                            else
                            {
                                PassStepFakePass(dataPlayer);
                                ExecuteFirstAction(dataPlayer);
                            }
                            break;
                    }
                    if (dataPlayer.CurrentPassStep != PassStep.Pass)
                    {
                        // A forced throw skips the scoring and goes through PassStepForcedPass;
                        // the Pass step runs on the next tick.
                        if (PassStepAvoidOpponent(dataPlayer) || PassStepManageFake(dataPlayer))
                        {
                            dataPlayer.CurrentPassStep = PassStep.Pass;
                            dataPlayer.PassForced = true;
                            PassStepForcedPass(dataPlayer);
                        }
                        // With the queue empty and run destinations known, the passer runs toward
                        // the first destination.
                        if (dataPlayer.PassRunDestinations.Count > 0 && dataPlayer.Receivers.Count == 0)
                        {
                            EvArgPlayerMoveTo ev = new EvArgPlayerMoveTo(dataPlayer.PassRunDestinations[0], Player.MoveType.Default);
                            dataPlayer.Send(Player.EventID.QBRun, ev);
                        }
                    }
                    // Time counts down on every local tick, and vision follows the body's look-at
                    // point.
                    dataPlayer.Time -= _match.GameTime.LogicGameStepInSecond;
                    dataPlayer.RequestFieldOfVision.NewRequest(dataPlayer.Player.BodyData.LookAt);
                    break;
            }
        }        
        #endregion
        #region Pitch
        /// <summary>
        /// Sets up a pitch; the action type decides whether it is a fake.
        /// </summary>
        private void EnterPitch(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Pitch");

            PlayerLogicAttackFSMData dataPlayer = (PlayerLogicAttackFSMData)data;
            dataPlayer.DoFake = dataPlayer.CurrentAction.Action == PlaybookAction.FAKE_PITCH;
            dataPlayer.Receiver = dataPlayer.CurrentAction.Argument1.Job;
            dataPlayer.CurrentStep = StateStep.LocalProcess;
            AddEnterStateEvent(dataPlayer.Player, "Pitch");
        }
        
        /// <summary>
        /// ForcastProcess asks the solver for a pitch forecast covering the flight time plus 0.5 s.
        /// LocalProcess pitches in a single tick: it predicts the runner over the next second and
        /// aims at the first predicted spot the ball can reach in time, or at the last sample when
        /// none qualifies.
        /// </summary>
        private void UpdatePitch(StateMachineData data)
        {
            PlayerLogicAttackFSMData dataPlayer = (PlayerLogicAttackFSMData)data;
            switch (dataPlayer.CurrentStep)
            {
                // Forecast : Is an issue ? end pitch ? pitch ? player induce pitch :
                case StateStep.ForcastProcess:
                    Player receiver = dataPlayer.GetTeam(_match).PlayerAndJob[dataPlayer.Receiver];
                    float ballSpeedForecast = _match.Formula.GetPassBallSpeedValue(dataPlayer.Player).Value;
                    float distanceForecast = (float)(dataPlayer.Player.BodyData.Position - receiver.BodyData.Position).Length;
                    float passAngleForecast = Physic.GetPassAngle(distanceForecast, ballSpeedForecast);
                    float delayForecast = Physic.GetPassTime(passAngleForecast, ballSpeedForecast);
                    dataPlayer.CurrentStep = StateStep.WaitingResolution;
                    _match.Solver.AskForecast<Player>(dataPlayer.Player, receiver, Forecast.Pitch, delayForecast + 0.5f, 1);
                    break;

                case StateStep.LocalProcess:
                    Player receiver2 = dataPlayer.GetTeam(_match).PlayerAndJob[dataPlayer.Receiver];
                    float ballSpeed = _match.Formula.GetPassBallSpeedValue(dataPlayer.Player).Value;
                    float passAngle = 0;
                    float passTime = 0;
                    Vector3D goal = new Vector3D();

                    var receiverInfo = new List<ReceiverInfo>();
                    EvalPositionForBallTransmission(receiverInfo, receiver2, 1);

                    foreach (var futureInfo in receiverInfo)
                    {
                        goal = futureInfo.position - dataPlayer.Player.BodyData.Position;
                        passAngle = Physic.GetPassAngle((float)goal.Length, ballSpeed);
                        passTime = Physic.GetPassTime(passAngle, ballSpeed);
                        // futureInfo.time counts from now and passTime is the flight time to that
                        // spot, so the first spot the runner reaches no earlier than the ball is
                        // taken.
                        if (futureInfo.time >= passTime)
                            break;
                    }

                    if (!dataPlayer.DoFake)
                    {
                        // If the runner is upfield of the pitcher along the team direction, the
                        // pitch is abandoned and the pitcher runs toward GamePosition instead.
                        if ((dataPlayer.Player.BodyData.Position.Y - receiver2.BodyData.Position.Y) * dataPlayer.GetTeam(_match).Direction.Y < 0)
                        {
                            EvArgPlayerMoveTo ev = new EvArgPlayerMoveTo(_match.GamePosition, Player.MoveType.Default);
                            dataPlayer.Send(Player.EventID.QBRun, ev);
                            break;
                        }

                        float chance = _match.Formula.GetPitchValue(dataPlayer.Player, false, false).Value;
                        float randMarch = _match.Rand.RandClamped(1, 1001) / 10.0f;
                        AddEvent(dataPlayer.Player, "try pitch rand :" + randMarch.ToString("#.0") + " chance " + chance.ToString("#.0"));
                        // The draw is in tenths; the pitch fails when the chance is below it, e.g.
                        // chance 85.0 and draw 90.3. A failed pitch is still thrown and marks a
                        // hard reception for the runner.
                        bool failed = chance < randMarch;
                        Vector3D speedVector = Physic.GetPassSpeedVector(goal, passAngle, ballSpeed);

                        dataPlayer.Send(Player.EventID.Pending);
                        dataPlayer.Player.BodyData.Send(Player.EventID.Pitch, new EvArgPlayerPass(speedVector, (float)goal.Length));
                        dataPlayer.GetTeamData(_match).SendMessageTo(dataPlayer.Receiver, Player.EventID.ReceivePitch, new EvArgPlayerBallTransmission(failed));
                        dataPlayer.GetOpponentTeamData(_match).SendMessageToAll(Player.EventID.PursuitEndPlaybook, new EvArgOpponentBallTransmition(dataPlayer.Player, receiver2));
                    }
                    else
                    {
                        // A fake only informs the defence and moves on to the next playbook
                        // action.
                        dataPlayer.GetOpponentTeamData(_match).SendMessageToAll(Player.EventID.FakeTransmission, new EvArgOpponentBallTransmition(dataPlayer.Player, receiver2));
                        ExecuteFirstAction(dataPlayer);
                    }
                    break;
            }
        }
        #endregion
        #region HandOff
        /// <summary>
        /// Sets up a hand-off; the action type decides whether it is a fake.
        /// </summary>
        private void EnterHandOff(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Hand Off");

            PlayerLogicAttackFSMData dataPlayer = (PlayerLogicAttackFSMData)data;
            dataPlayer.DoFake = dataPlayer.CurrentAction.Action == PlaybookAction.FAKE_HAND_OFF;
            dataPlayer.Receiver = dataPlayer.CurrentAction.Argument1.Job;
            dataPlayer.CurrentStep = StateStep.LocalProcess;
            dataPlayer.CurrentHandOffStep = HandOffStep.AnalysingReceiver;
        }

        /// <summary>
        /// ForcastProcess asks the solver for a hand-off forecast over 3 s. LocalProcess runs the
        /// hand-off sub-steps: choosing a meeting point, walking there, and exchanging or timing
        /// out.
        /// </summary>
        private void UpdateHandOff(StateMachineData data)
        {
            PlayerLogicAttackFSMData dataPlayer = (PlayerLogicAttackFSMData)data;
            switch (dataPlayer.CurrentStep)
            {
                // Forecast : Is BackPedal issue - OK !FAKE !OTHER ?
                case StateStep.ForcastProcess:
                    Player targetHandOff = dataPlayer.GetTeam(_match).PlayerAndJob[dataPlayer.Receiver];
                    dataPlayer.CurrentStep = StateStep.WaitingResolution;
                    _match.Solver.AskForecast<Player>(dataPlayer.Player, targetHandOff, Forecast.HandOff, 3f, 1);
                    break;

                case StateStep.LocalProcess:
                    switch (dataPlayer.CurrentHandOffStep)
                    {
                        case HandOffStep.AnalysingReceiver:
                            Player receiver = dataPlayer.GetTeam(_match).PlayerAndJob[dataPlayer.Receiver];
                            Point3D bestPositionTarget = new Point3D();
                            float bestTime = 0;
                            float bestDist = 90;

                            var receiverInfo = new List<ReceiverInfo>();
                            // Runner positions are predicted three seconds ahead, each shifted 0.3
                            // m in X toward the giver's side so the meeting point lies beside the
                            // runner.
                            EvalPositionForBallTransmission(receiverInfo, receiver, 3.0f);
                            Vector3D directionErrorHandOff = dataPlayer.Player.BodyData.Position - receiver.BodyData.Position;
                            Vector3D errorHandOff = (directionErrorHandOff.X > 0) ? new Vector3D(0.3f, 0, 0) : new Vector3D(-0.3f, 0, 0);
                            foreach (var futureInfo in receiverInfo)
                            {
                                futureInfo.position += errorHandOff;
                                Vector3D goal = futureInfo.position - dataPlayer.Player.BodyData.Position;
                                float distance = (float)goal.Length;
                                // A spot qualifies when, after a margin of five game steps, the
                                // giver can reach it at its current speed before the runner gets
                                // there; the first such spot wins and bestTime becomes its
                                // absolute game time.
                                float hardRec = _match.GameTime.GameStepInSecond * 5.0f;
                                if (hardRec < futureInfo.time)
                                {
                                    float timeToGoFar = Physic.GetTimeAtLength(dataPlayer.Player.BodyData.t10Yards, dataPlayer.Player.BodyData.v40Yards, distance, _match.GameTime.GameStepInSecond, dataPlayer.Player.BodyData.Speed);
                                    if (hardRec + timeToGoFar < futureInfo.time)
                                    {
                                        bestPositionTarget = futureInfo.position;
                                        bestTime = futureInfo.time + _match.GameTime.ElapsedGameTimeInSecond;
                                        break;
                                    }
                                }
                                // Until a spot qualifies, the nearest sample so far is kept as a
                                // fallback with bestTime 0, so the WaitingTarget timeout then only
                                // waits while elapsed game time is at most 1.5 s.
                                if (Tools.DistanceIsLowerThan(dataPlayer.Player.BodyData.Position, futureInfo.position, bestDist) == true)
                                {
                                    bestPositionTarget = futureInfo.position;
                                    bestDist = distance;
                                }
                            }
                            dataPlayer.Time = bestTime;
                            dataPlayer.PositionTarget = bestPositionTarget;
                            dataPlayer.CurrentHandOffStep = HandOffStep.MovingToPosition;

                            float distanceFov = (float)(dataPlayer.PositionTarget - dataPlayer.Player.BodyData.Position).Length;
                            dataPlayer.FovParameters.Set(FieldOfVision.DefaultAngleOfVision, distanceFov, FieldOfVision.DefaultVisionSteps);
                            dataPlayer.RequestFieldOfVision.NewRequest(dataPlayer.PositionTarget);
                            break;

                        case HandOffStep.MovingToPosition:
                            Player receiver2 = dataPlayer.GetTeam(_match).PlayerAndJob[dataPlayer.Receiver];
                            // A real hand-off needs the runner within 1.1 m, a fake within 1.6 m;
                            // reaching the spot itself (0.1 m real, 0.8 m fake) also ends the
                            // walk.
                            if ((dataPlayer.DoFake && Tools.DistanceIsLowerThan(receiver2.BodyData.Position, dataPlayer.Player.BodyData.Position, 1.6f)) ||
                                (!dataPlayer.DoFake && Tools.DistanceIsLowerThan(receiver2.BodyData.Position, dataPlayer.Player.BodyData.Position, 1.1f)))
                            {
                                dataPlayer.CurrentHandOffStep = HandOffStep.WaitingTarget;
                                dataPlayer.Player.BodyData.Send(Player.EventID.Stop);
                                break;
                            }
                            else if (dataPlayer.DoFake && CheckPoint(dataPlayer.Player.BodyData.Position, dataPlayer.PositionTarget, 0.8f) ||
                                !dataPlayer.DoFake && CheckPoint(dataPlayer.Player.BodyData.Position, dataPlayer.PositionTarget, 0.1f))
                            {
                                dataPlayer.CurrentHandOffStep = HandOffStep.WaitingTarget;
                                dataPlayer.Player.BodyData.Send(Player.EventID.Stop);
                                break;
                            }

                            UpdateMovementToDirectionAttack(dataPlayer, dataPlayer.PositionTarget - dataPlayer.Player.BodyData.Position);
                            break;

                        case HandOffStep.WaitingTarget:
                            Player receiver3 = dataPlayer.GetTeam(_match).PlayerAndJob[dataPlayer.Receiver];

                            // update receiver position precision
                            if ((dataPlayer.DoFake && Tools.DistanceIsLowerThan(receiver3.BodyData.Position, dataPlayer.Player.BodyData.Position, 1.6f)) ||
                                (!dataPlayer.DoFake && Tools.DistanceIsLowerThan(receiver3.BodyData.Position, dataPlayer.Player.BodyData.Position, 1.1f)))
                            {
                                // The exchange is rolled like the pitch: a draw in tenths above
                                // the hand-off chance marks a hard reception. The giver goes
                                // Pending, its body hands the ball over, the runner gets
                                // ReceiveHandOff and the defence ends its pursuit playbook.
                                if (!dataPlayer.DoFake)
                                {
                                    float chance = _match.Formula.GetHandOffValue(dataPlayer.Player, false, false).Value;
                                    float randMarch = _match.Rand.RandClamped(1, 1001) / 10.0f;
                                    AddEvent(dataPlayer.Player, "try hand off rand :" + randMarch.ToString("#.0") + " chance " + chance.ToString("#.0"));
                                    bool failed = chance < randMarch;
                                    dataPlayer.Send(Player.EventID.Pending);
                                    dataPlayer.Player.BodyData.Send(Player.EventID.HandOff, new EvArgPlayerPass(receiver3.BodyData.Position));
                                    dataPlayer.GetTeamData(_match).SendMessageTo(dataPlayer.Receiver, Player.EventID.ReceiveHandOff, new EvArgPlayerBallTransmission(failed));
                                    dataPlayer.GetOpponentTeamData(_match).SendMessageToAll(Player.EventID.PursuitEndPlaybook, new EvArgOpponentBallTransmition(dataPlayer.Player, receiver3));
                                }
                                else
                                {
                                    dataPlayer.GetOpponentTeamData(_match).SendMessageToAll(Player.EventID.FakeTransmission, new EvArgOpponentBallTransmition(dataPlayer.Player, receiver3));
                                    ExecuteFirstAction(dataPlayer);
                                }
                            }
                            else
                            {
                                // If the runner has not arrived 1.5 s after the planned meeting
                                // time, a real hand-off becomes a QB run toward GamePosition and a
                                // fake just moves on.
                                if (dataPlayer.Time + 1.5 < _match.GameTime.ElapsedGameTimeInSecond)
                                {
                                    if (!dataPlayer.DoFake)
                                    {
                                        EvArgPlayerMoveTo ev = new EvArgPlayerMoveTo(_match.GamePosition, Player.MoveType.Default);
                                        dataPlayer.Send(Player.EventID.QBRun, ev);
                                    }
                                    else
                                    {
                                        ExecuteFirstAction(dataPlayer);
                                    }
                                }
                            }
                            break;
                    }
                    break;
            }
        }
        #endregion
        #region Motion
        /// <summary>
        /// The motion target comes from the match motion table for this id, side and team
        /// direction; vision uses the blinker setting.
        /// </summary>
        private void EnterMotion(StateMachineData data)
        {
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;
            int motionId = playerData.CurrentAction.Argument1.MotionId;
            Direction dir = playerData.CurrentAction.Argument2.Direction;

            playerData.PositionTarget = _match.GetMotionPoint(motionId, dir, playerData.GetTeam(_match).Direction);
            playerData.RequestFieldOfVision.NewRequest(playerData.PositionTarget);
            playerData.FovParameters.SetBlinker();
        }

        private void UpdateMotion(StateMachineData data)
        {
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;
            playerData.MoveType = Player.MoveType.Default;
            // Arrival stops the player and sends ExecuteActions.
            if (!UpdateMovementToPoint(playerData, playerData.PositionTarget))
            {
                playerData.Player.BodyData.Send(Player.EventID.Stop, null);
                playerData.Send(Player.EventID.ExecuteActions);
            }
        }
        #endregion
        #region Shift
        /// <summary>
        /// The shift target comes from the match shift table, like motion.
        /// </summary>
        void EnterShift(StateMachineData data)
        {
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;
            int shiftId = playerData.CurrentAction.Argument1.ShiftId;
            Direction dir = playerData.CurrentAction.Argument2.Direction;

            playerData.PositionTarget = _match.GetShiftPoint(shiftId, dir, playerData.GetTeam(_match).Direction);
            playerData.FovParameters.SetBlinker();
            playerData.RequestFieldOfVision.NewRequest(playerData.PositionTarget);
        }

        private void UpdateShift(StateMachineData data)
        {
            PlayerLogicAttackFSMData playerData = (PlayerLogicAttackFSMData)data;
            playerData.MoveType = Player.MoveType.Default;
            // Same arrival handling as motion.
            if (!UpdateMovementToPoint(playerData, playerData.PositionTarget))
            {
                playerData.Player.BodyData.Send(Player.EventID.Stop, null);
                playerData.Send(Player.EventID.ExecuteActions);
            }
        }
        #endregion
    }
}
