/*
 * Runs each defensive player through a hierarchical state machine built with
 * Sanford.StateMachineToolkit. The constructor creates one State per defensive assignment, gives
 * most of them two fake-reaction substates, and wires the events that move a player between
 * states. ExecuteCurrentAction turns the current playbook action into one of those events. The
 * matching On... transition handler queues routes or sets step fields, the Enter... handler sets
 * field-of-vision and movement parameters, and the Update... handler advances a per-assignment
 * step enum on every logic tick. Per-player state lives in PlayerLogicDefenseFSMData, which the
 * handlers cast from StateMachineData; fields such as Time, PositionTarget and FollowTarget are
 * reused by several assignments, so each entry point sets them before its update reads them. Snap,
 * pass, fake and counter events arrive from outside and either switch state or adjust the current
 * one in place.
 */
using System;
using System.Windows.Media.Media3D;
using System.Linq;
using System.Collections.Generic;
using Sanford.StateMachineToolkit;
using Server.Sql;
using SimulationServer.Enums;
using SimulationServer.Simulation.Events;
using SimulationServer.Utils;
using SimulationServer.FootUSDebug;
using SimulationServer.Structs;
using SimulationServer.Simulation.Formula;
using EventID = SimulationServer.Simulation.Player.EventID;

namespace SimulationServer.Simulation
{
    /// <summary>
    /// Defensive side of AbstractPlayerLogic. States such as _pending, _executeActions, _tackle,
    /// _pursuit, _fumble and _goToEndZone, and the movement and tackle helpers, come from the base
    /// class; this class adds the defense-only states and their handlers.
    /// </summary>
    public class PlayerLogicDefense : AbstractPlayerLogic
    {
        /// <summary>
        /// Man-coverage phases. An outside Bump starts at PreSnap and settles at WaitingSnap, for
        /// which UpdateManCover has no case, so the step holds until SnapDone sets GoUpAtLine. From
        /// there it goes to WaitingTarget or Bump, then PostBump, and finally Shade, which hands
        /// the player to the KeyPlayer state.
        /// </summary>
        public enum ManCoverStep
        {
            PreSnap,
            WaitingSnap,
            GoUpAtLine,
            WaitingTarget,
            Bump,
            PostBump,
            Shade
        }

        /// <summary>
        /// MovingToControlPoint follows the route queued by OnContain. After that, ControlCorridor
        /// and PursuitOpponent alternate depending on whether the ball carrier is in the player's
        /// half of the field.
        /// </summary>
        public enum ContainStep
        {
            MovingToControlPoint,
            ControlCorridor,
            PursuitOpponent
        }

        /// <summary>
        /// OnRush starts directly at PursuitBallHolder. OnRushStraightUp starts at MovingToGoal and
        /// moves on to PursuitBallHolder once the gap route is finished.
        /// </summary>
        public enum RushStep
        {
            WaitingSnap,
            MovingToGoal,
            PursuitBallHolder
        }

        /// <summary>
        /// Set by the four blitz transition handlers and by OnSnapDoneBlitz. MovingToScrimmageLine
        /// leads to MovingToQB, MovingToGoalFake leads to MovingToInitialPosition, and the
        /// attacking steps end in PursuitBallHolder, which hands over to the Pursuit state.
        /// </summary>
        public enum BlitzStep
        {
            Analyse,
            MovingToQB,
            MovingToGoal,
            MovingToGoalFake,
            MovingToScrimmageLine,
            MovingToInitialPosition,
            PursuitBallHolder
        }

        /// <summary>
        /// The path a twisting defender takes relative to its partner. TwistChoice keeps the two
        /// partners on opposite values, and None means the partner has not chosen yet.
        /// </summary>
        public enum TwistDirection
        {
            None,
            Front,
            Rear
        }

        /// <summary>
        /// Key-player phases. Adjust and WaitingSnap last until SnapDone. OnSnapDoneKeyPlayer then
        /// turns them into Follow, or into Prepare for a CB or for a target outside the widest G/T.
        /// Prepare drops to Follow as soon as one of its exit checks fires.
        /// </summary>
        public enum KeyPlayerMode
        {
            PreSnap,
            Adjust,
            WaitingSnap,
            //backpedal
            Prepare,
            Follow,
            //Lecture mirror short route else pursuit
            Lecture
        }

        /// <summary>
        /// Order of use: GoToControlPoint, then CheckAttack for a single update, then ProtectPoint
        /// or FollowAttack until Time runs out, then Hunting, which sends Pursuit.
        /// </summary>
        public enum GapControlStep
        {
            GoToControlPoint,
            CheckAttack,
            ProtectPoint,
            FollowAttack,
            Hunting
        }

        /// <summary>
        /// ReactionTime keeps running the state the player had before the pass. After it,
        /// TryInterception leads either to MovingToPosition and then Intercepting, or straight to
        /// Pursuit.
        /// </summary>
        public enum InterceptionStep
        {
            ReactionTime, MovingToPosition, Intercepting, Pursuit
        }


        /// <summary>
        /// One State per defensive assignment, each built once in the constructor with its entry
        /// and update handlers.
        /// </summary>
        protected State _annoucing, _contain, _twist, _rush, _blitz;
        protected State _gapControl, _manCover, _lecture, _keyplayer, _zoneCover, _shift;

        /// <summary>
        /// _ballInterception is the state entered on PassDone. The constructor nests it under the
        /// base _pursuit state.
        /// </summary>
        protected State _ballInterception, _pursuitOnFake;

        /// <summary>
        /// Builds the defensive states, attaches substates, and then defines transitions. The state
        /// IDs come from StateID, so each event sent through data.Send lands on the handlers
        /// registered here.
        /// </summary>
        public PlayerLogicDefense(Match match)
            : base(match)
        {
            _annoucing = new State((int)StateID.Announcing,
                                new EntryHandler(EnterAnnouncing), null,
                                new UpdateHandler(UpdateAnnouncing));
            _contain = new State((int)StateID.Contain,
                            new EntryHandler(EnterContain), null,
                            new UpdateHandler(UpdateContain));
            _twist = new State((int)StateID.Twist,
                                new EntryHandler(EnterTwist), null,
                                new UpdateHandler(UpdateTwist));
            _rush = new State((int)StateID.Rush,
                                new EntryHandler(EnterRush), null,
                                new UpdateHandler(UpdateRush));
            _blitz = new State((int)StateID.Blitz,
                                new EntryHandler(EnterBlitz), null,
                                new UpdateHandler(UpdateBlitz));
            _gapControl = new State((int)StateID.GapControl,
                                new EntryHandler(EnterGapControl), null,
                                new UpdateHandler(UpdateGapControl));
            _manCover = new State((int)StateID.ManCover,
                                new EntryHandler(EnterManCover), null,
                                new UpdateHandler(UpdateManCover));
            _lecture = new State((int)StateID.Lecture,
                                new EntryHandler(EnterLecture), null,
                                new UpdateHandler(UpdateLecture));
            _keyplayer = new State((int)StateID.KeyPlayer,
                                new EntryHandler(EnterKeyPlayer), null,
                                new UpdateHandler(UpdateKeyPlayer));
            _zoneCover = new State((int)StateID.ZoneCover,
                                    new EntryHandler(EnterZoneCover), null,
                                    new UpdateHandler(UpdateZoneCover));
            _shift = new State((int)StateID.Shift,
                                    new EntryHandler(EnterShift), null,
                                    new UpdateHandler(UpdateShift));


            _ballInterception = new State((int)StateID.BallInterception,
                                    new EntryHandler(EnterInterception), null,
                                    new UpdateHandler(UpdateInterception));
            // Makes the interception state a substate of _pursuit in the toolkit's state
            // hierarchy.
            _pursuit.Substates.Add(_ballInterception);

            _pursuitOnFake = new State((int)StateID.PursuitOnFake,
                                new EntryHandler(EnterPursuitOnFake), null,
                                new UpdateHandler(UpdatePursuitOnFake));

            //
            // Define state's substates
            //
            InitSubAndSuperState(_contain);
            // Each call gives the state its own PursuitOnFake and ContinueOnFake substates. _twist
            // gets them as well, though of the fake events below only FakeTransmission is routed
            // to it.
            InitSubAndSuperState(_twist);
            InitSubAndSuperState(_rush);
            InitSubAndSuperState(_blitz);
            InitSubAndSuperState(_gapControl);
            InitSubAndSuperState(_manCover);
            InitSubAndSuperState(_lecture);
            InitSubAndSuperState(_keyplayer);
            InitSubAndSuperState(_zoneCover);

            // Giving _pursuit the fake substates lets FakeTransmission, Counter and FakeRoute,
            // which all list _pursuit, divert a pursuing player too.
            InitSubAndSuperState(_pursuit);

            //
            // Add state's transitions
            //

            DefineTransition(EventID.Announcing, _pending, _annoucing, null);

            // Pending is accepted only from the announcing state.
            DefineTransitions(EventID.Pending, null, _pending,
                _annoucing);

            // Each assignment event is accepted only from _executeActions or _pending. Its On...
            // handler runs on the way in and prepares routes or step fields that the Enter handler
            // then reads, for example the route queue that EnterContain peeks at.
            DefineTransitions(EventID.Contain, new ActionHandler(OnContain), _contain,
                _executeActions, _pending);
            DefineTransitions(EventID.Twist, new ActionHandler(OnTwist), _twist,
                _executeActions, _pending);
            DefineTransitions(EventID.Rush, new ActionHandler(OnRush), _rush,
                _executeActions, _pending);
            // Rush and RushStraightUp share the _rush state; only their handlers differ, by
            // choosing the starting RushStep.
            DefineTransitions(EventID.RushStraightUp, new ActionHandler(OnRushStraightUp), _rush,
                _executeActions, _pending);
            // The four blitz variants share _blitz. Their handlers differ in the route they queue,
            // the BlitzStep they start at and the initial Time delay.
            DefineTransitions(EventID.Blitz, new ActionHandler(OnBlitz), _blitz,
                _executeActions, _pending);
            DefineTransitions(EventID.BlitzDelay, new ActionHandler(OnBlitzDelay), _blitz,
                _executeActions, _pending);
            DefineTransitions(EventID.BlitzRush, new ActionHandler(OnBlitzRush), _blitz,
                _executeActions, _pending);
            DefineTransitions(EventID.FakeBlitz, new ActionHandler(OnBlitzFake), _blitz,
                _executeActions, _pending);
            // No transition handler is given here: gap control, man cover and key player do all
            // their setup in their Enter handlers.
            DefineTransitions(EventID.GapControl, null, _gapControl,
                _executeActions, _pending);
            DefineTransitions(EventID.ManCover, null, _manCover,
               _executeActions, _pending);
            // Lecture is also reachable from _manCover, when there is no follow target, and from
            // _keyplayer in Lecture mode. KeyPlayer is reachable from _manCover, where the Shade
            // step sends it.
            DefineTransitions(EventID.Lecture, null, _lecture,
               _executeActions, _pending, _manCover, _keyplayer);
            DefineTransitions(EventID.KeyPlayer, null, _keyplayer,
               _executeActions, _pending, _manCover);
            // A tackle can only start from contain, rush, blitz or pursuit. The other states never
            // enter _tackle through this event.
            DefineTransitions(EventID.Tackle, null, _tackle,
                _contain, _rush, _blitz, _pursuit);

            // PassDone is accepted from nearly every state. OnPassDone records the state being
            // left so that the interception reaction time can keep running it. _ballInterception
            // is not among the sources, so a second PassDone during an interception finds no
            // transition.
            DefineTransitions(EventID.PassDone, new ActionHandler(OnPassDone), _ballInterception,
                 _executeActions, _pending, _annoucing, _contain, _twist, _rush, _blitz, _gapControl, _manCover, _lecture,
                 _keyplayer, _tackle, _pursuit, _zoneCover, _shift);

            // Pursuit and PursuitEndPlaybook are also accepted from _fumble and from _pursuit
            // itself, so a pursuing player can be sent Pursuit again.
            DefineTransitions(EventID.Pursuit, new ActionHandler(OnPursuit), _pursuit,
                _ballInterception, _executeActions, _pending, _annoucing, _contain, _twist, _rush, _blitz, _gapControl, _manCover,
                _lecture, _keyplayer, _pursuit, _zoneCover, _shift, _fumble);
            DefineTransitions(EventID.PursuitEndPlaybook, new ActionHandler(OnPursuitEndPlaybook), _pursuit,
                _ballInterception, _executeActions, _pending, _annoucing, _contain, _twist, _rush, _blitz, _gapControl, _manCover,
                _lecture, _keyplayer, _pursuit, _zoneCover, _shift, _fumble);

            // A fumble interrupts any assignment, interception or pursuit.
            DefineTransitions(EventID.Fumble, null, _fumble,
                _ballInterception, _executeActions, _pending, _annoucing, _contain, _twist, _rush, _blitz, _gapControl, _manCover,
                 _lecture, _keyplayer, _pursuit, _zoneCover, _shift);

            DefineTransitions(EventID.ZoneCover, null, _zoneCover,
               _executeActions, _pending);
            DefineTransitions(EventID.Shift, null, _shift,
               _executeActions, _pending);

            // ExecuteActions returns a player to the action list from any assignment, including
            // _executeActions itself. The fake-blitz return and the end of a shift use it to run
            // the next playbook action.
            DefineTransitions(EventID.ExecuteActions, null, _executeActions,
                _executeActions, _pending, _annoucing, _contain, _twist, _rush, _blitz, _gapControl, _manCover,
                 _lecture, _keyplayer, _tackle, _pursuit, _zoneCover, _shift);

            // GoToEndZone is reachable from _ballInterception, which sends it after a successful
            // interception.
            DefineTransitions(EventID.GoToEndZone, new ActionHandler(OnGoToEndZone), _goToEndZone,
                _pending, _executeActions, _pursuit, _ballInterception);

            //
            // Define state's internal transitions
            //
            DefineInternalTransitions(EventID.FakeTransmission,
                                     new ActionHandler(OnFakeTransmission),
                                            _contain,
                                            _twist,
                                            _rush,
                                            _blitz,
                                            _gapControl,
                                            _manCover,
                                            _lecture,
                                            _keyplayer,
                                            _zoneCover,
                                            _tackle,
                                            _pursuit);
            // Internal transitions run their handler without leaving the current state. Counter,
            // like FakeTransmission above, only sets a reaction timer and may then send an event
            // into one of the fake substates.
            DefineInternalTransitions(EventID.Counter,
                                     new ActionHandler(OnCounter),
                                            _contain,
                                            _rush,
                                            _blitz,
                                            _gapControl,
                                            _manCover,
                                            _lecture,
                                            _keyplayer,
                                            _tackle,
                                            _pursuit);
            // FakeRoute is bound to OnFakeRoute, which forwards to the same OnCounter logic as
            // Counter.
            DefineInternalTransitions(EventID.FakeRoute,
                                     new ActionHandler(OnFakeRoute),
                                            _contain,
                                            _rush,
                                            _blitz,
                                            _gapControl,
                                            _manCover,
                                            _lecture,
                                            _keyplayer,
                                            _zoneCover,
                                            _tackle,
                                            _pursuit);
            // While announcing, teammates' key-player announcements prune this player's candidate
            // list, and ReAnnouncing forces a new choice.
            DefineInternalTransition(EventID.AnnouncingKeyPlayer, _annoucing, new ActionHandler(OnAnnouncement));
            DefineInternalTransition(EventID.ReAnnouncing, _annoucing, new ActionHandler(OnReAnnounce));
            // SnapDone is handled only in man cover, blitz and key player. The other states define
            // nothing for it here.
            DefineInternalTransition(EventID.SnapDone, _manCover, new ActionHandler(OnSnapDoneManCover));
            DefineInternalTransition(EventID.SnapDone, _blitz, new ActionHandler(OnSnapDoneBlitz));
            DefineInternalTransition(EventID.SnapDone, _keyplayer, new ActionHandler(OnSnapDoneKeyPlayer));
        }

