/*
 * Runs each player's decisions during a play as a finite state machine built on the Sanford state
 * machine toolkit. The constructor builds a shared set of states and the event transitions between
 * them. Per-player progress lives in a PlayerLogicFSMData, so one logic instance serves a whole
 * team. On each visit a team's logic data is walked: the current state's update runs, then queued
 * events are drained. The states cover executing playbook actions after a snap delay, pursuing and
 * tackling the opposing carrier, recovering a fumble, running to the end zone and improvising
 * blocks once the playbook ends. Movement helpers turn targets into one-step MoveTo messages for
 * the player's body, steered by the field-of-vision direction list, which a field-of-vision
 * request must fill before any movement helper runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sanford.StateMachineToolkit;
using Sanford.Collections.Generic;
using SimulationServer;
using System.Runtime.Remoting.Messaging;
using SimulationServer.Enums;
using System.Windows.Media.Media3D;
using SimulationServer.Simulation.Events;
using SimulationServer.Utils;
using SimulationServer.Simulation.Formula;
using SimulationServer.Structs;
using SimulationServer.FootUSDebug;

namespace SimulationServer.Simulation
{
    /// <summary>
    /// Only seven of the StateID values get a State object and transitions here; every handler
    /// below receives the player's own logic data, so nothing per-player is stored on this
    /// instance.
    /// </summary>
    public abstract class AbstractPlayerLogic : AbstractPlayerFSM
    {
        #region data

        /// <summary>
        /// Shared match context: ball, teams, clock, formulas and the resolution solver are all
        /// read or messaged through it.
        /// </summary>
        protected readonly Match _match;

        /// <summary>
        /// These State objects are shared by every player this instance drives; which one a player
        /// is in lives in that player's logic data, not in these fields.
        /// </summary>
        protected State _pending;
        protected State _executeActions;
        protected State _tackle;
        protected State _fumble;
        protected State _pursuit;
        protected State _blockEndPlaybook;
        protected State _goToEndZone;

        /// <summary>
        /// Integer ids for states: values are cast to int when a State is built and cast back when
        /// reading CurrentStateID or PreviousState.stateID, so reordering members changes the ids
        /// in use.
        /// </summary>
        public enum StateID
        {
            Pending,
            ExecuteActions,
            Announcing,
            RollOut,
            OptionPlay,
            PassingRoute,
            BackPedal,
            Run,
            CounterAndRun,
            Snap,
            Pass,
            Pitch,
            HandOff,
            BlockEndPlaybook,
            Block,
            RunBlock,
            PassProtection,
            Screen,
            NextToQB,
            Wait,
            AnnounceSnap,
            ReceiveSnap,
            ReceivePitch,
            ReceiveHandOff,
            GoToEndZone,
            Motion,
            Shift,
            Blitz,
            Contain,
            FakeBlitz,
            Twist,
            Rush,
            RushStraightUp,
            GapControl,
            ManCover,
            KeyPlayer,
            Lecture,
            PursuitType,
            ZoneCover,
            Tackle,
            Pursuit,
            Fumble,
            BallInterception,
            PursuitOnFake,
            ContinueOnFake,
            OneBigTrip,
            Punt,
            NextToP,
            RushReceiver,
            KeepCorridor,
            Cover,
            CoverSafe,
            BlockAndEtc,
            Back,
            Return,
            Kick,
            Hold,
            NextToK,
            RushKicker,
            RushReturner,
            OnsideKick,
            Wedge,
            PitchTo
        }

        /// <summary>
        /// Sub-step of action execution; ExecuteFirstAction resets it to LocalProcess whenever it
        /// starts a new playbook action.
        /// </summary>
        public enum StateStep
        {
            LocalProcess,
            ForcastProcess,
            WaitingResolution,
        }

        #endregion data

        #region FSM functions

        public AbstractPlayerLogic(Match match)
        {
            _match = match;

            // Pending has no handlers of its own; it only reacts to ParsePlaybook internally and
            // leaves on ExecuteActions or on one of the end-of-play events below.
            _pending = new State((int)StateID.Pending);

            // No enter handler: the reactivity delay that UpdateExecuteActions counts down is set
            // by OnSnapDone while already in this state.
            _executeActions = new State(
                (int)StateID.ExecuteActions, null, null,
                UpdateExecuteActions);

            _tackle = new State(
                (int)StateID.Tackle, EnterTackle, null,
                UpdateTackle);

            _fumble = new State(
                (int)StateID.Fumble, EnterFumble, null,
                UpdateFumble);

            _pursuit = new State(
                (int)StateID.Pursuit, EnterPursuit, null,
                UpdatePursuit);

            _blockEndPlaybook = new State(
                (int)StateID.BlockEndPlaybook, EnterBlockEndPlaybook, null,
                UpdateBlockEndPlaybook);

            _goToEndZone = new State(
                (int)StateID.GoToEndZone, EnterGoToEndZone, null,
                UpdateGoToEndZone);

            // The only way into _executeActions is from _pending; no handler runs on the way.
            DefineTransition(
                Player.EventID.ExecuteActions, _pending, _executeActions,
                null);

            // Tackle is accepted only from _pursuit, which matches AskTackle being called from
            // UpdatePursuit.
            DefineTransitions(
                        Player.EventID.Tackle, (ActionHandler)null, _tackle,
                        _pursuit
                        );

            // Pursuit comes with OnPursuit as handler, so OnPursuit runs while the previous state
            // is still current and can record it for later replay.
            DefineTransitions(
                        Player.EventID.Pursuit, OnPursuit, _pursuit,
                        _pending,
                        _executeActions,
                        _blockEndPlaybook,
                        _fumble
                        );

            // Same sources as Pursuit but handled by OnPursuitEndPlaybook; CheckScrimmageLine
            // broadcasts this event to the defending team once the carrier crosses the line.
            DefineTransitions(
                        Player.EventID.PursuitEndPlaybook, OnPursuitEndPlaybook, _pursuit,
                        _pending,
                        _executeActions,
                        _blockEndPlaybook,
                        _fumble
                        );

            // BlockEndPlaybook is broadcast to the carrier's own team by CheckScrimmageLine;
            // OnBlockEndPlaybook primes the Analysing delay before EnterBlockEndPlaybook runs.
            DefineTransitions(
                        Player.EventID.BlockEndPlaybook, OnBlockEndPlaybook, _blockEndPlaybook,
                        _pending,
                        _executeActions,
                        _pursuit,
                        _fumble
                        );

            // OnGoToEndZone copies the scrimmage-line flag from the event argument before
            // EnterGoToEndZone checks it.
            DefineTransitions(
                        Player.EventID.GoToEndZone, OnGoToEndZone, _goToEndZone,
                        _pending,
                        _executeActions,
                        _blockEndPlaybook,
                        _fumble
                        );

            // Fumble can be entered from block-end, go-to-end-zone and pursuit, but not from
            // _pending or _executeActions.
            DefineTransitions(
                        Player.EventID.Fumble, (ActionHandler)null, _fumble,
                        _blockEndPlaybook,
                        _goToEndZone,
                        _pursuit
                        );

            // Internal transition: a carrier in _goToEndZone stays in that state while OnTackle
            // picks how to resist the tackle announced by UpdateTackle.
            DefineInternalTransition(
                Player.EventID.YourFuckingAssIsTackled, _goToEndZone, OnTackle
                );

            // SnapDone is handled without leaving _executeActions; OnSnapDone sets the reaction
            // delay and switches the action step to POST_SNAP.
            DefineInternalTransition(
                Player.EventID.SnapDone, _executeActions, OnSnapDone
                );

            // ParsePlaybook is handled inside _pending so the pursuit type is known before any
            // action runs.
            DefineInternalTransition(
                Player.EventID.ParsePlaybook, _pending, OnParsePlaybook
                );
        }

        /// <summary>
        /// Factory for a player's logic data; virtual so derived logic can return a richer data
        /// type.
        /// </summary>
        public virtual PlayerLogicFSMData GetData(Player player)
        {
            return new PlayerLogicFSMData(player);
        }

        /// <summary>
        /// Places the player's data in _pending, the start state for every play.
        /// </summary>
        public void InitData(PlayerLogicFSMData logicData)
        {
            logicData.Initialize(_pending, logicData);
        }

        /// <summary>
        /// Visitor entry for a team: each player's logic data is visited in list order, one player
        /// at a time.
        /// </summary>
        public override void Visit(Team team)
        {
            foreach (PlayerLogicFSMData logicData in team.PlayerLogicDatas)
            {
                logicData.Accept(this);
            }
        }

        /// <summary>
        /// Update runs the current state's handler first, then Execute drains the events that
        /// update queued, so a transition sent this tick takes effect before the next visit.
        /// </summary>
        public override void Visit(PlayerLogicFSMData data)
        {
            this.Update(data);
            this.Execute(data);
        }

        /// <summary>
        /// Reads the dequeued action but does nothing with it here; derived logic overrides this to
        /// act on it.
        /// </summary>
        protected virtual void ExecuteCurrentAction(PlayerLogicFSMData data)
        {
            PlaybookAction action = data.CurrentAction.Action;
        }

        /// <summary>
        /// Personal and hand fouls are reported to the match and cleared, so each is sent once;
        /// offside fouls are handled in OnSnapDone instead.
        /// </summary>
        protected bool ExecuteFirstAction(PlayerLogicFSMData data)
        {
            if (data.FoulDone == Foul.PersonalDefense ||
                data.FoulDone == Foul.PersonalOffense ||
                data.FoulDone == Foul.IllegalUseOfHands)
            {
                _match.MatchData.Send(Match.EventID.Foul, new EvArgPlayerFoul(data.Player, data.FoulDone));
                data.FoulDone = Foul.None;
            }

            // Actions are queued per playbook step: the head stays queued until data.ActionsStep
            // reaches its step, so post-snap actions wait until OnSnapDone sets POST_SNAP. At most
            // one action starts per call.
            if (data.Actions.Count > 0)
            {
                if (data.Actions.Peek().Step != data.ActionsStep)
                {
                    return false;
                }

                data.CurrentAction = data.Actions.Dequeue();
                ExecuteCurrentAction(data);
                data.CurrentStep = StateStep.LocalProcess;
                return true;
            }

            return false;
        }

        #region Common utilities

        /// <summary>
        /// True when the ball is within 1.25 yards horizontally and no higher than the player's
        /// reach. Reach is height × 1.25 plus spring, so a height value of 2.0 with spring 0.5
        /// reaches 3.0, and a ball at Z 3.2 is out.
        /// </summary>
        protected bool IsInBallReceptionArea(PlayerLogicFSMData data)
        {
            Player player = data.Player;

            Point3D ballPos = _match.BallData.Position;
            // The ball point is flattened to Z 0 so the distance test measures only ground
            // distance; height is checked separately below.
            Point3D plBallPos = new Point3D(ballPos.X, _match.BallData.Position.Y, 0);
            if (Tools.DistanceIsGreaterThan(player.BodyData.Position, plBallPos, Tools.YardToMeter(1.25f)))
            {
                return false;
            }

            float height = Physic.GetHeightFromCharac(player.Height);
            float leaping = Physic.GetSpringFromCharac(player.Jumping);
            float jumpMax = (height * 1.25f) + leaping;

            if (jumpMax < _match.BallData.Position.Z)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same test as IsInBallReceptionArea but with a 2.5-yard horizontal radius, twice the
        /// reception radius; the reach formula is identical.
        /// </summary>
        protected bool IsInBallInterceptionArea(PlayerLogicFSMData data)
        {
            Player player = data.Player;

            Point3D ballPos = _match.BallData.Position;
            Point3D plBallPos = new Point3D(ballPos.X, _match.BallData.Position.Y, 0);
            if (Tools.DistanceIsGreaterThan(player.BodyData.Position, plBallPos, Tools.YardToMeter(2.5f)))
            {
                return false;
            }

            float height = Physic.GetHeightFromCharac(player.Height);
            float leaping = Physic.GetSpringFromCharac(player.Jumping);

            if ((height * 1.25f) + leaping < _match.BallData.Position.Z)
            {
                return false;
            }
            return true;
        }

        #endregion Common utilities

        #region Catch, Block and Rush utilities

        #region Rush utilities

        #region Tackle, Pursuit, TwistForecasting utilities

        /// <summary>
        /// Records the target even when the tackle cannot start; the Tackle event is only sent when
        /// this player is not held in a block, and it is still sent, after logging, when the target
        /// does not carry the ball.
        /// </summary>
        protected virtual void AskTackle(PlayerLogicFSMData logicData, Player ballHolder)
        {
            StateID currentStateId = (StateID)(logicData.CurrentStateID);
            AddEvent(logicData.Player, " Tackle ask on " + ballHolder.Job.ToString());

            logicData.TackleTarget = ballHolder;
            if (logicData.Player.BodyData.IsBlocked == false)
            {
                if (ballHolder.BodyData.IsBallCarrier == false)
                {
                    DebugLog.Text("Tackle Ask on player without ball", _match.IsFuturSimulationRunning);
                }

                logicData.Send(Player.EventID.Tackle);
            }
            else
            {
                DebugLog.Text("Try to tackle under a block!!", _match.IsFuturSimulationRunning);
            }
        }

        #endregion Tackle, Pursuit, TwistForecasting utilities

        #endregion Rush utilities

        #endregion Catch, Block and Rush utilities

        #endregion FSM functions

        #region FSM transitions

        /// <summary>
        /// Replays the toolkit's Execute until the player's event queue is empty, so several events
        /// queued in one tick are all processed in this visit.
        /// </summary>
        public override void Execute(StateMachineData data)
        {
            PlayerLogicFSMData logicData = data as PlayerLogicFSMData;

            while (logicData.eventDeque.Count > 0)
            {
                base.Execute(data);
            }
        }

        public enum AnnoucementStep
        {
            SearchingTarget,
            ChoosingTarget,
            WaitingAnnouncement,
            Waiting,
        }

        /// <summary>
        /// Tags the match event log with the player's job and the name of its current logic state.
        /// </summary>
        public void AddEvent(Player player, string text)
        {
            StateID stateId = (StateID)(player.LogicData.CurrentStateID);
            _match.AddEvent(player.Job.ToString(), stateId.ToString(), text);
        }

        /// <summary>
        /// Returns immediately; the enter-state texts built by its callers are not recorded.
        /// </summary>
        public void AddEnterStateEvent(Player player, string text)
        {
            return;
        }

        #region StatePending

        // transitions
        protected void OnPursuit(object[] args, StateMachineData data)
        {
            // These wrappers adapt the toolkit handler signature to typed overloads; the payload
            // is args[0], and a null payload reaches OnPursuit as null, which selects a direct
            // chase of the carrier.
            OnPursuit((PlayerLogicFSMData)data, (EvArgOpponentBallTransmition)args[0]);
        }

        protected void OnPursuitEndPlaybook(object[] args, StateMachineData data)
        {
            OnPursuitEndPlaybook((PlayerLogicFSMData)data, (EvArgOpponentBallTransmition)args[0]);
        }

        protected void OnBlockEndPlaybook(object[] args, StateMachineData data)
        {
            OnBlockEndPlaybook((PlayerLogicFSMData)data);
        }

        protected void OnGoToEndZone(object[] args, StateMachineData data)
        {
            OnGoToEndZone((PlayerLogicFSMData)data, (EvArgGoToEndZone)args[0]);
        }

        protected void OnParsePlaybook(object[] args, StateMachineData data)
        {
            OnParsePlaybook((PlayerLogicFSMData)data);
        }

        protected void OnTackle(object[] args, StateMachineData data)
        {
            OnTackle((PlayerLogicFSMData)data, (EvArgPlayerTackle)args[0]);
        }

        protected virtual void OnSnapDone(object[] args, StateMachineData data)
        {
            OnSnapDone((PlayerLogicFSMData)data);
        }

        /// <summary>
        /// The reaction delay comes from the formula, with the attack flag taken from whether the
        /// data is PlayerLogicAttackFSMData.
        /// </summary>
        protected void OnSnapDone(PlayerLogicFSMData data)
        {
            data.TimeReactivity = _match.Formula.GetReactivityOnSnapValue(data.Player, (data as PlayerLogicAttackFSMData) != null).Value;

            // Overrides apply only when exactly one side's AlreadyUseGame flag is set: that side
            // reacts at once (0), the other gets a fixed delay.
            if (_match.LocalAlreadyUseGame != _match.VisitorAlreadyUseGame)
            {
                if ((data.Player.PlayingAtHome && _match.LocalAlreadyUseGame) || (!data.Player.PlayingAtHome && _match.VisitorAlreadyUseGame))
                {
                    data.TimeReactivity = 0f;
                }
                else
                {
                    // Given that the flags differ and the test above failed, this test always
                    // holds. The player gets 0.3 s when its home/away side matches GetAttackIndex
                    // (0 for home, 1 for away by these tests), otherwise 0.5 s.
                    if ((!data.Player.PlayingAtHome && _match.LocalAlreadyUseGame) || (data.Player.PlayingAtHome && _match.VisitorAlreadyUseGame))
                    {
                        // defense pull less effort than off
                        if ((data.Player.PlayingAtHome && _match.GetAttackIndex() == 0) || (!data.Player.PlayingAtHome && _match.GetAttackIndex() == 1))
                        {
                            data.TimeReactivity = 0.3f;
                        }
                        else
                        {
                            data.TimeReactivity = 0.5f;
                        }
                    }
                }
            }

            // From here ExecuteFirstAction can dequeue post-snap actions once the delay has run
            // out.
            data.ActionsStep = Playbook_Actions_Step.POST_SNAP;
            // Offside fouls are reported at the snap, unlike the personal fouls in
            // ExecuteFirstAction, and FoulDone is not cleared here.
            if (data.FoulDone == Foul.OffsideOffense || data.FoulDone == Foul.OffsideDefense)
            {
                _match.MatchData.Send(Match.EventID.Foul, new EvArgPlayerFoul(data.Player, data.FoulDone));
            }
        }

        /// <summary>
        /// The first matching action in the queue decides: PURSUIT_TYPE copies its own argument,
        /// while any rush or gap-control action forces Aggressive. If neither appears, PursuitType
        /// is left as it was. Enumerating the queue does not dequeue anything.
        /// </summary>
        private void OnParsePlaybook(PlayerLogicFSMData logicData)
        {
            foreach (PlayerAction playbook in logicData.Actions)
            {
                if (playbook.Action == PlaybookAction.PURSUIT_TYPE)
                {
                    logicData.PursuitType = playbook.Argument1.PursuitType;
                    break;
                }
                else if (playbook.Action == PlaybookAction.RUSH_STRAIGHT_UP || playbook.Action == PlaybookAction.RUSH || playbook.Action == PlaybookAction.GAP_CONTROL)
                {
                    logicData.PursuitType = Parameter_Pursuit.Aggressive;
                    break;
                }
            }
        }

        #endregion StatePending

        #region StateExecuteActions

        /// <summary>
        /// While the snap reaction delay is positive it only counts down by one logic step; once it
        /// reaches zero, one queued action may start per update.
        /// </summary>
        private void UpdateExecuteActions(StateMachineData data)
        {
            PlayerLogicFSMData logicData = data as PlayerLogicFSMData;
            if (logicData.TimeReactivity <= 0.0f)
            {
                // While the body is in its Pass or Snap state no new action starts; the action
                // waits in the queue for a later update.
                switch ((PlayerBodyFSM.StateID)(logicData.Player.BodyData.CurrentStateID))
                {
                    case PlayerBodyFSM.StateID.Pass:
                        {
                        }
                        break;

                    case PlayerBodyFSM.StateID.Snap:
                        {
                        }
                        break;

                    default:
                        {
                            ExecuteFirstAction(data as PlayerLogicFSMData);
                        }
                        break;
                }
            }
            else
            {
                logicData.TimeReactivity -= _match.GameTime.LogicGameStepInSecond;
            }
        }

        #endregion StateExecuteActions

        #region StateTackle

        /// <summary>
        /// Chooses how the carrier resists, from the angle between its running direction and the
        /// vector to the tackler. Vector3D.AngleBetween gives 0–180 degrees: under 45 (tackler
        /// ahead) is TackleBreak, 45 to 135 (at the side) is TackleRaffut, otherwise TackleDodge. A
        /// stationary carrier always gets TackleDodge.
        /// </summary>
        protected void OnTackle(PlayerLogicFSMData data, EvArgPlayerTackle arg)
        {
            Resolution result = Resolution.TackleDodge;
            if (data.Player.BodyData.Speed > 0)
            {
                Vector3D diffPosition = arg.tacklerPosition - data.Player.BodyData.Position;
                double angle = Math.Abs(Vector3D.AngleBetween(data.Player.BodyData.Direction, diffPosition));
                if ((angle <= 135) && (angle >= 45))
                {
                    result = Resolution.TackleRaffut;
                }
                else if (angle < 45)
                {
                    result = Resolution.TackleBreak;
                }
            }
            // The solver receives only the carrier and the resolution kind; the tackler's own
            // Tackle resolution is requested separately in UpdateTackle.
            _match.Solver.AskResolution(data.Player, result);
        }

        /// <summary>
        /// Sub-steps of the tackle state; UpdateTackle advances TargetMovement to Tackle and then
        /// to WakeUp, and has no case for WakeUp.
        /// </summary>
        public enum TackleStep
        {
            TargetMovement,
            Tackle,
            WakeUp
        }

        private void EnterTackle(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Tackle");
        }

        /// <summary>
        /// Two-tick sequence: first notify the target with this tackler's position, then ask the
        /// solver for the Tackle resolution. TackleStep is not reset here, so once it reaches
        /// WakeUp later updates do nothing.
        /// </summary>
        private void UpdateTackle(StateMachineData data)
        {
            PlayerLogicFSMData logicData = data as PlayerLogicFSMData;
            switch (logicData.TackleStep)
            {
                case TackleStep.TargetMovement:
                    {
                        // world model : one player can sent a message to every player
                        EvArgPlayerTackle args = new EvArgPlayerTackle(logicData.Player.BodyData.Position);
                        if (logicData.TackleTarget != null)
                        {
                            // The notice goes through the opponent team to the target's job; in
                            // the carrier's _goToEndZone state it triggers OnTackle. With no
                            // target, the step does not advance and the notice is retried each
                            // tick.
                            _match.TeamsData[logicData.Player.OpponentIndex].SendMessageTo(logicData.TackleTarget.Job, Player.EventID.YourFuckingAssIsTackled, args);
                            logicData.TackleStep = TackleStep.Tackle;
                        }
                    }
                    break;

                case TackleStep.Tackle:
                    {
                        // Collision Player.ContactWithOtherPlayer !
                        _match.Solver.AskResolution(logicData.Player, logicData.TackleTarget, Resolution.Tackle);
                        logicData.TackleStep = TackleStep.WakeUp;
                    }
                    break;
            }
        }

        #endregion StateTackle

        #region StateRush

        /// <summary>
        /// Resets the field of vision along the current heading so the direction list used by
        /// UpdateMovementToPoint is filled before the first update.
        /// </summary>
        private void EnterFumble(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Fumble");

            PlayerLogicFSMData logicData = data as PlayerLogicFSMData;
            logicData.FovParameters.SetToDefault();
            logicData.RequestFieldOfVision.NewRequest(logicData.Player.BodyData.Direction);
        }

        private void UpdateFumble(StateMachineData data)
        {
            PlayerLogicFSMData logicData = data as PlayerLogicFSMData;

            // Runs to the ball; UpdateMovementToPoint returns false once within the default check
            // distance, and PickUpBall is then sent to the body on every update that stays that
            // close.
            if (!UpdateMovementToPoint(logicData, _match.BallData.Position))
            {
                // stop move
                logicData.Player.BodyData.Send(SimulationServer.Simulation.Player.EventID.PickUpBall);
            }
        }

        #region StateGoToEndZone

        /// <summary>
        /// Stores whether CheckScrimmageLine should watch for the carrier crossing the line of
        /// scrimmage.
        /// </summary>
        private void OnGoToEndZone(PlayerLogicFSMData data, EvArgGoToEndZone arg)
        {
            data.IsScrimageLineToCheck = arg.isScrimageLineToCheck;
        }

        /// <summary>
        /// Fires once: when the carrier with the flag set passes the line, its team gets
        /// BlockEndPlaybook and the opponents get PursuitEndPlaybook, then the flag is cleared so
        /// the broadcast is not repeated.
        /// </summary>
        protected void CheckScrimmageLine(PlayerLogicFSMData logicData)
        {
            if (logicData.Player.BodyData.IsBallCarrier && logicData.IsScrimageLineToCheck && _match.PassScrimmageLine(logicData.Player, logicData.Player.BodyData.Position))
            {
                _match.TeamsData[logicData.Player.TeamIndex].SendMessageToAll(Player.EventID.BlockEndPlaybook, null);
                _match.TeamsData[logicData.Player.OpponentIndex].SendMessageToAll(Player.EventID.PursuitEndPlaybook, null);

                logicData.IsScrimageLineToCheck = false;
            }
        }

        /// <summary>
        /// The line is checked on entry too, so a carrier already past the line triggers the
        /// broadcasts at once. The field-of-vision request fills the direction list that movement
        /// needs.
        /// </summary>
        private void EnterGoToEndZone(StateMachineData data)
        {
            PlayerLogicFSMData logicData = (PlayerLogicFSMData)data;
            CheckScrimmageLine(logicData);
            logicData.MoveType = Player.MoveType.Default;
            logicData.FovParameters.Set(135.0f, 0.0f, 10);
            logicData.RequestFieldOfVision.NewRequest(logicData.Player.BodyData.Direction);
        }

        /// <summary>
        /// Movement is skipped on ticks with an empty direction list, because
        /// UpdateMovementToDirection throws on an empty list.
        /// </summary>
        private void UpdateGoToEndZone(StateMachineData data)
        {
            PlayerLogicFSMData logicData = (PlayerLogicFSMData)data;
            CheckScrimmageLine(logicData);
            if (logicData.DirectionEvalList.Count > 0)
            {
                UpdateMovementToEndZone(logicData);
            }

            // The end-zone target lies beyond the field by the security distance, so the carrier
            // keeps running until it leaves the field and is then stopped.
            if (Field.IsPointInside(logicData.Player.BodyData.Position) == false)
            {
                logicData.Player.BodyData.Send(Player.EventID.Stop);
            }
        }

        #endregion StateGoToEndZone

        #region StatePursuit

        /// <summary>
        /// Runs as the Pursuit transition's handler, so CurrentState is still the state being left;
        /// it is stored so UpdatePursuit can keep running it during the reaction delay.
        /// </summary>
        protected virtual void OnPursuit(PlayerLogicFSMData logicData, EvArgOpponentBallTransmition opponentPass)
        {
            logicData.TackleTarget = null;

            logicData.PreviousState = logicData.CurrentState;
            StateID prevState = (StateID)(logicData.PreviousState.stateID);

            // After an opposing pass the receiver is the target and the player first keeps doing
            // its previous action; with no payload it chases the carrier directly.
            if (opponentPass != null)
            {
                logicData.TackleTarget = opponentPass.Receiver;
                logicData.CurrentPursuitStep = PursuitStep.PursuitContinuePreviousAction;
            }
            else
            {
                logicData.CurrentPursuitStep = PursuitStep.PursuitCarrier;
            }

            // Coming from Pursuit itself always means a direct chase, overriding the choice above.
            if (prevState == StateID.Pursuit)
            {
                logicData.CurrentPursuitStep = PursuitStep.PursuitCarrier;
            }
        }

        /// <summary>
        /// Unlike OnPursuit, the delay phase depends only on the previous state: any non-pursuit
        /// state is replayed first, and an existing pursuit goes straight to the carrier. The
        /// receiver, if given, still becomes the target.
        /// </summary>
        protected virtual void OnPursuitEndPlaybook(PlayerLogicFSMData logicData, EvArgOpponentBallTransmition opponentPass)
        {
            logicData.TackleTarget = null;

            logicData.PreviousState = logicData.CurrentState;
            StateID prevState = (StateID)(logicData.PreviousState.stateID);

            if (opponentPass != null)
            {
                logicData.TackleTarget = opponentPass.Receiver;
            }

            if (prevState != StateID.Pursuit)
            {
                logicData.CurrentPursuitStep = PursuitStep.PursuitContinuePreviousAction;
            }
            else
            {
                logicData.CurrentPursuitStep = PursuitStep.PursuitCarrier;
            }
        }

        public enum PursuitStep
        {
            PursuitCarrier,
            PursuitContinuePreviousAction,
        }

        /// <summary>
        /// Sets the delay before a delayed pursuit turns into a chase; a direct chase needs no
        /// setup beyond the move type.
        /// </summary>
        private void EnterPursuit(StateMachineData data)
        {
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Pursuit");

            PlayerLogicFSMData logicData = data as PlayerLogicFSMData;
            logicData.MoveType = Player.MoveType.Default;

            if (logicData.CurrentPursuitStep == PursuitStep.PursuitContinuePreviousAction)
            {
                // A positive fake-reaction time wins; otherwise half the formula's reactivity
                // value is used.
                logicData.TimePursuit = (logicData.TimeReactivityOnFake > 0) ? logicData.TimeReactivityOnFake : (_match.Formula.GetReactivityValue(logicData.Player).Value / 2f);

                // When exactly one AlreadyUseGame flag is set and no fake delay applies, the delay
                // is fixed: 1 s for the flagged side's players and 2 s for the other side's
                // players.
                if (_match.LocalAlreadyUseGame != _match.VisitorAlreadyUseGame && logicData.TimeReactivityOnFake <= 0)
                {
                    // pull hand ! =)
                    if ((logicData.Player.PlayingAtHome && _match.LocalAlreadyUseGame) || (!logicData.Player.PlayingAtHome && _match.VisitorAlreadyUseGame))
                    {
                        logicData.TimePursuit = 1f;
                    }
                    else
                    {
                        if ((!logicData.Player.PlayingAtHome && _match.LocalAlreadyUseGame) || (logicData.Player.PlayingAtHome && _match.VisitorAlreadyUseGame))
                        {
                            logicData.TimePursuit = 2f;
                        }
                    }
                }

                AddEnterStateEvent(logicData.Player, "Pursuit with reaction time = " + logicData.TimePursuit.ToString());
                StateID id = (StateID)(logicData.PreviousState.stateID);
            }
        }

        /// <summary>
        /// Two phases: replay the previous state until TimePursuit runs out, then chase and tackle
        /// the opposing carrier.
        /// </summary>
        protected void UpdatePursuit(StateMachineData data)
        {
            PlayerLogicFSMData logicData = data as PlayerLogicFSMData;
            switch (logicData.CurrentPursuitStep)
            {
                case PursuitStep.PursuitContinuePreviousAction:
                    {
                        if (logicData.TimePursuit > 0)
                        {
                            logicData.TimePursuit -= _match.GameTime.LogicGameStepInSecond;
                            StateID prevState = (StateID)(logicData.PreviousState.stateID);
                            //update the previous state excepted pursuit
                            if (prevState != StateID.Pursuit)
                            {
                                // Calling the previous state's update handler keeps the player on
                                // its earlier assignment, such as a coverage, while it reacts; a
                                // previous Pursuit is not replayed.
                                logicData.PreviousState.ExecuteUpdateHandler(data);
                            }
                        }
                        else
                        {
                            // Switching to the chase: previous state is dropped, vision turns to
                            // the carrier and uses the blinker setting, so the next tick steers
                            // toward it.
                            logicData.PreviousState = null;
                            Player carrier = _match.GetCarrier(logicData.Player.OpponentIndex);
                            if (carrier != null)
                            {
                                logicData.RequestFieldOfVision.NewRequest(carrier.BodyData.Position);
                            }
                            logicData.FovParameters.SetBlinker();
                            logicData.MoveType = Player.MoveType.Default;
                            logicData.CurrentPursuitStep = PursuitStep.PursuitCarrier;
                        }
                    }
                    break;

                case PursuitStep.PursuitCarrier:
                    {
                        Player carrier = _match.GetCarrier(logicData.Player.OpponentIndex);
                        // With no opposing carrier, the last target stays, for example a pass
                        // receiver set by OnPursuit.
                        if (carrier != null)
                        {
                            logicData.TackleTarget = carrier;
                        }

                        if (logicData.TackleTarget != null)
                        {
                            // UpdateMovementToPlayer returns false once within the default check
                            // distance; at that point a tackle is asked only if the opponent
                            // actually has a carrier, and the body is stopped.
                            if (!UpdateMovementToPlayer(logicData, logicData.TackleTarget, logicData.PursuitType))
                            {
                                try
                                {
                                    // we can tackle the player
                                    if (carrier != null)
                                    {
                                        AskTackle(logicData, logicData.TackleTarget);
                                        logicData.Player.BodyData.Send(Player.EventID.Stop);
                                    }
                                }
                                catch (Exception e)
                                {
                                    Console.WriteLine(e.ToString());
                                }
                            }
                        }
                    }
                    break;
            }
        }

        #endregion StatePursuit

        #region StateBlockEndPlaybook

        /// <summary>
        /// Prepares the improvised block: Analysing waits Time seconds, taken from the reactivity
        /// formula. When exactly one AlreadyUseGame flag is set it is forced to 1 s for the flagged
        /// side and 2 s for the other side.
        /// </summary>
        protected void OnBlockEndPlaybook(PlayerLogicFSMData data)
        {
            data.IsAttackBlock = false;

            data.CurrentBlockPlaybookEndStep = BlockPlaybookEndStep.Analysing;
            data.Time = _match.Formula.GetReactivityValue(data.Player).Value;
            if (_match.LocalAlreadyUseGame != _match.VisitorAlreadyUseGame)
            {
                // pull hand ! =)
                if (((data.Player.PlayingAtHome && _match.LocalAlreadyUseGame) || (!data.Player.PlayingAtHome && _match.VisitorAlreadyUseGame)))
                {
                    data.Time = 1f;
                }
                else
                {
                    if ((!data.Player.PlayingAtHome && _match.LocalAlreadyUseGame) || (data.Player.PlayingAtHome && _match.VisitorAlreadyUseGame))
                    {
                        data.Time = 2f;
                    }
                }
            }
        }

        public enum BlockPlaybookEndStep
        {
            Analysing,
            CheckingTarget,
            SelectTarget,
            TargetAcquired,
            Contact,
            Pursuit
        }

        /// <summary>
        /// Looks toward the current block target if there is one, otherwise straight ahead, so the
        /// opponents list is filled before SelectTarget runs.
        /// </summary>
        private void EnterBlockEndPlaybook(StateMachineData data)
        {
            PlayerLogicFSMData logicData = data as PlayerLogicFSMData;
            DebugLog.EnterState(this, data as PlayerLogicFSMData, "Block playbook end");
            AddEnterStateEvent(logicData.Player, "Block playbook end ");

            Vector3D orientation;

            // get opponent in front
            if (logicData.BlockTarget != null)
            {
                orientation = logicData.BlockTarget.BodyData.Position - logicData.Player.BodyData.Position;
            }
            else
            {
                orientation = logicData.Player.BodyData.Direction;
            }

            logicData.FovParameters.SetToDefault();
            logicData.RequestFieldOfVision.NewRequest(orientation);
            logicData.MoveType = Player.MoveType.Default;
        }

        /// <summary>
        /// Block-end sequence: Analysing, SelectTarget, TargetAcquired, Contact, Pursuit.
        /// CheckingTarget has no case here. Time is also reduced once more after the switch, so in
        /// Analysing, Contact and Pursuit it falls by two logic steps per update; with a 0.1 s
        /// step, a 1 s delay lasts five updates.
        /// </summary>
        private void UpdateBlockEndPlaybook(StateMachineData data)
        {
            PlayerLogicFSMData logicData = data as PlayerLogicFSMData;
            switch (logicData.CurrentBlockPlaybookEndStep)
            {
                case BlockPlaybookEndStep.Analysing:
                    {
                        if (logicData.Time > 0)
                        {
                            logicData.Time -= _match.GameTime.LogicGameStepInSecond;
                        }
                        else
                        {
                            // to block
                            AddEvent(logicData.Player, "End of block Analyse");
                            logicData.CurrentBlockPlaybookEndStep = BlockPlaybookEndStep.SelectTarget;
                        }
                    }
                    break;

                // Stays in SelectTarget until at least one opponent is in view.
                case BlockPlaybookEndStep.SelectTarget:
                    {
                        if (logicData.PlayersInFOV.WholeOpponents.Count > 0)
                        {
                            // Opponents are taken in the list's sort order; the first unblocked
                            // one whose facing is within 90° of the direction toward this player
                            // is chosen.
                            logicData.PlayersInFOV.WholeOpponents.Sort();

                            PlayerAndDist best = new PlayerAndDist();

                            for (int i = 0; i < logicData.PlayersInFOV.WholeOpponents.Count && best.IsEmpty(); ++i)
                            {
                                var candidate = logicData.PlayersInFOV.WholeOpponents[i];
                                var diffPosition = candidate.Player.BodyData.Position - logicData.Player.BodyData.Position;
                                // -diffPosition points from the candidate to this player, so an
                                // angle under 90° means the candidate is facing or moving toward
                                // the blocker.
                                var angle = Vector3D.AngleBetween(candidate.Player.BodyData.Direction, -diffPosition);
                                if (angle < 90 && !candidate.Player.BodyData.IsBlocked)
                                {
                                    best = candidate;
                                    break;
                                }
                            }

                            // If no opponent faces this player, the first in sort order is taken
                            // even if already blocked; TargetAcquired will then send it back to
                            // SelectTarget.
                            if (best.IsEmpty())
                            {
                                best = logicData.PlayersInFOV.WholeOpponents.FirstOrDefault();
                            }

                            if (!best.IsEmpty())
                            {
                                logicData.BlockTarget = best.Player;
                                logicData.CurrentBlockPlaybookEndStep = BlockPlaybookEndStep.TargetAcquired;
                            }
                        }
                    }
                    break;

                case BlockPlaybookEndStep.TargetAcquired:
                    {
                        if (logicData.BlockTarget.BodyData.IsBlocked)
                        {
                            logicData.CurrentBlockPlaybookEndStep = BlockPlaybookEndStep.SelectTarget;
                        }
                        else if (CheckPoint(logicData.Player.BodyData.Position, logicData.BlockTarget.BodyData.Position, Constant.DistanceToBlock) && _match.BallData.CurrentStateID != (int)BallFSM.StateID.Moving)
                        {
                            // Contact starts only within Constant.DistanceToBlock and while the
                            // ball is not in flight; Time 0 makes the first Contact tick ask for
                            // the block resolution at once.
                            logicData.Time = 0f;
                            logicData.CurrentBlockPlaybookEndStep = BlockPlaybookEndStep.Contact;
                        }
                        else
                        {
                            UpdateMovementToBlockTarget(logicData);
                        }
                    }
                    break;

                case BlockPlaybookEndStep.Contact:
                    {
                        Vector3D diffPosition = logicData.Player.BodyData.Position - logicData.BlockTarget.BodyData.Position;
                        // The angle between the target's heading and the vector from the target to
                        // this player tells whether the target still faces the blocker; under 90°
                        // the block holds.
                        double angle = Math.Abs(Vector3D.AngleBetween(diffPosition, logicData.BlockTarget.BodyData.Direction));

                        if (angle < 90)
                        {
                            if (logicData.Time <= 0f)
                            {
                                // Each engagement asks the solver for a RunBlock resolution and
                                // turns the body toward the chosen block orientation; Time 0.5
                                // spaces the next request.
                                _match.Solver.AskResolution(logicData.Player, logicData.BlockTarget, Resolution.RunBlock);

                                EvArgPlayerBlock args = new EvArgPlayerBlock(EvalBestBlockOrientation(logicData));
                                logicData.Player.BodyData.Send(Player.EventID.Block, args);
                                logicData.Time = 0.5f;
                            }
                            else
                            {
                                Player carrier = _match.GetCarrier(logicData.Player.OpponentIndex);
                                if (carrier != null)
                                {
                                    Vector3D pdtn = (logicData.BlockTarget.BodyData.Position - carrier.BodyData.Position);
                                    double dist = pdtn.Length;

                                    // Between engagements the blocker moves to a point on the line
                                    // from the carrier toward the target: with the carrier at
                                    // (0,0,0), the target at (0,10,0) and BlockDistRatio 0.8, the
                                    // point is (0,8,0).
                                    Point3D dest = carrier.BodyData.Position + (pdtn * logicData.BlockDistRatio);

                                    EvArgPlayerMoveTo args = new EvArgPlayerMoveTo(logicData.BlockTarget.BodyData.Position, dest, Player.MoveType.PassProtect);
                                    logicData.Player.BodyData.Send(Player.EventID.MoveTo, args);
                                }
                            }

                            logicData.Time -= _match.GameTime.LogicGameStepInSecond;
                        }
                        else
                        {
                            // Once the target turns away, the step changes to Pursuit and a Block
                            // event is queued on the player's logic data.
                            logicData.CurrentBlockPlaybookEndStep = BlockPlaybookEndStep.Pursuit;
                            logicData.Send(Player.EventID.Block);
                        }
                    }
                    break;

                case BlockPlaybookEndStep.Pursuit:
                    {
                        logicData.Time -= _match.GameTime.LogicGameStepInSecond;
                        Vector3D blockDirection = logicData.BlockTarget.BodyData.Position - logicData.Player.BodyData.Position;
                        logicData.FovParameters.SetToDefault();
                        logicData.RequestFieldOfVision.NewRequest(blockDirection);

                        // Position plus the vector to the target is the target's current position,
                        // so the player heads straight at it.
                        Point3D dest = logicData.Player.BodyData.Position + blockDirection;
                        logicData.Player.BodyData.Send(Player.EventID.MoveTo, new EvArgPlayerMoveTo(dest, logicData.MoveType));
                    }
                    break;
            }

            // The final vision request replaces any made in the switch: it always looks at the
            // block target, or ahead when there is none.
            if (logicData.BlockTarget != null)
            {
                logicData.RequestFieldOfVision.NewRequest(logicData.BlockTarget.BodyData.Position - logicData.Player.BodyData.Position);
            }
            else
            {
                logicData.RequestFieldOfVision.NewRequest(logicData.Player.BodyData.Direction);
            }
            logicData.Time -= _match.GameTime.LogicGameStepInSecond;
        }

        /// <summary>
        /// Tries three rotations of the vector to the target, at -45, -15 and 15 degrees (angle =
        /// 90 × i/3 − 45), and keeps the one making the largest angle with the vector to the ball,
        /// so the block pushes away from the ball. If every angle is 0 the zero vector is returned.
        /// </summary>
        protected Vector3D EvalBestBlockOrientation(PlayerLogicFSMData logicData)
        {
            double angleRange = 45;
            double eval = 3;

            Vector3D up = new Vector3D(0, 0, 1);

            Vector3D targetPosition = logicData.BlockTarget.BodyData.Position - logicData.Player.BodyData.Position;
            Vector3D oppositeaPosition = _match.BallData.Position - logicData.Player.BodyData.Position;
            Vector3D best = new Vector3D();
            double bestDot = 0;

            for (double i = 0; i < eval; ++i)
            {
                double angle = (((2 * angleRange) * (i / eval)) - angleRange);
                Vector3D orientation = GeometryTool.RotateVector(targetPosition, angle, true);

                double dot = Math.Abs(Vector3D.AngleBetween(orientation, oppositeaPosition));
                if (dot > bestDot)
                {
                    best = orientation;
                    bestDot = dot;
                }
            }

            return best;
        }

        #endregion StateBlockEndPlaybook

        #endregion StateRush

        #endregion FSM transitions

        #region Utils

        #region Movements

        // Func update

        public bool UpdateMovementRouteActionDefense(PlayerLogicFSMData logicData)
        {
            // Walks the queued route actions; returns false when the route queue is exhausted and
            // true while a route is in progress.
            if (logicData.DirectionEvalList.Count == 0)
            {
                throw new InvalidOperationException("logicData.DirectionEvalList is empty, please call logicData.RequestFieldOfVision.NewRequest in the EnterState() method.");
            }

            // A current MOVE_TO is done once within the default check distance; until then the
            // player steps one unit along a field-of-vision direction chosen to stay near its
            // current heading (limit 100°, acceptable 15°).
            if (logicData.GoNextRouteAction == false && logicData.CurrentRouteAction != null)
            {
                Route_Actions_Type action = logicData.CurrentRouteAction.Action;

                if (action == Route_Actions_Type.MOVE_TO)
                {
                    if (CheckPoint(logicData.Player.BodyData.Position, logicData.CurrentRouteAction.Argument.Position))
                    {
                        logicData.GoNextRouteAction = true;
                    }
                    else
                    {
                        Vector3D direction = logicData.Player.BodyData.Direction;
                        Vector3D candidateDirection = GetDirectionWithMinimumOscillation(direction, logicData, 100.0, 15.0);

                        candidateDirection.Normalize();
                        Point3D newTarget = logicData.Player.BodyData.Position + candidateDirection;
                        EvArgPlayerMoveTo args = new EvArgPlayerMoveTo(newTarget, logicData.MoveType);
                        logicData.Player.BodyData.Send(Player.EventID.MoveTo, args);
                    }
                }
            }

            // Advancing: the next action is dequeued and its destination sent directly to the
            // body. Only MOVE_TO is accepted; any other action type throws.
            if (logicData.GoNextRouteAction == true)
            {
                if (logicData.RouteActions.Count > 0)
                {
                    logicData.CurrentRouteAction = logicData.RouteActions.Dequeue();
                    Route_Actions_Type action = logicData.CurrentRouteAction.Action;
                    if (action == Route_Actions_Type.MOVE_TO)
                    {
                        logicData.GoNextRouteAction = false;
                        var move_type = logicData.MoveType;

                        EvArgPlayerMoveTo args = new EvArgPlayerMoveTo(logicData.CurrentRouteAction.Argument.Position, move_type);
                        logicData.Player.BodyData.Send(Player.EventID.MoveTo, args);
                    }
                    else
                    {
                        throw new Exception("Unavailable command in movement !!");
                    }
                }
                else
                {
                    logicData.CurrentRouteAction = null;
                    return false;
                }
            }
            // The next field-of-vision request looks at the current route point, which keeps the
            // direction list filled for the next tick.
            logicData.RequestFieldOfVision.NewRequest(logicData.CurrentRouteAction.Argument.Position);

            return true;
        }

        /// <summary>
        /// The body is moved one step along the first entry of DirectionEvalList, not along
        /// direction; direction only aims the next field-of-vision request. The method always
        /// returns true.
        /// </summary>
        public virtual bool UpdateMovementToDirection(PlayerLogicFSMData logicData, Vector3D direction)
        {
            if (logicData.DirectionEvalList.Count == 0)
            {
                throw new InvalidOperationException("logicData.DirectionEvalList is empty, please call logicData.RequestFieldOfVision.NewRequest in the EnterState() method.");
            }

            ClearMovementParameters(logicData);

            DirectionEval candidate = logicData.DirectionEvalList.First();
            Vector3D candidateDirection = candidate.direction;

            Vector3D directionToGo = candidateDirection;
            // The target is the position plus the candidate vector, so the step length is that
            // vector's length.
            Point3D newTarget = logicData.Player.BodyData.Position + directionToGo;

            EvArgPlayerMoveTo args = new EvArgPlayerMoveTo(newTarget, logicData.MoveType);
            logicData.Player.BodyData.Send(Player.EventID.MoveTo, args);
            logicData.RequestFieldOfVision.NewRequest(direction);
            return true;
        }

        /// <summary>
        /// Runs toward the point straight up-field from the player beyond the opponent's end line;
        /// returns false only when that point is within the default check distance.
        /// </summary>
        public bool UpdateMovementToEndZone(PlayerLogicFSMData logicData)
        {
            Point3D positionTarget = GetNearestOponentEndZonePoint(logicData);
            return UpdateMovementToPoint(logicData, positionTarget);
        }

        /// <summary>
        /// Returns false once within the default check distance, without moving; otherwise it makes
        /// one movement step and returns true. The overload below takes its own distance.
        /// </summary>
        public bool UpdateMovementToPoint(PlayerLogicFSMData logicData, Point3D positionTarget)
        {
            Vector3D direction = positionTarget - logicData.Player.BodyData.Position;
            direction.Normalize();

            if (CheckPoint(logicData.Player.BodyData.Position, positionTarget))
            {
                return false;
            }
            return UpdateMovementToDirection(logicData, direction);
        }

        public bool UpdateMovementToPoint(PlayerLogicFSMData logicData, Point3D positionTarget, float distance)
        {
            Vector3D direction = positionTarget - logicData.Player.BodyData.Position;
            direction.Normalize();

            if (CheckPoint(logicData.Player.BodyData.Position, positionTarget, distance))
            {
                return false;
            }
            return UpdateMovementToDirection(logicData, direction);
        }

        /// <summary>
        /// Chases the opposing carrier, or the ball's previous player when nobody carries it;
        /// returns false once within reachDistance of the chased player.
        /// </summary>
        public bool UpdateMovementToBallHolder(PlayerLogicFSMData logicData, float reachDistance)
        {
            Player ballCarrier = _match.GetCarrier(logicData.Player.OpponentIndex);

            if (ballCarrier == null)
            {
                // track ball last position
                return UpdateMovementToPlayer(logicData, _match.BallData.PreviousPlayer, reachDistance, Parameter_Pursuit.Undefined);
            }
            else
            {
                if (CheckPoint(logicData.Player.BodyData.Position, ballCarrier.BodyData.Position, reachDistance))
                {
                    return false;
                }
                return UpdateMovementToPlayer(logicData, ballCarrier.BodyData.Player, reachDistance, Parameter_Pursuit.Undefined);
            }
        }

        /// <summary>
        /// Convenience overloads: defaults are Constant.DefaultCheckDistance and
        /// Parameter_Pursuit.Undefined.
        /// </summary>
        public bool UpdateMovementToPlayer(PlayerLogicFSMData logicData, Player target)
        {
            return UpdateMovementToPlayer(logicData, target, Constant.DefaultCheckDistance, Parameter_Pursuit.Undefined);
        }

        public bool UpdateMovementToPlayer(PlayerLogicFSMData logicData, Player target, Parameter_Pursuit pursuitType)
        {
            return UpdateMovementToPlayer(logicData, target, Constant.DefaultCheckDistance, pursuitType);
        }

        public bool UpdateMovementToPlayer(PlayerLogicFSMData logicData, Player target, float reachDistance)
        {
            return UpdateMovementToPlayer(logicData, target, reachDistance, Parameter_Pursuit.Undefined);
        }

        /// <summary>
        /// Returns false, without moving, once within reachDistance. Otherwise it steers toward the
        /// intercept direction from GetInterceptionPosition.
        /// </summary>
        public bool UpdateMovementToPlayer(PlayerLogicFSMData logicData, Player target, float reachDistance, Parameter_Pursuit pursuitType)
        {
            if (CheckPoint(logicData.Player.BodyData.Position, target.BodyData.Position, reachDistance))
            {
                return false;
            }

            Vector3D directionToGo = GetInterceptionPosition(logicData, target, pursuitType);
            directionToGo.Normalize();

            // With SmoothPath, the direction list is replaced by the single intercept direction,
            // so UpdateMovementToDirection follows it exactly instead of the vision-based choice.
            if (logicData.FovParameters.PathFind == FieldOfVisionParameters.PathFindType.SmoothPath)
            {
                logicData.DirectionEvalList.Clear();
                logicData.DirectionEvalList.Add(new DirectionEval(directionToGo, 0));
            }

            return UpdateMovementToDirection(logicData, directionToGo);
        }

        /// <summary>
        /// Unlike the other helpers it sends the move before checking distance, so it keeps pushing
        /// toward the target even when close; it returns false once within the default check
        /// distance.
        /// </summary>
        public bool UpdateMovementToBlockTarget(PlayerLogicFSMData logicData)
        {
            logicData.FovParameters.SetToDefault();

            Vector3D directionToGo = GetInterceptionPosition(logicData, logicData.BlockTarget, Parameter_Pursuit.Undefined);
            directionToGo.Normalize();
            Point3D newTarget = logicData.Player.BodyData.Position + directionToGo;

            logicData.Player.BodyData.Send(Player.EventID.MoveTo, new EvArgPlayerMoveTo(logicData.BlockTarget.BodyData.Position, newTarget, logicData.MoveType));
            logicData.RequestFieldOfVision.NewRequest(directionToGo);

            if (CheckPoint(logicData.Player.BodyData.Position, logicData.BlockTarget.BodyData.Position))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Keeps the player's X and Z and sets Y past the end line the team runs toward, at
        /// ±(FieldLength/2 + FieldSecurityDistanceToBorder), using the sign of the team direction's
        /// Y.
        /// </summary>
        public Point3D GetNearestOponentEndZonePoint(PlayerLogicFSMData logicData)
        {
            Point3D position = logicData.Player.BodyData.Position;

            if (_match.Teams[logicData.Player.TeamIndex].Direction.Y < 0)
            {
                position.Y = -(Field.FieldLength / 2 + Field.FieldSecurityDistanceToBorder);
            }
            else
            {
                position.Y = Field.FieldLength / 2 + Field.FieldSecurityDistanceToBorder;
            }

            return position;
        }

        /// <summary>
        /// Current body speed, unchanged.
        /// </summary>
        public float EvalSpeed(PlayerLogicFSMData logicData)
        {
            return logicData.Player.BodyData.Speed;
        }

        public bool CheckPoint(Point3D position, Point3D checkPoint)
        {
            return CheckPoint(position, checkPoint, Constant.DefaultCheckDistance);
        }

        /// <summary>
        /// True when the two points are within distance, as measured by Tools.DistanceIsLowerThan.
        /// </summary>
        public bool CheckPoint(Point3D position, Point3D checkPoint, float distance)
        {
            return Tools.DistanceIsLowerThan(position, checkPoint, distance);
        }

        /// <summary>
        /// Has no body; calls to it change nothing.
        /// </summary>
        public void ClearMovementParameters(PlayerLogicFSMData logicData)
        {
            // nothing
        }

        #endregion Movements

        #region Simple getters

        /// <summary>
        /// Copies the three coordinates into a vector.
        /// </summary>
        private Vector3D Point3DToVector3D(Point3D point)
        {
            return new Vector3D(point.X, point.Y, point.Z);
        }

        /// <summary>
        /// Returns a direction to run, not a point. A target that is slow (under 0.5) or chased
        /// aggressively, or one inside the front corridor, is run at directly. Otherwise the player
        /// leads the target along its path. Past the early returns, the target's speed is at least
        /// 0.5, so the time division below is safe.
        /// </summary>
        public Vector3D GetInterceptionPosition(PlayerLogicFSMData logicData, Player target, Parameter_Pursuit pursuitType)
        {
            Vector3D targetDirection = target.BodyData.Direction;
            Point3D targetPosition = target.BodyData.Position;

            // stop and straight up are in the same case here
            if (target.BodyData.Speed < 0.5f || pursuitType == Parameter_Pursuit.Aggressive)
            {
                return targetPosition - logicData.Player.BodyData.Position;
            }

            // the target in the front
            if (GeometryTool.IsInFrontCorridor(targetPosition, targetDirection, Constant.WidthPursuitCorridor, logicData.Player.BodyData.Position))
            {
                return targetPosition - logicData.Player.BodyData.Position;
            }

            // get the point when segment are close

            Point3D point = GeometryTool.GetEqualIntersect(logicData.Player.BodyData.Position, targetDirection, targetPosition);

            // the target direction does not intersect with the player orientation
            Vector3D direction2 = point - targetPosition;
            // If the meeting point is behind the target or on it, leading is pointless; the result
            // blends 6 parts target heading with 4 parts toward-target. For heading (1,0,0) and
            // toward-target (0,1,0) that gives (6,4,0), normalized to about (0.83,0.55,0).
            if ((direction2.X * targetDirection.X < 0) || (direction2.Y * targetDirection.Y < 0) || (point == targetPosition))
            {
                Vector3D direction = (targetPosition - logicData.Player.BodyData.Position);
                direction.Normalize();
                Vector3D direction4 = ((targetDirection * 6.0f) + (direction * 4.0f));
                direction4.Normalize();

                return direction4;
            }

            // Time is how long the target needs to reach the meeting point; the speed gap over
            // that time is the extra distance to lead by, never negative.
            Vector3D vectorOppToTarget = targetPosition - point;
            Vector3D vectorOppToPlayer = logicData.Player.BodyData.Position - point;

            double angle = Vector3D.AngleBetween(vectorOppToTarget, vectorOppToPlayer);

            double v = 0.0;
            double diffSpeed = (target.BodyData.Speed - logicData.Player.BodyData.Speed);

            // time to run thanks to player speed - player speed "the player need to applied the same speed"
            double time = (vectorOppToTarget.Length / target.BodyData.Speed);
            v = Math.Max(time * diffSpeed, 0.0);

            double dPlayerFalseTargetPos = GeometryTool.GetSegmentLength(targetPosition, point);
            // Example: the target is 4 m from the point at speed 8, so time is 0.5 s. A player at
            // speed 6 loses 2 m/s, so v is 1 and the aim is 5 m ahead of the target along its
            // path, plus DistancePursuitConservative when conservative.
            double distance = Math.Max(dPlayerFalseTargetPos + v, 0.0);

            if (pursuitType == Parameter_Pursuit.Conservative)
            {
                distance += Constant.DistancePursuitConservative;
            }

            Point3D reference = GeometryTool.GetDestinationPoint(targetPosition, point - targetPosition, distance);
            Vector3D outputDirection = reference - logicData.Player.BodyData.Position;

            double angleRef = Vector3D.AngleBetween(logicData.Player.BodyData.Direction, outputDirection);

            Vector3D returnVector = outputDirection;
            // Small heading errors (over 1° and under 25°) are not corrected directly; the player
            // keeps its heading or turns 1° either way, to avoid steering jitter.
            if (logicData.Player.BodyData.Speed > 0 && angleRef > 1 && angleRef < 25)
            {
                returnVector = logicData.Player.BodyData.Direction;

                Vector3D right = GeometryTool.RotateVector(logicData.Player.BodyData.Direction, 1, true);
                Vector3D left = GeometryTool.RotateVector(logicData.Player.BodyData.Direction, -1, true);

                double currentDistToPosition = double.MaxValue;

                // A 1° turn is used only if its ray crosses the target's path ahead of the target;
                // among qualifying turns, the one crossing nearer the lead point wins, and the
                // heading is kept if neither qualifies.
                Point3D? inter1 = GeometryTool.GetVectorIntersect(targetPosition, targetDirection, logicData.Player.BodyData.Position, right);
                if (inter1.HasValue)
                {
                    Vector3D tmp1 = inter1.Value - targetPosition;
                    if (tmp1.X * targetDirection.X > 0 && tmp1.Y * targetDirection.Y > 0)
                    {
                        Vector3D dest = inter1.Value - reference;

                        currentDistToPosition = dest.Length;
                        Point3D temp = inter1.Value;
                        returnVector = right;
                    }
                }

                Point3D? inter2 = GeometryTool.GetVectorIntersect(targetPosition, targetDirection, logicData.Player.BodyData.Position, left);
                if (inter2.HasValue)
                {
                    Vector3D tmp2 = inter2.Value - targetPosition;
                    if (tmp2.X * targetDirection.X > 0 && tmp2.Y * targetDirection.Y > 0)
                    {
                        double gap = (inter2.Value - reference).Length;

                        // When the right turn did not qualify, currentDistToPosition is still
                        // double.MaxValue, so a qualifying left turn always wins.
                        if (gap < currentDistToPosition)
                        {
                            Point3D temp = inter2.Value;
                            returnVector = left;
                        }
                    }
                }
            }

            return returnVector;
        }

        /// <summary>
        /// Clamps X and Y into the half-width and half-length bounds and sets Z to 0.
        /// </summary>
        private Point3D GetPointInsideField(Point3D pointRaw)
        {
            Point3D point = new Point3D(pointRaw.X, pointRaw.Y, 0);
            point.X = Math.Min(point.X, Constant.FieldWidthHalf);
            point.X = Math.Max(point.X, -Constant.FieldWidthHalf);
            point.Y = Math.Min(point.Y, Constant.FieldLengthHalf);
            point.Y = Math.Max(point.Y, -Constant.FieldLengthHalf);

            return point;
        }

        #endregion Simple getters

        /// <summary>
        /// Uses the first direction list entry unless it differs from the current heading by more
        /// than angleLimit degrees. In that case the entries within angleAcceptable of the heading
        /// are sorted and the first is taken. Example: heading north, a candidate 120° off, limits
        /// 100 and 15 means only entries within 15° of north count; if none, the candidate is used
        /// anyway. The result is normalized.
        /// </summary>
        public Vector3D GetDirectionWithMinimumOscillation(Vector3D direction, PlayerLogicFSMData logicData, double angleLimit, double angleAcceptable)
        {
            if (logicData.DirectionEvalList.Count == 0)
            {
                throw new InvalidOperationException("logicData.DirectionEvalList is empty, please call logicData.RequestFieldOfVision.NewRequest in the EnterState() method.");
            }

            DirectionEval candidate = logicData.DirectionEvalList.First();
            List<DirectionEval> acceptables = new List<DirectionEval>();

            if (Math.Abs(Vector3D.AngleBetween(direction, candidate.direction)) > angleLimit)
            {
                foreach (DirectionEval eval in logicData.DirectionEvalList)
                {
                    if (Math.Abs(Vector3D.AngleBetween(direction, eval.direction)) < angleAcceptable)
                    {
                        acceptables.Add(eval);
                    }
                }
            }

            acceptables.Sort();
            {
                Vector3D dir;
                if (acceptables.Count > 0)
                {
                    dir = acceptables.First().direction;
                }
                else
                {
                    dir = candidate.direction;
                }

                dir.Normalize();
                return dir;
            }
        }

        #endregion Utils

        #region mirrorTarget

        /// <summary>
        /// Mirrors a target across GamePosition.Y. It returns true only while player and target are
        /// on opposite sides (product of Y offsets negative); on the same side or exactly on the
        /// line it does nothing and returns false.
        /// </summary>
        protected bool ExecuteMirror(PlayerLogicFSMData logicData)
        {
            Point3D mirrorPosition = logicData.MirrorTarget.BodyData.Position;

            if ((mirrorPosition.Y - _match.GamePosition.Y) * (logicData.Player.BodyData.Position.Y - _match.GamePosition.Y) < 0)
            {
                if (logicData.MirrorTarget.BodyData.CurrentStateID == (int)PlayerBodyFSM.StateID.MoveTo)
                {
                    // While the target is cutting, the delay is reset to the cover-cut time on
                    // every tick, so the countdown only progresses after the cut ends.
                    if (logicData.MirrorTarget.LogicData.InCut)
                    {
                        logicData.TimeReactivity = _match.Formula.GetCoverCutTimeValue(logicData.Player).Value;
                    }

                    if (logicData.TimeReactivity > 0f)
                    {
                        logicData.TimeReactivity -= _match.GameTime.LogicGameStepInSecond;
                    }
                    else
                    {
                        // The target's heading with Y flipped: it runs toward the line, the
                        // mirrored player runs toward it too.
                        Vector3D direction = logicData.MirrorTarget.BodyData.Direction;
                        direction.Y *= -1;

                        Point3D posMirroredPlayer = logicData.MirrorTarget.BodyData.Position;
                        // When the lateral gap exceeds FactorMirror times the Y gap, the X
                        // component is pointed toward the target. Example: target heading
                        // (0.6,0.8), X gap 5, Y gap 2 and FactorMirror 1 give 5 > 2, so X becomes
                        // +0.6 toward the target and the direction is (0.6,-0.8).
                        if (Math.Abs(posMirroredPlayer.X - logicData.Player.BodyData.Position.X) > Math.Abs((logicData.MirrorTarget.BodyData.Position.Y - logicData.Player.BodyData.Position.Y)) * Constant.FactorMirror)
                        {
                            Vector3D DistToPlayer = (logicData.MirrorTarget.BodyData.Position - logicData.Player.BodyData.Position);
                            direction.X = Math.Abs(direction.X) * DistToPlayer.X / (Math.Abs(DistToPlayer.X));
                        }
                        UpdateMovementToDirection(logicData, direction);
                    }
                }
                else
                {
                    logicData.Player.BodyData.Send(Player.EventID.Stop);
                }

                // Reaching here means the mirror handled this tick, whether it moved, waited or
                // stopped.
                return true;
            }

            return false;
        }

        #endregion mirrorTarget
    }
}