        /// <summary>
        /// The handlers below cast their data to PlayerLogicDefenseFSMData, so player data for this
        /// logic is created here.
        /// </summary>
        public override PlayerLogicFSMData GetData(Player player)
        {
            return new PlayerLogicDefenseFSMData(player);
        }

        /// <summary>
        /// Maps the current playbook action to the event that enters its state. Both zone-cover
        /// actions share ZoneCover, and EnterZoneCover reads the zone from the action's arguments.
        /// Any other action is left to the base class.
        /// </summary>
        protected override void ExecuteCurrentAction(PlayerLogicFSMData data)
        {
            switch (data.CurrentAction.Action)
            {
                case PlaybookAction.SHIFT_DEFENSE:
                    data.Send(EventID.Shift);
                    break;
                case PlaybookAction.CONTAIN:
                    data.Send(EventID.Contain);
                    break;
                case PlaybookAction.TWIST:
                    data.Send(EventID.Twist);
                    break;
                case PlaybookAction.KEY_PLAYER:
                    data.Send(EventID.KeyPlayer);
                    break;
                case PlaybookAction.MAN_COVER:
                    data.Send(EventID.ManCover);
                    break;
                case PlaybookAction.GAP_CONTROL:
                    data.Send(EventID.GapControl);
                    break;
                case PlaybookAction.RUSH:
                    data.Send(EventID.Rush);
                    break;
                case PlaybookAction.RUSH_STRAIGHT_UP:
                    data.Send(EventID.RushStraightUp);
                    break;
                case PlaybookAction.BLITZ:
                    data.Send(EventID.Blitz);
                    break;
                case PlaybookAction.BLITZ_DELAY:
                    data.Send(EventID.BlitzDelay);
                    break;
                case PlaybookAction.BLITZ_RUSH:
                    data.Send(EventID.BlitzRush);
                    break;
                case PlaybookAction.FAKE_BLITZ:
                    data.Send(EventID.FakeBlitz);
                    break;
                case PlaybookAction.ZONE_COVER_NEAR:
                case PlaybookAction.ZONE_COVER_DEEP:
                    data.Send(EventID.ZoneCover);
                    break;
                default:
                    base.ExecuteCurrentAction(data);
                    break;
            }
        }

        /// <summary>
        /// Creates a fresh pair of substates for each parent rather than sharing one. Because
        /// GoBackItsFake is defined from each copy to its own parent, the player always returns to
        /// the state it was in when the fake arrived.
        /// </summary>
        private void InitSubAndSuperState(State state)
        {
            State pursuitSubState = new State((int)StateID.PursuitOnFake,
                                new EntryHandler(EnterPursuitOnFake), null,
                                new UpdateHandler(UpdatePursuitOnFake));
            DefineTransition(EventID.PursuitOnFake, state, pursuitSubState, null);
            DefineTransition(EventID.GoBackItsFake, pursuitSubState, state, null);
            state.Substates.Add(pursuitSubState);

            State continueSubState = new State((int)StateID.ContinueOnFake,
                                     new EntryHandler(EnterContinueOnFake), null,
                                     new UpdateHandler(UpdateContinueOnFake));
            DefineTransition(EventID.ContinueOnFake, state, continueSubState, null);
            DefineTransition(EventID.GoBackItsFake, continueSubState, state, null);
            state.Substates.Add(continueSubState);
        }

        /// <summary>
        /// Looks up the action's gap number through _match.Gap and queues that field point as the
        /// only route step.
        /// </summary>
        private void InitRouteActionToGap(PlayerLogicDefenseFSMData data)
        {
            Point3D gapPosition = _match.Gap((int)data.CurrentAction.Argument1.Gap);
            InitRouteActionToPoint(gapPosition, data);
        }

        /// <summary>
        /// Serialises the point with ActionArgument.GetString as a POSITION argument and makes it
        /// the single MOVE_TO in the queue. Clearing the queue drops any earlier steps, and
        /// resetting CurrentRouteAction with GoNextRouteAction set makes the route-following helper
        /// start over from this step.
        /// </summary>
        private void InitRouteActionToPoint(Point3D gapPosition, PlayerLogicDefenseFSMData data)
        {
            ActionArgument routeArg = new ActionArgument(ActionArgument.GetString(gapPosition),
                                                           Playbook_Actions_Arg.POSITION);
            data.RouteActions.Clear();
            data.RouteActions.Enqueue(new RouteAction(Route_Actions_Type.MOVE_TO, routeArg));
            data.CurrentRouteAction = null;
            data.GoNextRouteAction = true;
        }

        #region Send to Player

        protected override void AskTackle(PlayerLogicFSMData data, Player ballHolder)
        {
            base.AskTackle(data, ballHolder);
        }

        #endregion Send to Player

        #region Send to state machine

        /// <summary>
        /// These overloads match the toolkit's ActionHandler signature, cast the generic data to
        /// the defensive type, and unpack args[0] when the event carries an argument.
        /// </summary>
        private void OnSnapDoneBlitz(object[] args, StateMachineData data)
        {
            OnSnapDoneBlitz((PlayerLogicDefenseFSMData)data);
        }

        private void OnSnapDoneManCover(object[] args, StateMachineData data)
        {
            OnSnapDoneManCover((PlayerLogicDefenseFSMData)data);
        }

        private void OnTwist(object[] args, StateMachineData data)
        {
            OnTwist((PlayerLogicDefenseFSMData)data);
        }

        private void OnContain(object[] args, StateMachineData data)
        {
            OnContain((PlayerLogicDefenseFSMData)data);
        }

        private void OnBlitz(object[] args, StateMachineData data)
        {
            OnBlitz((PlayerLogicDefenseFSMData)data);
        }

        private void OnBlitzDelay(object[] args, StateMachineData data)
        {
            OnBlitzDelay((PlayerLogicDefenseFSMData)data);
        }

        private void OnBlitzRush(object[] args, StateMachineData data)
        {
            OnBlitzRush((PlayerLogicDefenseFSMData)data);
        }

        private void OnBlitzFake(object[] args, StateMachineData data)
        {
            OnBlitzFake((PlayerLogicDefenseFSMData)data);
        }

        private void OnRush(object[] args, StateMachineData data)
        {
            OnRush((PlayerLogicDefenseFSMData)data);
        }

        private void OnRushStraightUp(object[] args, StateMachineData data)
        {
            OnRushStraightUp((PlayerLogicDefenseFSMData)data);
        }

        private void OnSnapDoneKeyPlayer(object[] args, StateMachineData data)
        {
            OnSnapDoneKeyPlayer((PlayerLogicDefenseFSMData)data);
        }

        private void OnAnnouncement(object[] args, StateMachineData data)
        {
            OnAnnouncement((PlayerLogicDefenseFSMData)data, (EvArgPlayerJob)args[0]);
        }

        private void OnReAnnounce(object[] args, StateMachineData data)
        {
            OnReAnnounce((PlayerLogicDefenseFSMData)data);
        }

        private void OnPassDone(object[] args, StateMachineData data)
        {
            OnPassDone((PlayerLogicDefenseFSMData)data, (EvArgPlayerOpponentPass)args[0]);
        }

        private void OnFakeTransmission(object[] args, StateMachineData data)
        {
            OnFakeTransmission((PlayerLogicDefenseFSMData)data, (EvArgOpponentBallTransmition)args[0]);
        }

        private void OnCounter(object[] args, StateMachineData data)
        {
            OnCounter((PlayerLogicDefenseFSMData)data, (EvArgPlayerJob)args[0]);
        }

        /// <summary>
        /// Forwards to OnCounter with the same EvArgPlayerJob, so a fake route gets the same
        /// reaction as a counter.
        /// </summary>
        private void OnFakeRoute(object[] args, StateMachineData data)
        {
            OnCounter((PlayerLogicDefenseFSMData)data, (EvArgPlayerJob)args[0]);
        }

        #endregion Send to state machine

        #region Action from state machine Events

        /// <summary>
        /// Starts from the formula's reactivity value. When exactly one of the two AlreadyUseGame
        /// flags is set, the value is forced to 0 if the flagged team is defending and to 1.5 if it
        /// is attacking; with both or neither flagged, the formula value stands. For example, with
        /// only LocalAlreadyUseGame set and defense index 0, the time becomes 0 and the player
        /// ignores the fake.
        /// </summary>
        private void OnFakeTransmission(PlayerLogicDefenseFSMData data, EvArgOpponentBallTransmition arg)
        {
            float timeReactivityOnFake = _match.Formula.GetReactivityOnFakeValue(data.Player).Value;
            if (_match.LocalAlreadyUseGame != _match.VisitorAlreadyUseGame)
            {
                if ((_match.GetDefenseIndex() == 0 && _match.LocalAlreadyUseGame)
                    || (_match.GetDefenseIndex() == 1 && _match.VisitorAlreadyUseGame))
                {
                    timeReactivityOnFake = 0;
                }
                else if ((_match.GetAttackIndex() == 0 && _match.LocalAlreadyUseGame)
                    || (_match.GetAttackIndex() == 1 && _match.VisitorAlreadyUseGame))
                {
                    timeReactivityOnFake = 1.5f;
                }
            }
            AddEvent(data.Player, "Reactivity on fake transmission" + timeReactivityOnFake);
            // Only a positive time diverts the player. FakeTarget and TimeReactivityOnFake are set
            // before the event, because UpdatePursuitOnFake reads both from its first update.
            if (timeReactivityOnFake > 0)
            {
                data.FakeTarget = arg.Receiver;
                data.TimeReactivityOnFake = timeReactivityOnFake;
                data.Send(EventID.PursuitOnFake);
            }
        }

        /// <summary>
        /// Uses the same reaction-time rule as OnFakeTransmission, but the player reacts only when
        /// the job named in the counter is its FollowTarget, MirrorTarget or TackleTarget. Each of
        /// these is null-checked, so a player with none of them ignores the counter.
        /// </summary>
        private void OnCounter(PlayerLogicDefenseFSMData data, EvArgPlayerJob arg)
        {
            float timeReactivityOnFake = _match.Formula.GetReactivityOnFakeValue(data.Player).Value;
            if (_match.LocalAlreadyUseGame != _match.VisitorAlreadyUseGame)
            {
                if ((_match.GetDefenseIndex() == 0 && _match.LocalAlreadyUseGame)
                    || (_match.GetDefenseIndex() == 1 && _match.VisitorAlreadyUseGame))
                {
                    timeReactivityOnFake = 0;
                }
                else if ((_match.GetAttackIndex() == 0 && _match.LocalAlreadyUseGame)
                    || (_match.GetAttackIndex() == 1 && _match.VisitorAlreadyUseGame))
                {
                    timeReactivityOnFake = 1.5f;
                }
            }
            if (timeReactivityOnFake > 0)
            {
                if (((data.FollowTarget != null && data.FollowTarget.Job == arg.job) ||
                     (data.MirrorTarget != null && data.MirrorTarget.Job == arg.job) ||
                     (data.TackleTarget != null && data.TackleTarget.Job == arg.job)))
                {
                    AddEvent(data.Player, "Reactivity on counter " + timeReactivityOnFake);
                    data.TimeReactivityOnFake = timeReactivityOnFake;
                    // ContinueOnFake makes the player keep running along its current body
                    // direction until TimeReactivityOnFake runs out.
                    data.Send(EventID.ContinueOnFake);
                }
            }
        }

        protected override void OnPursuit(PlayerLogicFSMData data, EvArgOpponentBallTransmition opponentPass)
        {
            PlayerLogicDefenseFSMData defData = data as PlayerLogicDefenseFSMData;
            base.OnPursuit(defData, opponentPass);
        }

        protected override void OnPursuitEndPlaybook(PlayerLogicFSMData data, EvArgOpponentBallTransmition opponentPass)
        {
            PlayerLogicDefenseFSMData defData = data as PlayerLogicDefenseFSMData;
            base.OnPursuitEndPlaybook(defData, opponentPass);
        }

        /// <summary>
        /// Removes the first opponent whose job matches the announced one from this player's
        /// field-of-vision list. The ChoosingTarget step picks from that list, so the player will
        /// not choose an opponent a teammate has already taken.
        /// </summary>
        private void OnAnnouncement(PlayerLogicDefenseFSMData data, EvArgPlayerJob arg)
        {
            if (data.PlayersInFOV.Opponents.Count > 0)
            {
                for (int i = 0; i < data.PlayersInFOV.Opponents.Count; i++)
                {
                    if (data.PlayersInFOV.Opponents[i].Player.Job == arg.job)
                    {
                        data.PlayersInFOV.Opponents.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returning to ChoosingTarget skips the SearchingTarget delay. The next UpdateAnnouncing
        /// picks again from whatever remains in the opponent list.
        /// </summary>
        private void OnReAnnounce(PlayerLogicDefenseFSMData data)
        {
            data.AnnoucementStep = AnnoucementStep.ChoosingTarget;
            data.FollowTarget = null;
        }

        #endregion Action from state machine Events

        #region Default

        /// <summary>
        /// Scans the playbook actions in order and acts only on the first MAN_COVER or KEY_PLAYER;
        /// every branch ends with a break.
        /// </summary>
        private void EnterAnnouncing(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Announcing");
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;

            foreach (PlayerAction action in logicData.Actions)
            {
                if (action.Action == PlaybookAction.MAN_COVER)
                {
                    logicData.CurrentAction = action;
                    logicData.AnnoucementStep = AnnoucementStep.SearchingTarget;
                    // The search delay grows with distance from the ball side of the formation:
                    // one logic step for CB, three for SS/FS, five for OLB/MLB, seven for
                    // DE/DT/NT. A job type not listed keeps whatever Time held before.
                    switch (logicData.Player.Job.type)
                    {
                        case Player_Type.CB:
                            logicData.Time = _match.GameTime.LogicGameStepInSecond;
                            break;
                        case Player_Type.SS:
                        case Player_Type.FS:
                            logicData.Time = _match.GameTime.LogicGameStepInSecond * 3;
                            break;
                        case Player_Type.OLB:
                            logicData.Time = _match.GameTime.LogicGameStepInSecond * 5;
                            break;
                        case Player_Type.MLB:
                            logicData.Time = _match.GameTime.LogicGameStepInSecond * 5;
                            break;
                        case Player_Type.DE:
                            logicData.Time = _match.GameTime.LogicGameStepInSecond * 7;
                            break;
                        case Player_Type.DT:
                            logicData.Time = _match.GameTime.LogicGameStepInSecond * 7;
                            break;
                        case Player_Type.NT:
                            logicData.Time = _match.GameTime.LogicGameStepInSecond * 7;
                            break;
                    }
                    // A wide field-of-vision request built from the player's facing, so the search
                    // step has a populated opponent list when its delay expires.
                    logicData.FovParameters.Set(180, Tools.YardToMeter(100), 16);
                    logicData.RequestFieldOfVision.NewRequest(logicData.Player.BodyData.Direction);
                    break;
                }
                else if (action.Action == PlaybookAction.KEY_PLAYER)
                {
                    // A KEY_PLAYER action names the opponent directly by type, so no search is
                    // needed. The choice is broadcast to the player's whole team through
                    // AnnouncingKeyPlayer. This branch leaves CurrentAction and AnnoucementStep as
                    // they were.
                    Player playerOpponentTarget = _match.GetPlayerInTeamFromPlayerType(logicData.Player.OpponentIndex, action.Argument1.PlayerType);
                    if (playerOpponentTarget == null)
                    {
                        // No opponent of that type: leave FollowTarget unchanged and stop
                        // scanning.
                        break;
                    }
                    logicData.FollowTarget = playerOpponentTarget;
                    _match.TeamsData[logicData.Player.TeamIndex].SendMessageToAll(EventID.AnnouncingKeyPlayer,
                                                                      new EvArgPlayerJob(playerOpponentTarget.Job));
                    break;
                }
            }
        }

        private void UpdateAnnouncing(StateMachineData data)
        {
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;
            // Nothing to do until the MAN_COVER branch of EnterAnnouncing has set CurrentAction.
            if (logicData.CurrentAction == null)
                return;
            switch (logicData.AnnoucementStep)
            {
                case AnnoucementStep.SearchingTarget:
                    // Counts down the per-job delay by one logic step per update. For an SS the
                    // delay is three steps: it reaches 0 on the third update, and the list is
                    // processed then. A CB processes on its first update.
                    logicData.Time -= _match.GameTime.LogicGameStepInSecond;
                    if (logicData.Time <= 0)
                    {
                        // Sorts by PlayerAndDist.CompareAngle, then removes QB, C, G and T in
                        // place. The index only advances when nothing was removed, so consecutive
                        // removals are not skipped.
                        logicData.PlayersInFOV.Opponents.Sort(PlayerAndDist.CompareAngle);
                        for (int i = 0; i < logicData.PlayersInFOV.Opponents.Count;)
                        {
                            Player_Type type = logicData.PlayersInFOV.Opponents[i].Player.Job.type;
                            if (type == Player_Type.QB || type == Player_Type.C || type == Player_Type.G || type == Player_Type.T)
                            {
                                logicData.PlayersInFOV.Opponents.RemoveAt(i);
                            }
                            else
                            {
                                i++;
                            }
                        }
                        logicData.AnnoucementStep = AnnoucementStep.ChoosingTarget;
                    }
                    break;
                case AnnoucementStep.ChoosingTarget:
                    // With an empty list the player keeps a null FollowTarget but still moves on
                    // to Waiting. EnterManCover later sends it to Lecture in that case.
                    if (logicData.PlayersInFOV.Opponents.Count > 0)
                    {
                        Team team = logicData.GetTeam(_match);
                        List<PlayerAndDist> temp = new List<PlayerAndDist>();
                        temp.AddRange(logicData.PlayersInFOV.Opponents);
                        // The list is reversed when the player's X and the team's Direction.Y have
                        // the same sign, so First() reads from the other end of the angle order.
                        // For example, X = 5 with Direction.Y = 1 gives 5 > 0, and the list is
                        // reversed.
                        if (logicData.Player.BodyData.Position.X * team.Direction.Y > 0)
                        {
                            temp.Reverse();
                        }

                        //Pick opponent target priority
                        PlayerAndDist playerAndDist;
                        // Priority by the defender's job: SS/FS/CB take the first WR, then the
                        // first TE, then anyone. All other jobs take the first TE, then the first
                        // HB/FB, then anyone. FirstOrDefault returns the default PlayerAndDist
                        // when nothing matches, which IsEmpty detects.
                        switch (logicData.Player.Job.type)
                        {
                            case Player_Type.SS:
                            case Player_Type.FS:
                            case Player_Type.CB:
                                playerAndDist = temp.FirstOrDefault(opponentElt => opponentElt.Player.Job.type == Player_Type.WR);
                                if (playerAndDist.IsEmpty())
                                {
                                    playerAndDist = temp.FirstOrDefault(opponentElt => opponentElt.Player.Job.type == Player_Type.TE);
                                }
                                if (playerAndDist.IsEmpty())
                                {
                                    playerAndDist = temp.First();
                                }
                                break;
                            default:
                                playerAndDist = temp.FirstOrDefault(opponentElt => opponentElt.Player.Job.type == Player_Type.TE);
                                if (playerAndDist.IsEmpty())
                                {
                                    playerAndDist = temp.FirstOrDefault(opponentElt => opponentElt.Player.Job.type == Player_Type.HB || opponentElt.Player.Job.type == Player_Type.FB);
                                }
                                if (playerAndDist.IsEmpty())
                                {
                                    playerAndDist = temp.First();
                                }
                                break;
                        }
                        DebugLog.DisplayAnnouncementTarget(logicData.PlayersInFOV.Opponents, logicData.Player);

                        logicData.FollowTarget = playerAndDist.Player;
                        // The chosen opponent is also dropped from this player's own list, so a
                        // later ReAnnouncing cannot pick it again.
                        logicData.PlayersInFOV.Opponents.Remove(playerAndDist);
                        DebugLog.Text(logicData.Player.Job + " targets " +
                            logicData.FollowTarget.Job, _match.IsFuturSimulationRunning);

                        EvArgPlayerJob evKeyPlayer = new EvArgPlayerJob(logicData.FollowTarget.Job);
                        // Teammates receive AnnouncingKeyPlayer, whose handler OnAnnouncement
                        // removes this opponent from their lists. The team-level
                        // PlayerAnnouncement, carrying the distance, is sent only when the
                        // announcement formula returns a positive value.
                        _match.TeamsData[logicData.Player.TeamIndex].SendMessageToAll(EventID.AnnouncingKeyPlayer, evKeyPlayer);
                        //Reactivity annoucement
                        if (_match.Formula.GetAnnouncementValue(logicData.Player, _match.Rand).Value > 0)
                        {
                            EvArgTeamPlayerAnnoucement evTeamAnnoucement =
                                new EvArgTeamPlayerAnnoucement(logicData.Player.Job, logicData.FollowTarget.Job,
                                    playerAndDist.distance);

                            _match.TeamsData[logicData.Player.TeamIndex].Send(Team.EventID.PlayerAnnouncement,
                                evTeamAnnoucement);
                        }
                    }
                    // Waiting has no case in this switch, so announcing stays idle until another
                    // event arrives.
                    logicData.AnnoucementStep = AnnoucementStep.Waiting;
                    break;
            }
        }

        #endregion Default

        #region GapControl

        /// <summary>
        /// Turns the action's gap pair into a control point between two gaps, sets the gap-control
        /// field of vision with RoughPathContact path finding, and starts at GoToControlPoint.
        /// </summary>
        private void EnterGapControl(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Gap Control");
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;
            /*
             * A gap is simply a space between two players or pairs of opposing players. 
             * The conjunction of two gaps, for example, 3-5 would be a square that is placed at the midpoint of gaps 3 & 5.
             */

            switch (logicData.CurrentAction.Argument1.GapPair)
            {
                // X is halfway between the two gaps, Y comes from the first gap, and Z is 0. For
                // example, Gap(2).X = 1 and Gap(3).X = 3 give X = 1 + (3 - 1) / 2 = 2.
                case Parameter_Gap_Pair.GapPair23:
                    logicData.PositionTarget =
                        new Point3D(_match.Gap(2).X + ((_match.Gap(3).X - _match.Gap(2).X) / 2), _match.Gap(2).Y, 0);
                    break;

                case Parameter_Gap_Pair.GapPair35:
                    logicData.PositionTarget =
                        new Point3D(_match.Gap(3).X + ((_match.Gap(5).X - _match.Gap(3).X) / 2), _match.Gap(3).Y, 0);
                    break;

                case Parameter_Gap_Pair.GapPair42:
                    logicData.PositionTarget =
                        new Point3D(_match.Gap(4).X + ((_match.Gap(2).X - _match.Gap(4).X) / 2), _match.Gap(4).Y, 0);
                    break;

                case Parameter_Gap_Pair.GapPair57:
                    logicData.PositionTarget =
                        new Point3D(_match.Gap(5).X + ((_match.Gap(7).X - _match.Gap(5).X) / 2), _match.Gap(5).Y, 0);
                    break;

                case Parameter_Gap_Pair.GapPair64:
                    logicData.PositionTarget =
                        new Point3D(_match.Gap(6).X + ((_match.Gap(4).X - _match.Gap(6).X) / 2), _match.Gap(6).Y, 0);
                    break;

                case Parameter_Gap_Pair.GapPair79:
                    logicData.PositionTarget =
                        new Point3D(_match.Gap(7).X + ((_match.Gap(9).X - _match.Gap(7).X) / 2), _match.Gap(7).Y, 0);
                    break;

                case Parameter_Gap_Pair.GapPair86:
                    logicData.PositionTarget =
                        new Point3D(_match.Gap(8).X + ((_match.Gap(6).X - _match.Gap(8).X) / 2), _match.Gap(8).Y, 0);
                    break;

                // Any other pair value places the control point on Gap(0).
                default:
                    logicData.PositionTarget =
                        new Point3D(_match.Gap(0).X, _match.Gap(0).Y, 0);
                    break;
            }

            logicData.GapControlStep = GapControlStep.GoToControlPoint;
            logicData.FovParameters.Set(Constant.AngleGapControl, Constant.DistanceGapControl,
                Constant.NbStepGapControl);
            logicData.FovParameters.SetPathFind(FieldOfVisionParameters.PathFindType.RoughPathContact);
            logicData.RequestFieldOfVision.NewRequest(logicData.PositionTarget);
        }

        /// <summary>
        /// Runs the gap-control steps, then a second switch that counts down Time for the steps
        /// that have a time limit.
        /// </summary>
        private void UpdateGapControl(StateMachineData data)
        {
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;

            switch (logicData.GapControlStep)
            {
                case GapControlStep.GoToControlPoint:
                    // UpdateMovementToPoint returns false once the player has arrived. At that
                    // moment the timer for the protect and follow phases is armed.
                    if (!UpdateMovementToPoint(logicData, logicData.PositionTarget))
                    {
                        logicData.TimeBlock = 0;
                        logicData.Time = Constant.GapControlTime;
                        logicData.GapControlStep = GapControlStep.CheckAttack;
                    }
                    break;

                // Runs for a single update: stop, face upfield, then look for a screen runner. The
                // step becomes FollowAttack when a moving screen runner is found, otherwise
                // ProtectPoint.
                case GapControlStep.CheckAttack:
                    logicData.Player.BodyData.Send(EventID.Stop);
                    logicData.GapControlStep = GapControlStep.ProtectPoint;
                    logicData.RequestFieldOfVision.NewRequest(_match.Teams[logicData.Player.TeamIndex].Direction);
                    if (logicData.PlayersInFOV.Opponents.Count > 0)
                    {
                        // Only the first screen runner found in sort order counts. If that runner
                        // has a speed of 0, the break ends the search and the player stays on
                        // ProtectPoint.
                        logicData.PlayersInFOV.Opponents.Sort();
                        foreach (PlayerAndDist playerAndDist in logicData.PlayersInFOV.Opponents)
                        {
                            if (playerAndDist.IsEmpty())
                                continue;
                            if (playerAndDist.Player.LogicData.CurrentAction != null)
                            {
                                if (playerAndDist.Player.LogicData.CurrentAction.Action == PlaybookAction.SCREEN)
                                {
                                    if (playerAndDist.Player.BodyData.Speed <= 0)
                                        break;
                                    logicData.FollowTarget = playerAndDist.Player;
                                    logicData.GapControlStep = GapControlStep.FollowAttack;
                                    break;
                                }
                            }
                        }
                    }
                    break;

                case GapControlStep.ProtectPoint:
                    // When CheckPoint reports the player away from the point, it walks back and
                    // stops on arrival; when it is at the point, it stays stopped.
                    if (!CheckPoint(logicData.Player.BodyData.Position, logicData.PositionTarget))
                    {
                        if (!UpdateMovementToPoint(logicData, logicData.PositionTarget))
                        {
                            logicData.Player.BodyData.Send(EventID.Stop);
                        }
                    }
                    else
                    {
                        logicData.Player.BodyData.Send(EventID.Stop);
                    }
                    break;

                // Follows an attack by moving along the team direction, not toward FollowTarget.
                case GapControlStep.FollowAttack:
                    Vector3D direction = _match.Teams[logicData.Player.TeamIndex].Direction;
                    UpdateMovementToDirection(logicData, direction);
                    break;

                // The step set by the timer below; the Pursuit transition ends gap control.
                case GapControlStep.Hunting:
                    logicData.Send(EventID.Pursuit);
                    break;
            }

            // Time is checked before it is decremented, and the countdown already starts in the
            // CheckAttack update, after which the step is ProtectPoint or FollowAttack. With
            // GapControlTime 2 and a 0.5 step, Time reads 1.5, 1.0, 0.5 and 0 on four updates, the
            // fifth sets Hunting, and the sixth sends Pursuit.
            switch (logicData.GapControlStep)
            {
                case GapControlStep.ProtectPoint:
                case GapControlStep.FollowAttack:
                    if (logicData.Time <= 0.0f)
                    {
                        logicData.GapControlStep = GapControlStep.Hunting;
                    }
                    else
                    {
                        logicData.Time -= _match.GameTime.LogicGameStepInSecond;
                    }
                    break;
            }
        }

        #endregion GapControl

        #region Man Cover

        /// <summary>
        /// At the snap the player heads for the line of scrimmage in front of its target: the
        /// target's X, half a yard from GamePosition.Y on the player's own side, which is why the
        /// team Direction.Y is subtracted. OnSnapDone is then called.
        /// </summary>
        private void OnSnapDoneManCover(PlayerLogicDefenseFSMData data)
        {
            data.PositionTarget = new Point3D(data.FollowTarget.BodyData.Position.X,
                    _match.GamePosition.Y - Tools.YardToMeter(0.5f) * data.GetTeam(_match).Direction.Y, 0);
            data.ManCoverStep = ManCoverStep.GoUpAtLine;
            OnSnapDone(data);
        }

        /// <summary>
        /// Reads the man-cover tackle boost, then picks the starting step from the action's
        /// ManCover argument and points the field of vision at the target.
        /// </summary>
        private void EnterManCover(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Man Cover");
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;

            logicData.TackleBoostValue = _match.Formula.GetManCoverTackleBoostValue(logicData.Player).Value;

            // Man cover needs a target from the announcing phase. Without one, the player switches
            // to Lecture, and the rest of this method would dereference the null target.
            if (logicData.FollowTarget == null)
            {
                logicData.Send(EventID.Lecture);
                return;
            }

            switch (logicData.CurrentAction.Argument1.ManCover)
            {
                case Parameter_ManCover.Bump:
                    Point3D followTargetPosition = logicData.FollowTarget.BodyData.Position;
                    // A Bump target outside Gap(7) in absolute X is met at the line before the
                    // snap (PreSnap). A target inside it is not bumped, and the player goes
                    // straight to Shade.
                    if (Math.Abs(followTargetPosition.X) > Math.Abs(_match.Gap(7).X))
                    {
                        logicData.PositionTarget = new Point3D(logicData.FollowTarget.BodyData.Position.X,
                            _match.GamePosition.Y - Tools.YardToMeter(0.5f) * logicData.GetTeam(_match).Direction.Y,
                            logicData.Player.BodyData.Position.Z);

                        logicData.ManCoverStep = ManCoverStep.PreSnap;

                        logicData.FovParameters.SetBlinker();
                    }
                    else
                    {
                        logicData.ManCoverStep = ManCoverStep.Shade;
                        logicData.FovParameters.Set(Constant.AngleBump, Constant.DistanceBump, Constant.NbStepBump);
                    }
                    break;
                case Parameter_ManCover.Shade:
                    logicData.ManCoverStep = ManCoverStep.Shade;
                    break;
            }

            logicData.RequestFieldOfVision.NewRequest(logicData.FollowTarget.BodyData.Position);
        }

        /// <summary>
        /// Advances the man-cover steps. GoUpAtLine, WaitingTarget, Bump and PostBump all measure
        /// the player against FollowTarget, so the target must stay non-null through them.
        /// </summary>
        private void UpdateManCover(StateMachineData data)
        {
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;

            switch (logicData.ManCoverStep)
            {
                case ManCoverStep.PreSnap:
                    // UpdateMovementToPoint returns true while still moving; on arrival the player
                    // stops, faces upfield and waits in WaitingSnap for SnapDone.
                    if (UpdateMovementToPoint(logicData, logicData.PositionTarget, 0.1f))
                        return;

                    logicData.ManCoverStep = ManCoverStep.WaitingSnap;
                    logicData.FovParameters.Set(Constant.AngleBump, Constant.DistanceBump, Constant.NbStepBump);
                    logicData.Player.BodyData.Send(EventID.Stop);
                    logicData.RequestFieldOfVision.NewRequest(_match.Teams[logicData.Player.TeamIndex].Direction);

                    break;

                case ManCoverStep.GoUpAtLine:
                    // The angle is between the vector from the target to the player and the
                    // target's facing. Above 90 degrees the player is behind the target's line of
                    // travel, so the bump is abandoned for Shade.
                    Vector3D vect = logicData.Player.BodyData.Position - logicData.FollowTarget.BodyData.Position;
                    double angle = Math.Abs(Vector3D.AngleBetween(vect, logicData.FollowTarget.BodyData.Direction));
                    if (angle > 90)
                    {
                        logicData.ManCoverStep = ManCoverStep.Shade;
                        return;
                    }

                    Vector3D fvect = logicData.Player.BodyData.Position - logicData.FollowTarget.BodyData.Position;
                    // Closer than 1.5 to the target starts the bump and arms its timer with
                    // BumpTime.
                    if (fvect.Length < 1.5)
                    {
                        logicData.ManCoverStep = ManCoverStep.Bump;
                        logicData.Time = Constant.BumpTime;
                        return;
                    }
                    // The approach point keeps only the target's X; its Y and Z are 0. Once that
                    // point is reached, the player stops and waits up to ManCoverWaitingTime for
                    // the target to come close.
                    logicData.PositionTarget = new Point3D(logicData.FollowTarget.BodyData.Position.X, 0, 0);
                    if (UpdateMovementToPoint(logicData, logicData.PositionTarget))
                        return;

                    logicData.ManCoverStep = ManCoverStep.WaitingTarget;
                    logicData.Time = Constant.ManCoverWaitingTime;
                    logicData.Player.BodyData.Send(EventID.Stop);

                    break;

                case ManCoverStep.WaitingTarget:
                    // Keeps sliding to the target's X while waiting; a target within 1.5 starts
                    // the bump, and an expired wait falls back to Shade.
                    logicData.PositionTarget = new Point3D(logicData.FollowTarget.BodyData.Position.X, 0, 0);
                    UpdateMovementToPoint(logicData, logicData.PositionTarget);

                    Vector3D fvect2 = logicData.Player.BodyData.Position - logicData.FollowTarget.BodyData.Position;
                    if (fvect2.Length < 1.5)
                    {
                        logicData.RequestFieldOfVision.NewRequest(_match.Teams[logicData.Player.TeamIndex].Direction);
                        logicData.ManCoverStep = ManCoverStep.Bump;
                        logicData.Time = Constant.BumpTime;
                        return;
                    }

                    logicData.Time -= _match.GameTime.LogicGameStepInSecond;
                    if (logicData.Time <= 0)
                    {
                        logicData.ManCoverStep = ManCoverStep.Shade;
                    }
                    break;

                case ManCoverStep.Bump:
                    // Finds the target in the current field-of-vision list; an empty result means
                    // the player no longer sees it.
                    PlayerAndDist playerInTarget = logicData.PlayersInFOV.Opponents.FirstOrDefault(opponentElt => opponentElt.Player == logicData.FollowTarget);

                    Vector3D fvect3 = logicData.Player.BodyData.Position -
                                       logicData.FollowTarget.BodyData.Position;
                    double angle3 = Math.Abs(Vector3D.AngleBetween(fvect3, logicData.FollowTarget.BodyData.Direction));

                    // The block is resolved once the timer runs out. Time is counted down in
                    // this step.
                    logicData.Time -= _match.GameTime.LogicGameStepInSecond;
                    // Block is requested only when the timer has expired with the player still in
                    // front of the target (angle at most 90). The same condition below moves to
                    // PostBump in that update, so the resolution is asked for at most once per
                    // bump.
                    if (logicData.Time <= 0 && angle3 <= 90)
                    {
                        logicData.Player.BodyData.Send(EventID.Block);
                        _match.Solver.AskResolution(logicData.Player, logicData.FollowTarget, Resolution.Block);
                    }

                    // Losing sight of the target also ends the bump early and starts a backpedal.
                    if (playerInTarget.IsEmpty() || logicData.Time <= 0)
                    {
                        logicData.MoveType = Player.MoveType.BackPedal;
                        logicData.ManCoverStep = ManCoverStep.PostBump;
                    }
                    else
                    {
                        logicData.RequestFieldOfVision.NewRequest(_match.Teams[logicData.Player.TeamIndex].Direction);
                    }
                    break;

                case ManCoverStep.PostBump:
                    Vector3D vect2 = logicData.Player.BodyData.Position - logicData.FollowTarget.BodyData.Position;
                    double angle2 = Math.Abs(Vector3D.AngleBetween(vect2, logicData.FollowTarget.BodyData.Direction));

                    // Backpedals along the opponent team's direction until the target has passed
                    // the player (angle above 90), then moves to Shade.
                    UpdateMovementToDirection(logicData, logicData.GetOpponentTeam(_match).Direction);
                    if (angle2 > 90)
                    {
                        logicData.ManCoverStep = ManCoverStep.Shade;
                    }
                    break;

                // Shade resets the move type and hands over to the KeyPlayer state. EnterKeyPlayer
                // then sees a MAN_COVER Bump action after the snap and goes straight to Follow.
                case ManCoverStep.Shade:
                    logicData.MoveType = Player.MoveType.Default;
                    logicData.Send(EventID.KeyPlayer);
                    break;
            }
        }

        #endregion Man Cover

        #region Contain

        /// <summary>
        /// Left and right are taken from the viewpoint of the team's Direction.Y sign. With
        /// Direction (0,1,0) and the player at X = 0, a point at X = -3 is on the left; with
        /// Direction (0,-1,0) the same point is on the right. A point with equal X is on neither
        /// side.
        /// </summary>
        public bool IsOnLeft(PlayerLogicDefenseFSMData data, Point3D point)
        {
            bool ret = false;
            Vector3D direction = _match.Teams[data.Player.TeamIndex].Direction;
            direction.Normalize();

            if (direction.Y > 0)
            {
                if (point.X < data.Player.BodyData.Position.X)
                {
                    ret = true;
                }
            }
            else
            {
                if (point.X > data.Player.BodyData.Position.X)
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Mirror of IsOnLeft: larger X is on the right when the team's Direction.Y is positive,
        /// and smaller X is on the right otherwise.
        /// </summary>
        public bool IsOnRight(PlayerLogicDefenseFSMData data, Point3D point)
        {
            bool ret = false;
            Vector3D direction = _match.Teams[data.Player.TeamIndex].Direction;
            direction.Normalize();

            if (direction.Y > 0)
            {
                if (point.X > data.Player.BodyData.Position.X)
                {
                    ret = true;
                }
            }
            else
            {
                if (point.X < data.Player.BodyData.Position.X)
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// True only when the carrier and the player are strictly on the same side of X = 0. A
        /// carrier or player exactly at X = 0, or no carrier at all, gives false.
        /// </summary>
        public bool IsBallHolderInSameFieldHalfSide(PlayerLogicDefenseFSMData data)
        {
            bool ret = false;

            Player ballHolder = _match.GetCarrier(data.Player.OpponentIndex);

            if (ballHolder == null)
            {
                return false;
            }

            if (ballHolder.BodyData.Position.X > 0)
            {
                if (data.Player.BodyData.Position.X > 0)
                {
                    ret = true;
                }
            }
            if (ballHolder.BodyData.Position.X < 0)
            {
                if (data.Player.BodyData.Position.X < 0)
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// True when the carrier is further than the player along the team's Y direction. With no
        /// carrier the result is false.
        /// </summary>
        public bool IsBallHolderMoreDeep(PlayerLogicDefenseFSMData data)
        {
            Player ballHolder = _match.GetCarrier(data.Player.OpponentIndex);

            bool ret = false;

            if (ballHolder != null)
            {
                Vector3D direction = _match.Teams[data.Player.TeamIndex].Direction;
                direction.Normalize();

                if (direction.Y > 0)
                {
                    if (ballHolder.BodyData.Position.Y > data.Player.BodyData.Position.Y)
                    {
                        ret = true;
                    }
                }
                else
                {
                    if (ballHolder.BodyData.Position.Y < data.Player.BodyData.Position.Y)
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// The contain side fixes the X test and the team direction fixes the Y test. Left always
        /// needs carrier X &gt; ContainControlPos.X - ContainZoneSafeDist, and Right always needs X
        /// &lt; ContainControlPos.X + ContainZoneSafeDist; Y must be beyond ContainControlPos.Y
        /// along the team direction. Example: Direction (0,1), Left, control point (10,5), safe
        /// distance 2, carrier at (9,6): 9 &gt; 8 and 6 &gt; 5, so true.
        /// </summary>
        public bool IsBallHolderInControlZone(PlayerLogicDefenseFSMData data)
        {
            bool ret = false;

            Player ballHolder = _match.GetCarrier(data.Player.OpponentIndex);

            if (ballHolder != null)
            {
                Vector3D direction = _match.Teams[data.Player.TeamIndex].Direction;
                direction.Normalize();

                if (direction.Y > 0)
                {
                    if (data.CurrentAction.Argument1.Direction == Direction.Left)
                    {
                        if (ballHolder.BodyData.Position.X > data.ContainControlPos.X - Constant.ContainZoneSafeDist)
                        {
                            if (ballHolder.BodyData.Position.Y > data.ContainControlPos.Y)
                            {
                                ret = true;
                            }
                        }
                    }
                    else
                    {
                        if (ballHolder.BodyData.Position.X < data.ContainControlPos.X + Constant.ContainZoneSafeDist)
                        {
                            if (ballHolder.BodyData.Position.Y > data.ContainControlPos.Y)
                            {
                                ret = true;
                            }
                        }
                    }
                }
                else
                {
                    if (data.CurrentAction.Argument1.Direction == Direction.Right)
                    {
                        if (ballHolder.BodyData.Position.X < data.ContainControlPos.X + Constant.ContainZoneSafeDist)
                        {
                            if (ballHolder.BodyData.Position.Y < data.ContainControlPos.Y)
                            {
                                ret = true;
                            }
                        }
                    }
                    else
                    {
                        if (ballHolder.BodyData.Position.X > data.ContainControlPos.X - Constant.ContainZoneSafeDist)
                        {
                            if (ballHolder.BodyData.Position.Y < data.ContainControlPos.Y)
                            {
                                ret = true;
                            }
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Sets the contain control point and queues the route to it, going through the side gap
        /// first when needed.
        /// </summary>
        private void OnContain(PlayerLogicDefenseFSMData data)
        {
            Point3D gapPosition;
            // Left contains from Gap(8); any other direction from Gap(9).
            if (data.CurrentAction.Argument1.Direction == Direction.Left)
            {
                gapPosition = _match.Gap(8);
            }
            else
            {
                gapPosition = _match.Gap(9);
            }

            // The control point is the gap pushed ContainGapToControlPointDist along the
            // normalised team direction. For example, a gap at (4,0) with Direction (0,1) and a
            // distance of 3 gives (4,3).
            Vector3D ContainGapToControlPointVec = _match.Teams[data.Player.TeamIndex].Direction;
            ContainGapToControlPointVec.Normalize();
            ContainGapToControlPointVec = ContainGapToControlPointVec * Constant.ContainGapToControlPointDist;
            data.ContainControlPos = ContainGapToControlPointVec + gapPosition;

            Point3D containGapPoint = gapPosition;

            // When the gap lies on the contain side relative to the player (left of it for Left,
            // right of it for Right), the route goes through the gap before reaching the control
            // point. Otherwise only the control point is queued.
            bool alreadyOnGood = true;

            if (data.CurrentAction.Argument1.Direction == Direction.Left && IsOnLeft(data, gapPosition) ||
                data.CurrentAction.Argument1.Direction == Direction.Right && IsOnRight(data, gapPosition))
            {
                alreadyOnGood = false;
            }

            ActionArgument arg1 = new ActionArgument(ActionArgument.GetString(containGapPoint),
                                                           Playbook_Actions_Arg.POSITION);
            ActionArgument arg2 = new ActionArgument(ActionArgument.GetString(data.ContainControlPos),
                                                           Playbook_Actions_Arg.POSITION);
            data.RouteActions.Clear();
            if (!alreadyOnGood)
            {
                data.RouteActions.Enqueue(new RouteAction(Route_Actions_Type.MOVE_TO, arg1));
            }
            data.RouteActions.Enqueue(new RouteAction(Route_Actions_Type.MOVE_TO, arg2));
            data.CurrentRouteAction = null;
            data.GoNextRouteAction = true;
        }

        /// <summary>
        /// Peek needs a non-empty route queue; OnContain always queues the control point. The
        /// field-of-vision request uses the vector from the first route point to the player.
        /// </summary>
        private void EnterContain(StateMachineData data)
        {
            DebugLog.EnterState(this, "Contain");
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;
            logicData.MoveType = Player.MoveType.Default;
            Vector3D fovDir = logicData.Player.BodyData.Position - logicData.RouteActions.Peek().Argument.Position;

            logicData.FovParameters.SetToDefault();
            logicData.RequestFieldOfVision.NewRequest(fovDir);

            logicData.CurrentContainStep = ContainStep.MovingToControlPoint;
        }

        /// <summary>
        /// Contain steps: reach the control point, then either guard the corridor or chase the
        /// carrier, depending on where the carrier is.
        /// </summary>
        private void UpdateContain(StateMachineData data)
        {
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;

            switch (logicData.CurrentContainStep)
            {
                case ContainStep.MovingToControlPoint:
                    // Reaching the control point, or seeing the carrier in the control zone on the
                    // player's half, both switch to PursuitOpponent. The movement parameters are
                    // cleared first.
                    if (IsBallHolderInControlZone(logicData) && IsBallHolderInSameFieldHalfSide(logicData))
                    {
                        logicData.CurrentContainStep = ContainStep.PursuitOpponent;
                        ClearMovementParameters(logicData);
                    }
                    else
                    {
                        if (!UpdateMovementRouteActionDefense(logicData))
                        {
                            ClearMovementParameters(logicData);
                            logicData.CurrentContainStep = ContainStep.PursuitOpponent;
                        }
                    }
                    break;

                case ContainStep.ControlCorridor:
                    // Leaves the corridor for pursuit when the carrier is in the control zone and
                    // is either deeper than the player or on the other half.
                    if (IsBallHolderInControlZone(logicData) && (IsBallHolderMoreDeep(logicData) ||
                                                                 !IsBallHolderInSameFieldHalfSide(logicData)))
                    {
                        logicData.CurrentContainStep = ContainStep.PursuitOpponent;
                    }
                    else
                    {
                        // When no intercept point is steered to, the player holds the control
                        // point instead.
                        if (!UpdateContainControlCorridor(logicData))
                        {
                            if (UpdateMovementToPoint(logicData, logicData.ContainControlPos))
                            {
                                logicData.Player.BodyData.Send(EventID.Stop);
                            }
                        }
                    }
                    break;

                case ContainStep.PursuitOpponent:
                    // Pursuit continues only while the carrier is on the player's half; otherwise
                    // the player returns to ControlCorridor.
                    if (IsBallHolderInSameFieldHalfSide(logicData))
                    {
                        Player ballHolder = _match.GetCarrier(logicData.Player.OpponentIndex);
                        if (ballHolder != null)
                        {
                            // Within BlitzTackleDistance the tackle is asked for immediately.
                            // Otherwise the player closes in, and UpdateMovementToBallHolder
                            // returning false (within ContainTackleDistance) also triggers the
                            // tackle.
                            if (Tools.DistanceIsLowerThan(logicData.Player.BodyData.Position, ballHolder.BodyData.Position,
                                                         Constant.BlitzTackleDistance))
                            {
                                AskTackle(logicData, ballHolder);
                            }
                            else
                            {
                                if (!UpdateMovementToBallHolder(logicData, Constant.ContainTackleDistance))
                                {
                                    AskTackle(logicData, ballHolder);
                                }
                            }
                        }
                        else
                        {
                            logicData.CurrentContainStep = ContainStep.PursuitOpponent;
                        }
                    }
                    else
                    {
                        logicData.CurrentContainStep = ContainStep.ControlCorridor;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns true only when it has issued a move toward an intercept point. A carrier within
        /// ContainTackleDistance switches the step to PursuitOpponent but returns false, so the
        /// caller still moves toward the control point in that update.
        /// </summary>
        private bool UpdateContainControlCorridor(PlayerLogicDefenseFSMData logicData)
        {
            Player ballHolder = _match.GetCarrier(logicData.Player.OpponentIndex);
            if (ballHolder != null && IsBallHolderInSameFieldHalfSide(logicData))
            {
                if (Tools.DistanceIsLowerThan(ballHolder.BodyData.Position, logicData.Player.BodyData.Position,
                                             Constant.ContainTackleDistance))
                {
                    logicData.CurrentContainStep = ContainStep.PursuitOpponent;
                }
                else if (logicData.CurrentAction.Argument1.Direction == Direction.Left && IsOnLeft(logicData, ballHolder.BodyData.Position) ||
                        logicData.CurrentAction.Argument1.Direction == Direction.Right && IsOnRight(logicData, ballHolder.BodyData.Position))
                {
                    // The intercept comes from GeometryTool using the carrier's position and
                    // facing and the control point. The carrier is only considered when it is on
                    // the contain side of the player.
                    Point3D possibleIntercept =
                        GeometryTool.GetIntersectFromVerticalWithVector(ballHolder.BodyData.Position,
                                                                ballHolder.BodyData.Direction,
                                                                logicData.ContainControlPos);
                    // A NaN Y or a point off the field gives no intercept, and the caller falls
                    // back to holding the control point.
                    if (Double.IsNaN(possibleIntercept.Y) || !Field.IsPointInside(possibleIntercept))
                    {
                        return false;
                    }

                    // Clamps the intercept so it is never short of the control point along the
                    // team direction. With Direction.Y > 0 and ContainControlPos.Y = 5, an
                    // intercept at Y = 3 becomes Y = 5.
                    Vector3D teamDirection = _match.Teams[logicData.Player.TeamIndex].Direction;
                    if (teamDirection.Y > 0)
                    {
                        if (possibleIntercept.Y < logicData.ContainControlPos.Y)
                        {
                            possibleIntercept.Y = logicData.ContainControlPos.Y;
                        }
                    }
                    if (_match.Teams[logicData.Player.TeamIndex].Direction.Y < 0)
                    {
                        if (possibleIntercept.Y > logicData.ContainControlPos.Y)
                        {
                            possibleIntercept.Y = logicData.ContainControlPos.Y;
                        }
                    }

                    UpdateMovementToPoint(logicData, possibleIntercept);
                    return true;
                }
            }
            return false;
        }

        #endregion Contain

        #region Rush & Straight Up

        /// <summary>
        /// A plain rush skips any route and chases the ball carrier from the first update.
        /// </summary>
        private void OnRush(PlayerLogicDefenseFSMData data)
        {
            data.RequestFieldOfVision.NewRequest(_match.Teams[data.Player.TeamIndex].Direction);
            data.FovParameters.SetToDefault();
            data.RushStep = RushStep.PursuitBallHolder;
        }

        /// <summary>
        /// Straight-up rush first runs to the action's gap. Peek is safe here because
        /// InitRouteActionToGap has just queued that point.
        /// </summary>
        private void OnRushStraightUp(PlayerLogicDefenseFSMData data)
        {
            InitRouteActionToGap(data);
            Vector3D fovDir = data.Player.BodyData.Position - data.RouteActions.Peek().Argument.Position;
            data.RequestFieldOfVision.NewRequest(fovDir);
            data.FovParameters.SetToDefault();
            data.RushStep = RushStep.MovingToGoal;
        }

        /// <summary>
        /// Rush uses RoughPath path finding; UpdateRush later sets the carrier as its target.
        /// </summary>
        private void EnterRush(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Rush or RushStraight Up");
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;
            logicData.FovParameters.SetPathFind(FieldOfVisionParameters.PathFindType.RoughPath);
            logicData.MoveType = Player.MoveType.Default;
        }

        /// <summary>
        /// MovingToGoal follows the gap route and switches to PursuitBallHolder when it is done.
        /// </summary>
        private void UpdateRush(StateMachineData data)
        {
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;

            switch (logicData.RushStep)
            {
                case RushStep.MovingToGoal:
                    if (!UpdateMovementRouteActionDefense(logicData))
                    {
                        logicData.RushStep = RushStep.PursuitBallHolder;
                    }
                    break;
                case RushStep.PursuitBallHolder:
                    Player ballHolder = _match.GetCarrier(logicData.Player.OpponentIndex);

                    // With no carrier the player idles. When it is close enough, AskTackle is
                    // repeated on every update while UpdateMovementToPlayer returns false.
                    if (ballHolder != null)
                    {
                        logicData.FovParameters.SetPathFindTarget(FieldOfVisionParameters.PathFindType.RoughPath, ballHolder);
                        if (!UpdateMovementToPlayer(logicData, ballHolder, Constant.BlitzTackleDistance))
                        {
                            AskTackle(logicData, ballHolder);
                        }
                    }

                    break;
            }
        }

        #endregion Rush & Straight Up

        #region Blitz

        /// <summary>
        /// At the snap, a fake blitz still heading for its gap turns back to where it started, and
        /// a blitz rush still walking to the line starts moving toward the QB.
        /// </summary>
        private void OnSnapDoneBlitz(PlayerLogicDefenseFSMData logicData)
        {
            OnSnapDone(logicData);

            if (logicData.BlitzStep == BlitzStep.MovingToGoalFake)
            {
                InitRouteActionToPoint(logicData.InitialPosition, logicData);
                logicData.BlitzStep = BlitzStep.MovingToInitialPosition;
            }

            if (logicData.BlitzStep == BlitzStep.MovingToScrimmageLine)
            {
                logicData.BlitzStep = BlitzStep.MovingToQB;
            }
        }

        /// <summary>
        /// Fake blitz: walk toward the gap, then return to the position remembered here. Time is 0
        /// so there is no extra delay.
        /// </summary>
        private void OnBlitzFake(PlayerLogicDefenseFSMData logicData)
        {
            InitRouteActionToGap(logicData);
            logicData.InitialPosition = logicData.Player.BodyData.Position;
            logicData.BlitzStep = BlitzStep.MovingToGoalFake;
            logicData.Time = 0;
        }

        /// <summary>
        /// Queues the QB's position at the moment the action starts, and sets PositionTarget half a
        /// yard from the line at the player's own X for the walk-up.
        /// </summary>
        private void OnBlitzRush(PlayerLogicDefenseFSMData logicData)
        {
            Player qbPlayer = _match.GetPlayerInTeamFromPlayerType(logicData.Player.OpponentIndex, Player_Type.QB);
            InitRouteActionToPoint(qbPlayer.BodyData.Position, logicData);
            logicData.PositionTarget = new Point3D(logicData.Player.BodyData.Position.X,
                    _match.GamePosition.Y - Tools.YardToMeter(0.5f) * logicData.GetTeam(_match).Direction.Y, 0);
            logicData.BlitzStep = BlitzStep.MovingToScrimmageLine;
            logicData.Time = 0;
        }

        /// <summary>
        /// Same route as OnBlitz, but the 0.4 Time is counted down in UpdateBlitz before the player
        /// moves. With a 0.1 step that is about four updates.
        /// </summary>
        private void OnBlitzDelay(PlayerLogicDefenseFSMData logicData)
        {
            InitRouteActionToGap(logicData);

            logicData.BlitzStep = BlitzStep.MovingToGoal;
            logicData.Time = 0.4f;
        }

        private void OnBlitz(PlayerLogicDefenseFSMData logicData)
        {
            InitRouteActionToGap(logicData);

            logicData.BlitzStep = BlitzStep.MovingToGoal;
            logicData.Time = 0.0f;
        }

        /// <summary>
        /// Blitz moves use the BlitzOrRush move type. Peek relies on one of the blitz handlers
        /// having queued a route before entry.
        /// </summary>
        private void EnterBlitz(StateMachineData data)
        {
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;
            DebugLog.EnterState(this, logicData, "Blitz, Blitz delay, Blitz rush ok fake blitz");
            logicData.MoveType = Player.MoveType.BlitzOrRush;

            Vector3D fovDir = logicData.Player.BodyData.Position - logicData.RouteActions.Peek().Argument.Position;
            logicData.FovParameters.Set(Constant.AngleBlitz, Constant.DistanceBlitz, Constant.NbStepBlitz);
            logicData.RequestFieldOfVision.NewRequest(fovDir);
        }

        /// <summary>
        /// A first switch handles the walk to the line and the waiting gates; a second switch moves
        /// the player along its route.
        /// </summary>
        private void UpdateBlitz(StateMachineData data)
        {
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;

            switch (logicData.BlitzStep)
            {
                // Walks to the line and stops there, becoming MovingToQB. The return means this
                // step never reaches the second switch.
                case BlitzStep.MovingToScrimmageLine:
                    if (!UpdateMovementToPoint(logicData, logicData.PositionTarget, 0.1f))
                    {
                        logicData.Player.BodyData.Send(EventID.Stop);
                        logicData.BlitzStep = BlitzStep.MovingToQB;
                    }
                    return;

                case BlitzStep.MovingToQB:
                case BlitzStep.MovingToGoal:
                case BlitzStep.MovingToGoalFake:
                    // Three gates must all pass before a moving step acts: the pre-snap delay must
                    // have elapsed, then TimeReactivity and then Time are counted down by one
                    // logic step per update. MovingToInitialPosition and PursuitBallHolder are not
                    // gated.
                    if (logicData.TargetDelay < _match.PreSnapDelay)
                    {
                        return;
                    }
                    if (logicData.TimeReactivity > 0)
                    {
                        logicData.TimeReactivity -= _match.GameTime.LogicGameStepInSecond;
                        return;
                    }
                    if (logicData.Time > 0)
                    {
                        logicData.Time -= _match.GameTime.LogicGameStepInSecond;
                        return;
                    }
                    break;
            }

            switch (logicData.BlitzStep)
            {
                case BlitzStep.MovingToQB:
                    Player ballHolder = _match.GetCarrier(logicData.Player.OpponentIndex);
                    if (ballHolder != null)
                    {
                        // Once the ball has left the QB, the rush route is dropped and the player
                        // switches to chasing the carrier.
                        if (ballHolder.Job.type != Player_Type.QB)
                        {
                            logicData.RouteActions.Clear();
                            logicData.BlitzStep = BlitzStep.PursuitBallHolder;
                        }
                    }

                    if (!UpdateMovementRouteActionDefense(logicData))
                    {
                        logicData.BlitzStep = BlitzStep.PursuitBallHolder;
                    }

                    break;

                case BlitzStep.MovingToGoal:
                    if (!UpdateMovementRouteActionDefense(logicData))
                    {
                        logicData.BlitzStep = BlitzStep.PursuitBallHolder;
                    }

                    break;

                // When the fake route ends, a route back to InitialPosition is queued; reaching
                // that position re-enters the action list through ExecuteActions.
                case BlitzStep.MovingToGoalFake:
                    {
                        if (!UpdateMovementRouteActionDefense(logicData))
                        {
                            InitRouteActionToPoint(logicData.InitialPosition, logicData);
                            logicData.BlitzStep = BlitzStep.MovingToInitialPosition;
                        }

                        break;
                    }

                case BlitzStep.MovingToInitialPosition:
                    {
                        if (!UpdateMovementRouteActionDefense(logicData))
                        {
                            logicData.Player.BodyData.Send(EventID.Stop);
                            logicData.Send(EventID.ExecuteActions);
                        }
                        break;
                    }

                case BlitzStep.PursuitBallHolder:
                    logicData.Send(EventID.Pursuit);
                    break;
            }
        }

        #endregion Blitz

        #region Twist

        /// <summary>
        /// With no partner choice yet, the player further from the ball than its partner goes Front
        /// and the other goes Rear. For example, 5 m against the partner's 3 m gives Front, and
        /// equal distances give Rear. If the partner already chose, this player takes the opposite.
        /// </summary>
        public void TwistChoice(PlayerLogicDefenseFSMData logicData, TwistDirection directionAlreadyChosen, Point3D positionBudy, Point3D ballPosition)
        {
            switch (directionAlreadyChosen)
            {
                case TwistDirection.None:
                    Vector3D vector3D1 = ballPosition - logicData.Player.BodyData.Position;
                    Vector3D vector3D2 = ballPosition - positionBudy;
                    if (vector3D1.Length > vector3D2.Length)
                    {
                        logicData.TwistDirection = TwistDirection.Front;
                    }
                    else
                    {
                        logicData.TwistDirection = TwistDirection.Rear;
                    }
                    return;

                case TwistDirection.Front:
                    logicData.TwistDirection = TwistDirection.Rear;
                    return;

                case TwistDirection.Rear:
                    logicData.TwistDirection = TwistDirection.Front;
                    return;
            }
        }

        private void OnTwist(PlayerLogicDefenseFSMData logicData)
        {
        }

        /// <summary>
        /// Looks up the twist partner by the action's job in the player's own team and builds the
        /// route around it from the partner's facing and the ball position.
        /// </summary>
        private void EnterTwist(StateMachineData data)
        {
            DebugLog.EnterState(this, "Twist");
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;
            PlayerJob job = logicData.CurrentAction.Argument1.Job;
            Player DLPlayer = _match.Teams[logicData.Player.TeamIndex].PlayerAndJob[job];
            // The front point is DistanceToTwist along the partner's facing from the partner's
            // position.
            Vector3D vectFront = Constant.DistanceToTwist * DLPlayer.BodyData.Direction;
            Point3D twistFrontPos = DLPlayer.BodyData.Position + vectFront;
            Point3D twistRearPos = new Point3D();

            TwistChoice(logicData, (DLPlayer.LogicData as PlayerLogicDefenseFSMData).TwistDirection, DLPlayer.BodyData.Position, _match.BallData.Position);

            ActionArgument routeArg1 = null;
            ActionArgument routeArg2 = null;

            switch (logicData.TwistDirection)
            {
                case TwistDirection.Front:
                    routeArg1 = null;
                    break;

                // The rear path first drops back DistanceToTwist against the team's Y direction
                // from the player's own Y, at the front point's X, before going to the front
                // point.
                case TwistDirection.Rear:
                    twistRearPos.X = twistFrontPos.X;
                    twistRearPos.Y = logicData.Player.BodyData.Position.Y - Constant.DistanceToTwist *
                        _match.Teams[logicData.Player.TeamIndex].Direction.Y;
                    routeArg1 = new ActionArgument("(" + twistRearPos.X + "," + twistRearPos.Y + ")",
                                                               Playbook_Actions_Arg.POSITION);
                    break;

                default:
                    throw new ArgumentException("TwistDirection " + logicData.TwistDirection);
            }

            // Both route points are written as "(X,Y)" strings; the front point is always the last
            // step.
            routeArg2 = new ActionArgument("(" + twistFrontPos.X + "," + twistFrontPos.Y + ")",
                                                           Playbook_Actions_Arg.POSITION);
            logicData.RouteActions.Clear();
            if (routeArg1 != null)
            {
                logicData.RouteActions.Enqueue(new RouteAction(Route_Actions_Type.MOVE_TO, routeArg1));
            }
            logicData.RouteActions.Enqueue(new RouteAction(Route_Actions_Type.MOVE_TO, routeArg2));
            logicData.CurrentRouteAction = null;
            logicData.GoNextRouteAction = true;
            logicData.MoveType = Player.MoveType.BlitzOrRush;
            Vector3D fovDir = logicData.RouteActions.Peek().Argument.Position - logicData.Player.BodyData.Position;
            logicData.FovParameters.Set(Constant.AngleTwist, Constant.DistanceTwist, Constant.NbStepTwist);
            logicData.RequestFieldOfVision.NewRequest(fovDir);
        }

        /// <summary>
        /// The twist ends in pursuit once the route queue is exhausted.
        /// </summary>
        private void UpdateTwist(StateMachineData data)
        {
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;

            if (!UpdateMovementRouteActionDefense(logicData))
            {
                logicData.Send(EventID.Pursuit);
            }
        }

        #endregion Twist

        #region Lecture

        /// <summary>
        /// Reading starts by mirroring the opponent job (QB, 1) and drops any follow target.
        /// </summary>
        private void EnterLecture(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Lecture");
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;
            logicData.MoveType = Player.MoveType.Default;

            PlayerJob job = new PlayerJob(Player_Type.QB, 1);
            Player qb = _match.Teams[logicData.Player.OpponentIndex].PlayerAndJob[job];

            logicData.MirrorTarget = qb;
            logicData.FollowTarget = null;

            logicData.FovParameters.SetToDefault();
            logicData.RequestFieldOfVision.NewRequest(qb.BodyData.Position);
        }

        private void UpdateLecture(StateMachineData data)
        {
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;

            if (logicData.MirrorTarget != null)
            {
                // While the mirrored player holds the ball, ExecuteMirror drives the player; when
                // it returns true, the mirrored player becomes the follow target.
                if (logicData.MirrorTarget.BodyData.IsBallCarrier)
                {
                    if (ExecuteMirror(logicData))
                    {
                        logicData.FollowTarget = logicData.MirrorTarget;
                        logicData.MirrorTarget = null;
                    }
                }
                else
                {
                    // When the mirrored player is not carrying, the player stands still. It
                    // switches to following the carrier unless that carrier is a C.
                    logicData.Player.BodyData.Send(EventID.Stop);
                    Player ballCarrier = _match.GetCarrier(logicData.Player.OpponentIndex);
                    if (ballCarrier != null)
                    {
                        if (ballCarrier.Job.type != Player_Type.C)
                        {
                            logicData.FollowTarget = ballCarrier;
                            logicData.MirrorTarget = null;
                        }
                    }
                }
            }
            else if (logicData.FollowTarget != null)
            {
                // Following here only runs toward the target's current position; this state has no
                // tackle or stop condition.
                Vector3D direction = logicData.FollowTarget.BodyData.Position - logicData.Player.BodyData.Position;
                UpdateMovementToDirection(logicData, direction);
            }
        }

        #endregion Lecture

        #region KeyPlayer

        /// <summary>
        /// Chooses the starting KeyPlayerMode from the follow target and the current action.
        /// </summary>
        private void EnterKeyPlayer(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "KeyPlayer");
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;

            // Without a target the mode becomes Lecture, and the first update sends the Lecture
            // event.
            if (logicData.FollowTarget == null)
            {
                logicData.KeyPlayerMode = KeyPlayerMode.Lecture;
                return;
            }

            // A QB target is also mirrored; the remaining checks still run and set the mode.
            if (logicData.FollowTarget.Job.type == Player_Type.QB)
            {
                logicData.MirrorTarget = logicData.FollowTarget;
            }

            // Arriving from man cover after a bump, past the pre-snap phase, goes straight to
            // Follow.
            if (logicData.CurrentAction.Action == PlaybookAction.MAN_COVER &&
                logicData.CurrentAction.Argument1.ManCover == Parameter_ManCover.Bump &&
                logicData.ActionsStep != Playbook_Actions_Step.PRE_SNAP)
            {
                logicData.KeyPlayerMode = KeyPlayerMode.Follow;
                return;
            }

            Point3D followTargetPosition = logicData.FollowTarget.BodyData.Position;
            // Inside Gap(7), or for any MAN_COVER action, the player first slides to the target's
            // X at its own Y and Z (Adjust). Otherwise it waits in place for the snap.
            if (Math.Abs(followTargetPosition.X) < Math.Abs(_match.Gap(7).X) ||
                logicData.CurrentAction.Action == PlaybookAction.MAN_COVER)
            {
                logicData.PositionTarget = new Point3D(logicData.FollowTarget.BodyData.Position.X,
                        logicData.Player.BodyData.Position.Y, logicData.Player.BodyData.Position.Z);
                logicData.KeyPlayerMode = KeyPlayerMode.Adjust;
                logicData.MoveType = Player.MoveType.Default;
                logicData.FovParameters.SetBlinker();
            }
            else
            {
                logicData.KeyPlayerMode = KeyPlayerMode.WaitingSnap;
                logicData.FovParameters.SetToDefault();
            }

            logicData.RequestFieldOfVision.NewRequest(logicData.FollowTarget.BodyData.Position);
        }

        /// <summary>
        /// Takes the widest G/T the player sees on each side of X = 0; both bounds start at 0. With
        /// G/T at -3, -1, 1 and 3, the bounds are -3 and 3, so a target at X = 5 is outside. With
        /// no G/T seen, any target off X = 0 counts as outside.
        /// </summary>
        private bool IsTargetOutsideTackle(PlayerLogicDefenseFSMData logicData)
        {
            double rightTackle = 0;
            double leftTackle = 0;

            foreach (PlayerAndDist playerAndDist in logicData.PlayersInFOV.WholeOpponents)
            {
                if (playerAndDist.IsEmpty())
                    continue;
                if (playerAndDist.Player.Job.type != Player_Type.G && playerAndDist.Player.Job.type != Player_Type.T)
                    continue;

                if (playerAndDist.Player.BodyData.Position.X > 0)
                {
                    rightTackle = Math.Max(playerAndDist.Player.BodyData.Position.X, rightTackle);
                }
                else
                {
                    leftTackle = Math.Min(playerAndDist.Player.BodyData.Position.X, leftTackle);
                }
            }
            if (logicData.FollowTarget.BodyData.Position.X > rightTackle ||
                logicData.FollowTarget.BodyData.Position.X < leftTackle)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// At the snap, pre-snap modes become Follow. A CB, or a target outside the widest G/T,
        /// then overrides that with Prepare.
        /// </summary>
        private void OnSnapDoneKeyPlayer(PlayerLogicDefenseFSMData logicData)
        {
            logicData.FovParameters.SetToDefault();
            OnSnapDone(logicData);
            if (logicData.KeyPlayerMode == KeyPlayerMode.Adjust || logicData.KeyPlayerMode == KeyPlayerMode.WaitingSnap)
            {
                logicData.KeyPlayerMode = KeyPlayerMode.Follow;
            }

            if (logicData.Player.Job.type == Player_Type.CB || IsTargetOutsideTackle(logicData))
            {
                logicData.KeyPlayerMode = KeyPlayerMode.Prepare;
            }
        }

        /// <summary>
        /// Runs the key-player mode for this update; the Adjust and WaitingSnap modes only change
        /// on SnapDone.
        /// </summary>
        private void UpdateKeyPlayer(StateMachineData data)
        {
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;
            switch (logicData.KeyPlayerMode)
            {
                case KeyPlayerMode.Lecture:
                    logicData.Send(EventID.Lecture);
                    break;

                // Adjust moves until arrival and then keeps the player stopped.
                case KeyPlayerMode.Adjust:
                    if (UpdateMovementToPoint(logicData, logicData.PositionTarget, 0.1f))
                        return;

                    logicData.Player.BodyData.Send(EventID.Stop);
                    break;
                // Backpedals DistanceBackPedalKeyPlayer against the team direction, with X pulled
                // toward the target but clamped by GetPointAdapted. Any one of the checks below
                // switches to Follow: the point is reached, the lateral gap exceeds half
                // DistanceCorridorKeyPlayer, the target has passed the player, or the target's
                // route action is MIRROR.
                case KeyPlayerMode.Prepare:
                    Point3D keyPlayerTargetPosition = logicData.Player.BodyData.Position;
                    keyPlayerTargetPosition -= Constant.DistanceBackPedalKeyPlayer * _match.Teams[logicData.Player.TeamIndex].Direction;
                    logicData.MoveType = Player.MoveType.BackPedal;
                    Point3D keyPlayerTargetPositionAdapted = GetPointAdapted(keyPlayerTargetPosition, logicData.FollowTarget.BodyData.Position);
                    if (!UpdateMovementToPoint(logicData, keyPlayerTargetPositionAdapted))
                        logicData.KeyPlayerMode = KeyPlayerMode.Follow;

                    if (Math.Abs(logicData.FollowTarget.BodyData.Position.X - logicData.Player.BodyData.Position.X) > Constant.DistanceCorridorKeyPlayer / 2)
                        logicData.KeyPlayerMode = KeyPlayerMode.Follow;

                    // The sign shows whether the target is past the player along its own direction
                    // of travel. Direction.Y = 1, target Y = 12 and player Y = 10 give 2 > 0, so
                    // the player switches to Follow.
                    double coefficient = logicData.FollowTarget.BodyData.Direction.Y * (logicData.FollowTarget.BodyData.Position.Y - logicData.Player.BodyData.Position.Y);
                    if (coefficient > 0)
                        logicData.KeyPlayerMode = KeyPlayerMode.Follow;
                    if (logicData.FollowTarget.LogicData.CurrentRouteAction != null &&
                        (logicData.FollowTarget.LogicData.CurrentRouteAction.Action == Route_Actions_Type.MIRROR))
                        logicData.KeyPlayerMode = KeyPlayerMode.Follow;

                    break;
                case KeyPlayerMode.Follow:
                    logicData.FovParameters.SetBlinker();
                    if (logicData.MirrorTarget != null)
                    {
                        if (ExecuteMirror(logicData))
                        {
                            logicData.FollowTarget = logicData.MirrorTarget;
                            logicData.MirrorTarget = null;
                        }
                    }
                    else
                    {
                        logicData.MoveType = Player.MoveType.Default;
                        // Once close enough to the target, the player matches a moving target with
                        // a SlowDown of SameTempoPercentReduce, or stops if the target is
                        // standing.
                        if (!UpdateMovementToPlayer(logicData, logicData.FollowTarget))
                        {
                            if (logicData.FollowTarget.BodyData.Speed > 0)
                            {
                                EvArgPlayerSlowDown evSlow =
                                    new EvArgPlayerSlowDown(Constant.SameTempoPercentReduce);
                                logicData.Player.BodyData.Send(EventID.SlowDown, evSlow);
                            }
                            else
                            {
                                logicData.Player.BodyData.Send(EventID.Stop);
                            }
                        }
                    }
                    break;
            }
        }

        #endregion KeyPlayer

        #region Pass

        /// <summary>
        /// Records the state being left, the pass time and the receiver. The interception handlers
        /// rely on PreviousState during the reaction time and on ReceiverTarget while intercepting.
        /// </summary>
        private void OnPassDone(PlayerLogicDefenseFSMData data, EvArgPlayerOpponentPass arg)
        {
            data.PreviousState = data.CurrentState;
            data.PassTime = arg.time;
            data.ReceiverTarget = arg.receiver;
        }

        /// <summary>
        /// Checks whether the player can reach the ball's horizontal path before the ball does and,
        /// if needed, at a height it can reach. On success it stores the meeting point in
        /// PositionTarget and returns true.
        /// </summary>
        private bool TryInterception(PlayerLogicDefenseFSMData data)
        {
            if (data.Player.BodyData.IsBlocked)
            {
                return false;
            }
            // The reach height combines the player's scaled height with its jumping spring.
            float maxHeight = Physic.GetHeightFromCharac(data.Player.Height) * 1.25f +
                            + Physic.GetSpringFromCharac(data.Player.Jumping);
            Point3D ballInit = _match.BallData.PInit;
            Vector3D ballVInit = _match.BallData.VInit;
            float tInit = _match.BallData.Time;
            // Time left until the pass reaches its target, shifted by the ball's own time tInit;
            // tInit plus this value is the ball time at the target, used to compute ballTargetPos.
            float timeToPassBalInTarget = data.PassTime - _match.GameTime.ElapsedGameTimeInSecond + tInit;

            Point3D ballPosition = _match.BallData.Position;
            Point3D ballTargetPos = Physic.GetPassBallPosition(ballVInit, ballInit, tInit + timeToPassBalInTarget);
            // plan is the ball's remaining horizontal path from its current position to its
            // target, and dirIntercept is that path turned 90 degrees in the XY plane. Their
            // intersection is the foot of the perpendicular from the player to the path.
            Vector3D plan = ballTargetPos - ballPosition;
            plan.Z = 0;

            Vector3D dirIntercept = new Vector3D(-plan.Y, plan.X, plan.Z);

            Point3D intersectPosition = (Point3D)GeometryTool.GetVectorIntersect(data.Player.BodyData.Position,
                                                             dirIntercept, ballPosition, plan);
            Vector3D vectBallStart = intersectPosition - data.Player.BodyData.Position;
            Vector3D ballBallStartTarget = intersectPosition - ballPosition;

            // A foot behind the ball's current position is unusable. If the ball is already nearer
            // to the player than its target, the attempt fails; otherwise the player aims for the
            // target point.
            if (Vector3D.DotProduct(plan, ballBallStartTarget) < 0)
            {
                if ((ballPosition - data.Player.BodyData.Position).LengthSquared <
                    (ballTargetPos - data.Player.BodyData.Position).LengthSquared)
                {
                    return false;
                }
                intersectPosition = ballTargetPos;
            }

            // Ball time to the intercept, from X alone, which assumes a constant horizontal speed.
            // For example, with intercept X 20, initial X 0, VInit.X 10 and tInit 1, the result is
            // 2 - 1 = 1 s.
            double tBalltoIntercept =
                (intersectPosition.X - ballInit.X) / ballVInit.X - tInit;

            // The player's reach time is distance divided by 0.7 times its speed. For example, 7 m
            // at speed 10 gives 1 s, which fails against a ball due in 0.8 s.
            if (vectBallStart.Length / (Physic.GetSpeedFromCharac(data.Player.Speed) * 0.7f)
                > tBalltoIntercept)
            {
                return false;
            }

            // When the ball would be above maxHeight at the intercept, the two times at which the
            // ball is at maxHeight are found from the quadratic with discriminant delta. A
            // negative delta makes Math.Sqrt return NaN, every comparison below is then false, and
            // the method returns false.
            if (maxHeight < Physic.GetPassBallPosition(ballVInit, ballInit, (float)((intersectPosition.X - ballInit.X) / ballVInit.X)).Z)
            {
                double delta;
                //solving height equation has solution only for (height >= position zBall)
                delta = ballVInit.Z * ballVInit.Z + 2 * Physic.Gravity * (ballInit.Z - maxHeight);
                float t2Falling = (float)(ballVInit.Z - Math.Sqrt(delta)) / Physic.Gravity;
                float t2Ascending = (float)(ballVInit.Z + Math.Sqrt(delta)) / Physic.Gravity;

                // t2Falling, the minus root, is tried first and must be after tInit. t2Ascending,
                // the plus root, is tried only if that fails and must be before the ball reaches
                // its target. Each candidate gets the same reach test, with its ground position at
                // Z = 0.
                bool interceptAlreadyFind = false;

                //At t falling
                if (t2Falling > tInit)
                {
                    Point3D newInterceptPoint = Physic.GetPassBallPosition(ballVInit, ballInit, t2Falling);
                    newInterceptPoint.Z = 0;

                    vectBallStart = newInterceptPoint - data.Player.BodyData.Position;
                    ballBallStartTarget = newInterceptPoint - ballPosition;

                    tBalltoIntercept = (t2Falling - tInit);
                    if (vectBallStart.Length / (Physic.GetSpeedFromCharac(data.Player.Speed) * 0.7) < tBalltoIntercept)
                    {
                        intersectPosition = newInterceptPoint;
                        interceptAlreadyFind = true;
                    }
                }

                //At t ascending
                if ((t2Ascending < tInit + timeToPassBalInTarget) && !interceptAlreadyFind)
                {
                    Point3D newInterceptPoint = Physic.GetPassBallPosition(ballVInit, ballInit, t2Ascending);
                    newInterceptPoint.Z = 0;

                    vectBallStart = newInterceptPoint - data.Player.BodyData.Position;
                    ballBallStartTarget = newInterceptPoint - ballPosition;

                    tBalltoIntercept = (t2Ascending - tInit);
                    if (vectBallStart.Length / (Physic.GetSpeedFromCharac(data.Player.Speed) * 0.7) < tBalltoIntercept)
                    {
                        intersectPosition = newInterceptPoint;
                        interceptAlreadyFind = true;
                    }
                }

                if (!interceptAlreadyFind)
                {
                    return false;
                }
            }

            data.PositionTarget = intersectPosition;
            AddEvent(data.Player, "Try ball interception");
            return true;
        }

        /// <summary>
        /// Reads the pass-reactivity value into TimePursuit, applies the same AlreadyUseGame
        /// override as the fake handlers (0 for a flagged defense, 0.3 for a flagged attack), and
        /// starts at ReactionTime.
        /// </summary>
        private void EnterInterception(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "BallInterception");
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;
            logicData.TimePursuit = _match.Formula.GetReactivityOnPassValue(logicData.Player).Value;

            if (_match.LocalAlreadyUseGame != _match.VisitorAlreadyUseGame)
            {
                if ((_match.GetDefenseIndex() == 0 && _match.LocalAlreadyUseGame)
                    || (_match.GetDefenseIndex() == 1 && _match.VisitorAlreadyUseGame))
                {
                    logicData.TimePursuit = 0;
                }
                else if ((_match.GetAttackIndex() == 0 && _match.LocalAlreadyUseGame)
                    || (_match.GetAttackIndex() == 1 && _match.VisitorAlreadyUseGame))
                {
                    logicData.TimePursuit = 0.3f;
                }
            }

            logicData.CurrentInterceptionStep = InterceptionStep.ReactionTime;

            AddEnterStateEvent(logicData.Player, "Interception with reaction time = " + logicData.TimePursuit);
        }

        /// <summary>
        /// Runs the interception steps. PreviousState is only valid during ReactionTime and is
        /// cleared when that step ends.
        /// </summary>
        private void UpdateInterception(StateMachineData data)
        {
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;

            switch (logicData.CurrentInterceptionStep)
            {
                case InterceptionStep.ReactionTime:
                    if (logicData.TimePursuit > 0)
                    {
                        // During the reaction time the previous state's update keeps running, so
                        // the player carries on with its assignment. Pursuit and BallInterception
                        // are excluded, so this handler is never called from itself.
                        switch ((StateID)logicData.PreviousState.stateID)
                        {
                            case StateID.Pursuit:
                            case StateID.BallInterception:
                                break;
                            default:
                                logicData.PreviousState.ExecuteUpdateHandler(data);
                                break;
                        }
                        logicData.TimePursuit -= _match.GameTime.LogicGameStepInSecond;
                    }
                    else
                    {
                        // After the reaction, the field of vision turns to the carrier if there is
                        // one. TryInterception then decides between intercepting and pursuing.
                        Player ballHolder = _match.GetCarrier(logicData.Player.OpponentIndex);
                        if (ballHolder != null)
                        {
                            logicData.RequestFieldOfVision.NewRequest(ballHolder.BodyData.Position);
                        }
                        logicData.FovParameters.SetToDefault();
                        logicData.MoveType = Player.MoveType.Default;
                        logicData.PreviousState = null;
                        if (TryInterception(logicData))
                        {
                            logicData.CurrentInterceptionStep = InterceptionStep.MovingToPosition;
                            logicData.Interception = true;
                        }
                        else
                        {
                            logicData.CurrentInterceptionStep = InterceptionStep.Pursuit;
                        }
                    }
                    break;

                case InterceptionStep.MovingToPosition:
                    // The player moves to the intercept point with DistancePassInterception/3 as
                    // the arrival distance. If someone catches the ball first, it gives up and
                    // pursues.
                    if (!UpdateMovementToPoint(logicData, logicData.PositionTarget, Constant.DistancePassInterception / 3))
                    {
                        logicData.CurrentInterceptionStep = InterceptionStep.Intercepting;
                    }
                    else
                    {
                        if (_match.BallData.Player != null)
                        {
                            logicData.Send(EventID.Pursuit);
                        }
                    }
                    break;

                case InterceptionStep.Intercepting:

                    // A successful interception turns the player into the ball carrier: teammates
                    // block, the other team pursues, and this player heads for the end zone while
                    // the team's drive counter is increased.
                    if (logicData.Player.BodyData.IsBallCarrier)
                    {
                        _match.TeamsData[logicData.Player.TeamIndex].SendMessageToTeamMates(EventID.BlockEndPlaybook, null,
                            logicData.Player);
                        _match.TeamsData[logicData.Player.OpponentIndex].SendMessageToAll(EventID.Pursuit, null);
                        logicData.Send(EventID.GoToEndZone, new EvArgGoToEndZone(false));
                        _match.Teams[logicData.Player.TeamIndex].CurrentDriveIncrease();
                    }
                    else if (IsInBallInterceptionArea(logicData) && logicData.Interception)
                    {
                        // Intercept is sent to the body once; clearing the flag prevents repeated
                        // attempts, and a later update falls through to Pursuit instead.
                        logicData.Player.BodyData.Send(EventID.Intercept);
                        logicData.Interception = false;
                    }
                    else
                    {
                        // Outside the area, the player keeps closing on the receiver with a MoveTo
                        // built from the ball position and the receiver's position. Within 1 of
                        // the receiver it pursues once the attempt flag is cleared.
                        if (Tools.DistanceIsGreaterThan(logicData.Player.BodyData.Position, logicData.ReceiverTarget.BodyData.Position, 1))
                        {
                            EvArgPlayerMoveTo evArg =
                                new EvArgPlayerMoveTo(_match.BallData.Position, logicData.ReceiverTarget.BodyData.Position, logicData.MoveType);
                            logicData.Player.BodyData.Send(EventID.MoveTo, evArg);
                        }
                        else
                        {
                            if (!logicData.Interception)
                            {
                                logicData.Send(EventID.Pursuit);
                            }
                        }
                    }

                    break;

                case InterceptionStep.Pursuit:
                    logicData.Send(EventID.Pursuit);
                    break;
            }
        }

        #endregion Pass

        #region ZoneCover

        /// <summary>
        /// True when the point is not beyond the zone centre along the team's Y direction. With
        /// Direction.Y = 1 and centre Y = 20, a point at Y = 25 gives 5 &gt; 0, so it is not
        /// behind, while Y = 18 is behind. A point level with the centre counts as behind.
        /// </summary>
        private bool IsBehindPoint(PlayerLogicDefenseFSMData logicData, Point3D pointChecked)
        {
            if (_match.Teams[logicData.Player.TeamIndex].Direction.Y * (pointChecked.Y - logicData.PositionTarget.Y) > 0)
                return false;
            return true;
        }

        /// <summary>
        /// Only deep zones have a corridor: the point must be behind the zone centre and, unless
        /// forceFollowOutside is set, within DistanceZoneCover of the centre in X.
        /// </summary>
        private bool IsInDeepCorridor(PlayerLogicDefenseFSMData logicData, Player playerChecked, bool forceFollowOutside)
        {
            if (logicData.ZoneType != Zones_Type.Deep)
                return false;
            if (!IsBehindPoint(logicData, playerChecked.BodyData.Position))
                return false;
            if (!forceFollowOutside)
            {
                if (Math.Abs(playerChecked.BodyData.Position.X - logicData.PositionTarget.X) > Constant.DistanceZoneCover)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// With exactly one deep defender on the team, that defender's zone covers everything
        /// behind its centre, with no X limit.
        /// </summary>
        private bool IsDeepMiddleArea(PlayerLogicDefenseFSMData logicData, Player playerChecked)
        {
            if (logicData.NumberDeep != 1)
                return false;
            if (logicData.ZoneType != Zones_Type.Deep)
                return false;
            if (!IsBehindPoint(logicData, playerChecked.BodyData.Position))
                return false;
            return true;
        }

        /// <summary>
        /// Returns the first unclaimed opponent other than C, G and T, in sorted order, that is
        /// near the zone centre, in the deep corridor, or in the deep middle area; otherwise it
        /// returns null.
        /// </summary>
        private Player SearchZoneTarget(PlayerLogicDefenseFSMData logicData)
        {
            logicData.PlayersInFOV.WholeOpponents.Sort();
            // Releases this player's claim on its previous target before searching, so the same
            // opponent can be chosen again.
            if (logicData.FollowTarget != null)
                logicData.FollowTarget.LogicData.FollowerJob = new PlayerJob();
            foreach (PlayerAndDist playerAndDist in logicData.PlayersInFOV.WholeOpponents)
            {
                if (playerAndDist.IsEmpty())
                    continue;
                if (!(playerAndDist.Player.Job.type != Player_Type.C &&
                    playerAndDist.Player.Job.type != Player_Type.G &&
                    playerAndDist.Player.Job.type != Player_Type.T))
                    continue;

                // FollowerJob is the claim set by UpdateZoneCover on every update; a defined job
                // means another zone defender already covers this opponent.
                if (playerAndDist.Player.LogicData.FollowerJob.IsUndefined())
                {
                    if ((playerAndDist.Player.BodyData.Position - logicData.PositionTarget).Length < Constant.DistanceZoneCover ||
                        IsInDeepCorridor(logicData, playerAndDist.Player, false) ||
                        IsDeepMiddleArea(logicData, playerAndDist.Player))
                    {
                        return playerAndDist.Player;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first moving opponent other than C, G and T that is moving toward the
        /// player's Y or is level with it.
        /// </summary>
        private Player SearchThreatTarget(PlayerLogicDefenseFSMData logicData)
        {
            logicData.PlayersInFOV.WholeOpponents.Sort();
            foreach (PlayerAndDist playerAndDist in logicData.PlayersInFOV.WholeOpponents)
            {
                if (playerAndDist.IsEmpty())
                    continue;
                if (playerAndDist.Player.Job.type != Player_Type.C &&
                    playerAndDist.Player.Job.type != Player_Type.G &&
                    playerAndDist.Player.Job.type != Player_Type.T)
                {
                    if (playerAndDist.Player.BodyData.Speed > 0)
                    {
                        // Example: an opponent at Y = 15 with Direction.Y = -1 and the player at Y
                        // = 10 gives -1 × 5 = -5 ≤ 0, so it counts as a threat.
                        if (playerAndDist.Player.BodyData.Direction.Y * (playerAndDist.Player.BodyData.Position.Y - logicData.Player.BodyData.Position.Y) <= 0)
                        {
                            return playerAndDist.Player;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps the origin's Y, takes the modifier's X clamped to within DistanceZoneCover of the
        /// origin's X, and sets Z to 0. With origin X 10, distance 5 and modifier X 18, the result
        /// X is 15.
        /// </summary>
        private Point3D GetPointAdapted(Point3D pointOrigin, Point3D pointModifier)
        {
            Point3D point = new Point3D(0, pointOrigin.Y, 0);
            point.X = pointModifier.X;
            point.X = Math.Min(point.X, pointOrigin.X + Constant.DistanceZoneCover);
            point.X = Math.Max(point.X, pointOrigin.X - Constant.DistanceZoneCover);
            return point;
        }

        /// <summary>
        /// Places the zone centre from the action's zone id and side, then starts with a backpedal
        /// toward it.
        /// </summary>
        private void EnterZoneCover(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Zone Cover");
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;

            int zoneIndex = (int)logicData.CurrentAction.Argument1.ZoneId;
            Direction direction = logicData.CurrentAction.Argument2.Direction;

            logicData.TackleBoostValue = _match.Formula.GetZoneCoverTackleBoostValue(logicData.Player).Value;

            logicData.PositionTarget = _match.GetZoneCenter(zoneIndex, direction, _match.Teams[logicData.Player.TeamIndex].Direction);
            logicData.ZoneType = _match.GetZoneType(zoneIndex);
            // -1 marks the deep count as unknown; UpdateZoneCover fetches it on its first update.
            logicData.NumberDeep = -1;
            logicData.FollowTarget = null;

            logicData.MoveType = Player.MoveType.BackPedal;
            logicData.RequestFieldOfVision.NewRequest(logicData.PositionTarget);
            logicData.FovParameters.SetBlinker();
        }

        /// <summary>
        /// Away from the zone, the player moves back toward its centre, biased toward any threat.
        /// Inside it, the player covers a claimed target, then a threat, then the centre, in that
        /// order.
        /// </summary>
        private void UpdateZoneCover(StateMachineData data)
        {
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;
            if (logicData.NumberDeep < 0)
                logicData.NumberDeep = _match.GetNumberDeep(logicData.Player.TeamIndex);
            Player threat = SearchThreatTarget(logicData);

            // Positions in the player's deep corridor, with no X limit, or in the deep middle area
            // count as inside the zone even when more than DistanceZoneCover from the centre.
            if (Tools.DistanceIsGreaterThan(logicData.Player.BodyData.Position, logicData.PositionTarget, Constant.DistanceZoneCover) &&
                !IsInDeepCorridor(logicData, logicData.Player, true) && !IsDeepMiddleArea(logicData, logicData.Player))
            {
                Point3D pointTarget = logicData.PositionTarget;
                if (threat != null)
                {
                    // A threat within DistanceBackPedalSwitch in Y ends the backpedal. The return
                    // point's X is pulled toward the threat but limited by GetPointAdapted.
                    if (Math.Abs(threat.BodyData.Position.Y - logicData.Player.BodyData.Position.Y) < Constant.DistanceBackPedalSwitch)
                        logicData.MoveType = Player.MoveType.Default;
                    pointTarget = GetPointAdapted(pointTarget, threat.BodyData.Position);
                }
                UpdateMovementToPoint(logicData, pointTarget);
            }
            else
            {
                // A current target that has left the zone, and is neither in the deep corridor nor
                // in the deep middle area, is replaced with a new search.
                if (logicData.FollowTarget == null)
                    logicData.FollowTarget = SearchZoneTarget(logicData);
                else
                {
                    if ((logicData.FollowTarget.BodyData.Position - logicData.PositionTarget).Length > Constant.DistanceZoneCover &&
                        !IsInDeepCorridor(logicData, logicData.FollowTarget, true) &&
                        !IsDeepMiddleArea(logicData, logicData.FollowTarget))
                    {
                        logicData.FollowTarget = SearchZoneTarget(logicData);
                    }
                }
                if (logicData.FollowTarget != null)
                {
                    logicData.MoveType = Player.MoveType.Default;
                    // Re-claims the target on every update so other zone defenders skip it.
                    logicData.FollowTarget.LogicData.FollowerJob = logicData.Player.Job;
                    if (!UpdateMovementToPlayer(logicData, logicData.FollowTarget))
                    {
                        if (logicData.FollowTarget.BodyData.Speed > 0)
                        {
                            EvArgPlayerSlowDown evSlow =
                                new EvArgPlayerSlowDown(Constant.SameTempoPercentReduce);
                            logicData.Player.BodyData.Send(EventID.SlowDown, evSlow);
                        }
                        else
                        {
                            logicData.Player.BodyData.Send(EventID.Stop);
                        }
                    }
                }
                else if (threat != null)
                {
                    // An unclaimed threat is covered the same way, with a slow-down when matching
                    // its speed, but without claiming it.
                    logicData.MoveType = Player.MoveType.Default;
                    if (!UpdateMovementToPlayer(logicData, threat))
                    {
                        if (threat.BodyData.Speed > 0)
                        {
                            EvArgPlayerSlowDown evSlow =
                                new EvArgPlayerSlowDown(Constant.SameTempoPercentReduce);
                            logicData.Player.BodyData.Send(EventID.SlowDown, evSlow);
                        }
                        else
                        {
                            logicData.Player.BodyData.Send(EventID.Stop);
                        }
                    }
                }
                else
                {
                    // With nothing to cover, the player backpedals to the centre and stops there.
                    if (!CheckPoint(logicData.Player.BodyData.Position, logicData.PositionTarget))
                    {
                        logicData.MoveType = Player.MoveType.BackPedal;
                        if (!UpdateMovementToPoint(logicData, logicData.PositionTarget))
                        {
                            logicData.Player.BodyData.Send(EventID.Stop);
                        }
                    }
                    else
                    {
                        logicData.Player.BodyData.Send(EventID.Stop);
                    }
                }
            }
        }

        #endregion ZoneCover

        #region Shift

        /// <summary>
        /// Shifts the player ShiftLength sideways, with the side given by the action's Direction.
        /// </summary>
        private void EnterShift(StateMachineData data)
        {
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;

            Vector3D direction = new Vector3D(1, 0, 0);
            Direction shiftDirection = logicData.CurrentAction.Argument1.Direction;
            if (shiftDirection == Direction.Left)
            {
                direction.X = -1;
            }

            // Multiplying by the team's Direction.Y mirrors left and right for a team facing -Y.
            // For example, Left gives -1, and with Direction.Y = -1 the step becomes +1 in X.
            direction.X = direction.X * _match.Teams[logicData.Player.TeamIndex].Direction.Y;

            logicData.PositionTarget = GeometryTool.GetDestinationPoint(logicData.Player.BodyData.Position, direction,
                                                                    Constant.ShiftLength);
            logicData.FovParameters.SetBlinker();
            logicData.RequestFieldOfVision.NewRequest(direction);
        }

        /// <summary>
        /// When the shift is finished, the player stops and returns to the action list.
        /// </summary>
        private void UpdateShift(StateMachineData data)
        {
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;
            logicData.MoveType = Player.MoveType.Default;
            if (!UpdateMovementToPoint(logicData, logicData.PositionTarget))
            {
                logicData.Player.BodyData.Send(EventID.Stop);
                logicData.Send(EventID.ExecuteActions);
            }
        }

        #endregion Shift

        #region FakeTransmission

        private void EnterPursuitOnFake(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "PursuitOnFake");
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;
            logicData.MoveType = Player.MoveType.Default;
        }

        /// <summary>
        /// Chases FakeTarget while TimeReactivityOnFake is positive and then returns to the parent
        /// state through GoBackItsFake. The timer is decremented after each update, so 1.5 s with a
        /// 0.1 step gives about 15 updates of chasing.
        /// </summary>
        private void UpdatePursuitOnFake(StateMachineData data)
        {
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;
            if (logicData.TimeReactivityOnFake <= 0)
            {
                logicData.Send(EventID.GoBackItsFake);
            }
            else if (logicData.FakeTarget != null)
            {
                // When close enough, the player asks for a tackle on the receiver of the fake and
                // stops.
                if (!UpdateMovementToPlayer(logicData, logicData.FakeTarget, logicData.PursuitType))
                {
                    AskTackle(logicData, logicData.FakeTarget);
                    logicData.Player.BodyData.Send(EventID.Stop);
                }
            }
            logicData.TimeReactivityOnFake -= _match.GameTime.LogicGameStepInSecond;
        }

        private void EnterContinueOnFake(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "PursuitOnFake");
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;
            logicData.MoveType = Player.MoveType.Default;
        }

        /// <summary>
        /// Keeps running along the player's current facing until TimeReactivityOnFake is used up,
        /// then returns to the parent state through GoBackItsFake.
        /// </summary>
        private void UpdateContinueOnFake(StateMachineData data)
        {
            PlayerLogicDefenseFSMData logicData = data as PlayerLogicDefenseFSMData;
            if (logicData.TimeReactivityOnFake <= 0)
            {
                logicData.Send(EventID.GoBackItsFake);
            }
            else
            {
                UpdateMovementToDirection(logicData, logicData.Player.BodyData.Direction);
            }
            logicData.TimeReactivityOnFake -= _match.GameTime.LogicGameStepInSecond;
        }

        #endregion FakeTransmission
    }
}
