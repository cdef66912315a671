/*
 * Drives the physical side of each football player, one PlayerBodyFSMData per player: position,
 * speed, heading, facing, and the moments the ball leaves or reaches the body. One PlayerBodyFSM
 * holds the state graph and serves every player's data. Each Visit first drains that player's
 * queued events through the transitions built in the constructor, then runs the Update handler of
 * the state the player is in. Action handlers copy event payloads into the data, and state
 * handlers move the body by the match step and send events to the ball FSM, the match, the teams
 * and the player's logic FSM. Catch, interception and pick-up outcomes are percentage rolls
 * against values from the match formula.
 */
using System;
using SimulationServer.Enums;
using SimulationServer.FootUSDebug;
using SimulationServer.Simulation.Events;
using SimulationServer.Simulation.Formula;
using SimulationServer.Utils;
using Sanford.StateMachineToolkit;
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation
{
    /// <summary>
    /// Its own fields hold only the match and the state objects; every per-player value lives in
    /// PlayerBodyFSMData, so one instance can step all players of a match.
    /// </summary>
    public class PlayerBodyFSM : AbstractPlayerFSM
    {
        /// <summary>
        /// Each value is cast to int to number the State built for it, so a state's ID always
        /// matches its entry here; Floor is numbered last although its State is built before Punt.
        /// </summary>
        public enum StateID
        {
            Pending = 0,
            Placement = 1,
            MoveTo = 2,
            Stop = 3,
            Pass = 4,
            Pitch = 5,
            HandOff = 6,
            Snap = 7,
            ReceiveBall = 8,
            Block = 9,
            Fall = 10,
            Punt = 11,
            Kick = 12,
            FieldGoal = 13,
            Hold = 14,
            Floor = 15
        }

        /// <summary>
        /// Outcome of an interception roll; Interception returns Intercepted, Deflected or None.
        /// </summary>
        enum BallEffect
        {
            Intercepted,
            Deflected,
            Received,
            None
        }

        /// <summary>
        /// Shared context read and written by the handlers: ball data and its FSM, formula, random
        /// source, game clock, scores, team data and logs.
        /// </summary>
        private Match _match;

        /// <summary>
        /// Pending has no handlers; it is the start state set by InitData and the state that Wait
        /// leads back to.
        /// </summary>
        private State _pending;
        private State _placement;
        private State _moveTo;
        private State _stop;
        private State _snap;
        private State _pass;
        private State _pitch;
        private State _handOff;
        private State _receiveBall;
        private State _block;
        private State _fall;
        private State _punt;
        private State _kick;
        private State _fieldGoal;
        private State _hold;
        private State _floor;

        /// <summary>
        /// Builds the sixteen states with their entry, exit and update handlers, then wires the
        /// events; every State must exist before a transition names it.
        /// </summary>
        public PlayerBodyFSM(Match match)
            : base()
        {
            _match = match;

            _pending = new State((int)StateID.Pending);
            _placement = new State((int)StateID.Placement,
                new EntryHandler(EnterPlacement),
                new ExitHandler(ExitPlacement),
                new UpdateHandler(UpdatePlacement));
            _moveTo = new State((int)StateID.MoveTo,
                new EntryHandler(EnterMoveTo),
                new ExitHandler(ExitMoveTo),
                new UpdateHandler(UpdateMoveTo));
            _stop = new State((int)StateID.Stop,
                new EntryHandler(EnterStop),
                new ExitHandler(ExitStop),
                new UpdateHandler(UpdateStop));
            _snap = new State((int)StateID.Snap,
                new EntryHandler(EnterSnap),
                new ExitHandler(ExitSnap),
                new UpdateHandler(UpdateSnap));
            _pass = new State((int)StateID.Pass,
                new EntryHandler(EnterPass),
                new ExitHandler(ExitPass),
                new UpdateHandler(UpdatePass));
            _pitch = new State((int)StateID.Pitch,
                new EntryHandler(EnterPitch),
                new ExitHandler(ExitPitch),
                new UpdateHandler(UpdatePitch));
            _handOff = new State((int)StateID.HandOff,
                new EntryHandler(EnterHandOff),
                new ExitHandler(ExitHandOff),
                new UpdateHandler(UpdateHandOff));
            _receiveBall = new State((int)StateID.ReceiveBall,
                new EntryHandler(EnterReceiveBall),
                new ExitHandler(ExitReceiveBall),
                new UpdateHandler(UpdateReceiveBall));
            _block = new State((int)StateID.Block,
                new EntryHandler(EnterBlock),
                new ExitHandler(ExitBlock),
                new UpdateHandler(UpdateBlock));
            _fall = new State((int)StateID.Fall,
                new EntryHandler(EnterFall),
                new ExitHandler(ExitFall),
                new UpdateHandler(UpdateFall));
            _floor = new State((int)StateID.Floor,
                new EntryHandler(EnterFloor),
                new ExitHandler(ExitFloor),
                new UpdateHandler(UpdateFloor));
            _punt = new State((int)StateID.Punt,
                new EntryHandler(EnterPunt),
                new ExitHandler(ExitPunt),
                new UpdateHandler(UpdatePunt));
            _kick = new State((int)StateID.Kick,
                new EntryHandler(EnterKick),
                new ExitHandler(ExitKick),
                new UpdateHandler(UpdateKick));
            _fieldGoal = new State((int)StateID.FieldGoal,
                new EntryHandler(EnterFieldGoal),
                new ExitHandler(ExitFieldGoal),
                new UpdateHandler(UpdateFieldGoal));
            _hold = new State((int)StateID.Hold,
                new EntryHandler(EnterHold),
                new ExitHandler(ExitHold),
                new UpdateHandler(UpdateHold));

            // Placement and Snap are accepted only from _pending, so a player must be idle before
            // being placed or snapping.
            DefineTransition(Player.EventID.Placement, _pending, _placement, new ActionHandler(OnPlacement));
            DefineTransition(Player.EventID.Snap, _pending, _snap, new ActionHandler(OnSnap));
            // Catching has no target state here and only updates MoveType through OnCatching.
            DefineTransition(Player.EventID.Catching, _moveTo, null, new ActionHandler(OnCatching));
            DefineTransition(Player.EventID.Stop, _moveTo, _stop);
            DefineTransition(Player.EventID.Block, _moveTo, _block);
            DefineTransition(Player.EventID.BlockEffectFade, _block, _moveTo);
            // In each DefineTransitions call the first state is the one entered and the rest are
            // the states the event is accepted from; holding, kicking and throwing can start only
            // from pending, moving or stopped.
            DefineTransitions(Player.EventID.Hold, new ActionHandler(OnHold), _hold, _pending, _moveTo, _stop);
            DefineTransitions(Player.EventID.Punt, new ActionHandler(OnPunt), _punt, _pending, _moveTo, _stop);
            DefineTransitions(Player.EventID.Kick, new ActionHandler(OnKick), _kick, _pending, _moveTo, _stop);
            DefineTransitions(Player.EventID.FieldGoal, new ActionHandler(OnFieldGoal), _fieldGoal, _pending, _moveTo, _stop);
            DefineTransitions(Player.EventID.Pass, new ActionHandler(OnPass), _pass, _pending, _moveTo, _stop);
            DefineTransitions(Player.EventID.Pitch, new ActionHandler(OnPitch), _pitch, _pending, _moveTo, _stop);
            DefineTransitions(Player.EventID.HandOff, new ActionHandler(OnHandOff), _handOff, _pending, _moveTo, _stop);
            // MoveTo takes Pending, Placement, Punt and Stop into _moveTo; while already moving or
            // receiving it is handled as an internal transition further down, so OnMoveTo runs
            // there without exit and entry handlers.
            DefineTransitions(Player.EventID.MoveTo, new ActionHandler(OnMoveTo), _moveTo, _pending, _placement, _punt, _stop);
            // Fall can interrupt a pass in progress or a reception, not only plain movement; Floor
            // is reached only from Fall or Stop.
            DefineTransitions(Player.EventID.Fall, new ActionHandler(OnFall), _fall, _pending, _moveTo, _pass, _receiveBall, _stop);
            DefineTransitions(Player.EventID.Floor, null, _floor, _fall, _stop);
            // Wait returns nearly every state to _pending; Block, Fall and Floor are not listed,
            // so bodies in those states do not react to Wait.
            DefineTransitions(Player.EventID.Wait, null, _pending, _placement, _snap, _pass, _pitch, _handOff, _moveTo, _stop, _punt, _hold, _kick, _fieldGoal, _receiveBall);
            DefineTransitions(Player.EventID.Block, null, _block, _moveTo, _pending, _stop);
            DefineTransitions(Player.EventID.BlockEffect, new ActionHandler(OnBlockEffect), _block, _moveTo, _pending, _stop);
            // Pitch and hand-off receptions both go through OnReceiveBall into _receiveBall, where
            // UpdateReceiveBall settles the outcome; ReveivingDone then returns the body to
            // _moveTo.
            DefineTransitions(Player.EventID.ReceivePitch, new ActionHandler(OnReceiveBall), _receiveBall, _moveTo, _pending, _stop);
            DefineTransitions(Player.EventID.ReceiveHandOff, new ActionHandler(OnReceiveBall), _receiveBall, _moveTo, _pending, _stop);
            DefineTransitions(Player.EventID.ReveivingDone, null, _moveTo, _receiveBall, _stop);


            // Internal transitions run the action handler without leaving the current state.
            // Listing _block among them lets a new block effect refresh the timer and push while
            // the body is already blocked.
            DefineInternalTransitions(Player.EventID.BlockEffect, new ActionHandler(OnBlockEffect), _moveTo, _pending, _block, _stop);
            DefineInternalTransitions(Player.EventID.BlockEffect, new ActionHandler(OnBlockEffect), _block, _stop);
            DefineInternalTransitions(Player.EventID.LookAt, new ActionHandler(OnLookAt), _moveTo, _pending, _stop);
            DefineInternalTransitions(Player.EventID.MoveTo, new ActionHandler(OnMoveTo), _moveTo, _receiveBall, _stop);
            // SlowDown also applies in _block, scaling the speed that UpdateBlock uses while the
            // body is not blocked.
            DefineInternalTransitions(Player.EventID.SlowDown, new ActionHandler(OnSlowDown), _moveTo, _block, _receiveBall, _stop);
            DefineInternalTransitions(Player.EventID.ResistTackle, new ActionHandler(OnResistTackle), _moveTo, _receiveBall, _stop);
            // Reception, kick-catch, pick-up and interception attempts are resolved in place while
            // the player moves, waits or stops; the pass, kick and interception handlers send Wait
            // themselves once an attempt in reach resolves.
            DefineInternalTransitions(Player.EventID.ReceivePass, new ActionHandler(OnReceivePass), _moveTo, _pending, _stop);
            DefineInternalTransitions(Player.EventID.ReceiveSnap, new ActionHandler(OnReceiveSnap), _moveTo, _pending, _stop);
            DefineInternalTransitions(Player.EventID.ReceivePunt, new ActionHandler(OnReceiveKick), _moveTo, _pending, _stop);
            DefineInternalTransitions(Player.EventID.ReceiveKick, new ActionHandler(OnReceiveKick), _moveTo, _pending, _stop);
            DefineInternalTransitions(Player.EventID.PickUpBall, new ActionHandler(OnPickUpBall), _moveTo, _pending, _stop);
            DefineInternalTransitions(Player.EventID.Intercept, new ActionHandler(OnInterception), _moveTo, _pending, _stop);
            DefineInternalTransitions(Player.EventID.QBRun, new ActionHandler(OnQBRun), _moveTo, _pending, _stop);
        }

        /// <summary>
        /// Puts a player's body data into _pending; needed once per data before its first Visit.
        /// </summary>
        public void InitData(PlayerBodyFSMData bodyData)
        {
            bodyData.Initialize(_pending, bodyData);
        }

        /// <summary>
        /// Hands each body data of the team to its Accept with this FSM as the visitor, in the
        /// order of PlayerBodyDatas.
        /// </summary>
        public override void Visit(Team team)
        {
            foreach (PlayerBodyFSMData data in team.PlayerBodyDatas)
            {
                data.Accept(this);
            }
        }

        /// <summary>
        /// Events first, then the frame update, so Update runs in the state the events led to, with
        /// their payloads already copied into the data.
        /// </summary>
        public override void Visit(PlayerBodyFSMData data)
        {
            this.Execute(data);
            this.Update(data);
        }

        /// <summary>
        /// Rolls a pass against the formula's precision chance, fed with the passer team's score
        /// lead (own score minus opponent's, negative when trailing), the pro flag and the pass
        /// distance in yards. The chance is capped at PassSuccessPercentageClampedValue and a roll
        /// from 0 to 100 succeeds when it does not exceed it: if the cap were 65, a chance of 72
        /// becomes 65, a roll of 64.3 succeeds and 65.2 fails.
        /// </summary>
        private bool PassSuccessed(PlayerBodyFSMData data)
        {
            float chance = _match.Formula.GetPassPrecisionChance(data.Player, _match.Scores[data.Player.TeamIndex] - _match.Scores[data.Player.OpponentIndex], data.Player.IsPro, Tools.MeterToYard(data.PassDistance)).Value;
            chance = Math.Min(chance, Constant.PassSuccessPercentageClampedValue);
            float nb = _match.Rand.RandClamped(0, 100);
            AddEvent(data.Player, "try pass rand :" + nb.ToString("#.00") + " chance " + chance.ToString("#.00"));
            if (nb <= chance)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A catch is possible only while the ball is above the ground (Z &gt; 0); a ball at Z = 0
        /// always counts as a miss and leads to the deflection branch of the callers. Otherwise an
        /// integer roll from 0 to 100 wins when at most the reception chance, so a chance of 62.5
        /// is beaten by rolls up to 62.
        /// </summary>
        private bool Catching(PlayerBodyFSMData data, int nbOpponent)
        {
            if (_match.BallData.Position.Z > 0)
            {
                float chance = _match.BallData.Deflections.Count == 0 ? _match.Formula.GetPassReceptionChance(data.Player, data.Player.IsPro, nbOpponent).Value
                    : _match.Formula.GetPassReceptionChance(data.Player, data.Player.IsPro, nbOpponent).Value;
                int nb = _match.Rand.RandClamped(0, 100);
                AddEvent(data.Player, "try receiving rand :" + nb.ToString("#.00") + " chance " + chance.ToString("#.00"));
                if (nb <= chance)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// One roll decides among three outcomes: rolls up to an eighth of the chance intercept,
        /// higher rolls up to the chance deflect, and the rest do nothing. With chance 40, a roll
        /// of 5 or less intercepts, 6 to 40 deflects, 41 and above gives None.
        /// </summary>
        private BallEffect Interception(PlayerBodyFSMData data)
        {
            float chance = _match.BallData.Deflections.Count == 0 ? _match.Formula.GetPassInterceptionChance(data.Player, data.Player.IsPro).Value
                    : _match.Formula.GetPassInterceptionChance(data.Player, data.Player.IsPro).Value;
            int nb = _match.Rand.RandClamped(0, 100);
            AddEvent(data.Player, ("try to intercept rand :" + nb.ToString("#.00") + " chance " + chance.ToString("#.00")));
            if (nb <= chance)
            {
                if (nb <= chance / 8f)
                {
                    return BallEffect.Intercepted;
                }
                else
                {
                    return BallEffect.Deflected;
                }
            }
            return BallEffect.None;
        }

        /// <summary>
        /// Reach test for catching: the player must be within 1.25 yards of the point below the
        /// ball, and the ball must be no higher than 1.25 times the player's body height plus jump
        /// spring, both derived by Physic from the player's characteristics.
        /// </summary>
        private bool IsInBallReceptionPosition(PlayerBodyFSMData data)
        {
            Point3D ballPosition2D;
            ballPosition2D = new Point3D(_match.BallData.Position.X, _match.BallData.Position.Y, 0);
            // The ball is compared at Z = 0, so its height does not count toward this distance;
            // height is checked separately below.
            if (Tools.DistanceIsGreaterThan(data.Player.BodyData.Position, ballPosition2D, Tools.YardToMeter(1.25f)))
            {
                return false;
            }
            float nbMeter = Physic.GetHeightFromCharac(data.Player.Height) * 1.25f + Physic.GetSpringFromCharac(data.Player.Jumping);
            if (nbMeter < _match.BallData.Position.Z)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same reach test as IsInBallReceptionPosition but with a 2.5-yard radius, so a defender
        /// can try an interception from twice the catch distance.
        /// </summary>
        private bool IsInBallInterceptionPosition(PlayerBodyFSMData data)
        {
            Point3D ballPosition2D;
            ballPosition2D = new Point3D(_match.BallData.Position.X, _match.BallData.Position.Y, 0);
            if (Tools.DistanceIsGreaterThan(data.Player.BodyData.Position, ballPosition2D, Tools.YardToMeter(2.5f)))
            {
                return false;
            }
            float nbMeter = Physic.GetHeightFromCharac(data.Player.Height) * 1.25f + Physic.GetSpringFromCharac(data.Player.Jumping);
            if (nbMeter < _match.BallData.Position.Z)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Calls base.Execute while eventDeque holds anything, so the base call must take at least
        /// one event per pass or this loop never ends.
        /// </summary>
        public override void Execute(StateMachineData data)
        {
            PlayerBodyFSMData dataBody = data as PlayerBodyFSMData;
            while (dataBody.eventDeque.Count > 0)
            {
                base.Execute(data);
            }
        }

        /// <summary>
        /// Writes a line to the match event log, tagged with the player's job.
        /// </summary>
        public void AddEvent(Player player, string text)
        {
            _match.AddEvent(player.Job.ToString(), text);
        }

        #region Action Handler

        /// <summary>
        /// Adapters from the toolkit's ActionHandler signature to typed handlers: each casts data
        /// and args[0] with as, so a payload of another type reaches the typed handler as null.
        /// </summary>
        private void OnPlacement(object[] args, StateMachineData data)
        {
            OnPlacement((data as PlayerBodyFSMData), (args[0] as EvArgPlayerPlacement));
        }
        private void OnMoveTo(object[] args, StateMachineData data)
        {
            OnMoveTo((data as PlayerBodyFSMData), (args[0] as EvArgPlayerMoveTo));
        }
        private void OnCatching(object[] args, StateMachineData data)
        {
            OnCatching((data as PlayerBodyFSMData), (args[0] as EvArgPlayerMoveType));
        }
        private void OnSnap(object[] args, StateMachineData data)
        {
            OnSnap((data as PlayerBodyFSMData), (args[0] as EvArgPlayerPass));
        }
        private void OnPass(object[] args, StateMachineData data)
        {
            OnPass((data as PlayerBodyFSMData), (args[0] as EvArgPlayerPass));
        }
        private void OnPitch(object[] args, StateMachineData data)
        {
            OnPitch((data as PlayerBodyFSMData), (args[0] as EvArgPlayerPass));
        }
        private void OnHandOff(object[] args, StateMachineData data)
        {
            OnHandOff((data as PlayerBodyFSMData), (args[0] as EvArgPlayerPass));
        }
        private void OnHold(object[] args, StateMachineData data)
        {
            OnHold((data as PlayerBodyFSMData), (args[0] as EvArgPlayerHold));
        }
        private void OnPunt(object[] args, StateMachineData data)
        {
            OnPunt((data as PlayerBodyFSMData), (args[0] as EvArgPlayerPass));
        }
        private void OnKick(object[] args, StateMachineData data)
        {
            OnKick((data as PlayerBodyFSMData), (args[0] as EvArgPlayerPass));
        }
        private void OnFieldGoal(object[] args, StateMachineData data)
        {
            OnFieldGoal((data as PlayerBodyFSMData), (args[0] as EvArgPlayerPass));
        }
        private void OnBlockEffect(object[] args, StateMachineData data)
        {
            OnBlockEffect((data as PlayerBodyFSMData), (args[0] as EvArgPlayerBlockEffect));
        }
        private void OnSlowDown(object[] args, StateMachineData data)
        {
            OnSlowDown((data as PlayerBodyFSMData), (args[0] as EvArgPlayerSlowDown));
        }
        private void OnResistTackle(object[] args, StateMachineData data)
        {
            OnResistTackle((data as PlayerBodyFSMData), (args[0] as EvArgPlayerSlowDown));
        }
        private void OnFall(object[] args, StateMachineData data)
        {
            OnFall((data as PlayerBodyFSMData), (args[0] as EvArgPlayerFall));
        }
        private void OnLookAt(object[] args, StateMachineData data)
        {
            OnLookAt((data as PlayerBodyFSMData), (args[0] as EvArgPlayerLookAt));
        }
        private void OnReceiveSnap(object[] args, StateMachineData data)
        {
            OnReceiveSnap((data as PlayerBodyFSMData), (args[0] as EvArgPlayerBallTransmission));
        }
        /// <summary>
        /// ReceivePass, ReceiveKick, PickUpBall, Intercept and QBRun carry nothing the handlers
        /// use, so their args are ignored.
        /// </summary>
        private void OnReceivePass(object[] args, StateMachineData data)
        {
            OnReceivePass((data as PlayerBodyFSMData));
        }
        /// <summary>
        /// Shared by ReceivePitch and ReceiveHandOff.
        /// </summary>
        private void OnReceiveBall(object[] args, StateMachineData data)
        {
            OnReceiveBall((data as PlayerBodyFSMData), (args[0] as EvArgPlayerBallTransmission));
        }
        /// <summary>
        /// Shared by ReceivePunt and ReceiveKick.
        /// </summary>
        private void OnReceiveKick(object[] args, StateMachineData data)
        {
            OnReceiveKick((data as PlayerBodyFSMData));
        }
        private void OnPickUpBall(object[] args, StateMachineData data)
        {
            OnPickUpBall((data as PlayerBodyFSMData));
        }
        private void OnInterception(object[] args, StateMachineData data)
        {
            OnInterception((data as PlayerBodyFSMData));
        }
        private void OnQBRun(object[] args, StateMachineData data)
        {
            OnQBRun((data as PlayerBodyFSMData));
        }
        #endregion

        /// <summary>
        /// Forwards the quarterback run to the ball FSM without changing the body.
        /// </summary>
        private void OnQBRun(PlayerBodyFSMData data)
        {
            _match.BallData.Send(BallFSM.EventID.QBRun, null);
        }

        /// <summary>
        /// Changes only how the player moves; speed, heading and state stay as they are.
        /// </summary>
        private void OnCatching(PlayerBodyFSMData data, EvArgPlayerMoveType arg)
        {
            data.MoveType = arg.moveType;
        }

        /// <summary>
        /// Snap reception needs the player in reach and no player holding the ball; the snap's
        /// failed flag, not a random roll, chooses between possession and a fumble. Unlike the pass
        /// and kick receptions it sends no Wait, so the player's state does not change.
        /// </summary>
        private void OnReceiveSnap(PlayerBodyFSMData data, EvArgPlayerBallTransmission arg)
        {
            if (IsInBallReceptionPosition(data) && _match.BallData.Player == null)
            {
                if (arg.failed == false)
                {
                    data.IsBallCarrier = true;

                    // Ball FSM first, then the player's logic FSM; EvArgBallTransmition gets false
                    // here and in UpdateReceiveBall, true after a rolled catch.
                    _match.BallData.Send(BallFSM.EventID.ReceivedSnap, new EvArgBallReceived(data.Player));
                    data.Player.LogicData.Send(Player.EventID.BallReceived, new EvArgBallTransmition(false));
                    AddEvent(data.Player, " ball transmission successful.");
                }
                else
                {
                    _match.BallData.Send(BallFSM.EventID.Fumble, new EvArgBallReceived(data.Player));
                    AddEvent(data.Player, " ball transmission failed.");
                }
            }
        }

        /// <summary>
        /// Stores the failed flag only; UpdateReceiveBall applies it once the ball comes within
        /// reach.
        /// </summary>
        private void OnReceiveBall(PlayerBodyFSMData data, EvArgPlayerBallTransmission arg)
        {
            data.IsAnHardReceiving = arg.failed;
        }

        /// <summary>
        /// Acts only when the receiver is in reach and the ball is loose; otherwise the event
        /// changes nothing. A successful roll, with no opponents counted, makes the player the
        /// carrier and starts the receiving slow-down timer used by UpdateMoveTo; a miss deflects
        /// the ball.
        /// </summary>
        private void OnReceiveKick(PlayerBodyFSMData data)
        {
            if (IsInBallReceptionPosition(data) && !_match.IsBallCarried())
            {

                if (Catching(data, 0))
                {
                    data.IsBallCarrier = true;
                    data.ReceivingSpeedReductionTime = Constant.BallReceivingSpeedReductionTime;
                    _match.BallData.Send(BallFSM.EventID.Received, new EvArgBallReceived(data.Player));
                    data.Player.LogicData.Send(Player.EventID.BallReceived, new EvArgBallTransmition(true));
                    AddEvent(data.Player, ("Receiving successful."));
                    DebugLog.Text("Receiving successful.\n\n");
                }
                else
                {
                    // The deflection starts from the unit vector pointing from the ball to the
                    // player, then Physic.DeflectVector varies it between its minimum and maximum
                    // force using the match's random source.
                    Vector3D deflectionDirection;
                    deflectionDirection = data.Position - _match.BallData.Position;
                    deflectionDirection.Normalize();
                    deflectionDirection = Physic.DeflectVector(_match.BallData.Position, deflectionDirection, Physic.MinDeflectForce, Physic.MaxDeflectForce, _match.Rand);
                    _match.BallData.Send(BallFSM.EventID.Deflected, new EvArgBallDeflected(data.Player, deflectionDirection));
                    AddEvent(data.Player, ("Reception failed."));
                    DebugLog.Text("Reception failed.\n\n");
                }
                // Sent after either outcome, so the player returns to _pending and needs a new
                // MoveTo to run again.
                data.Send(Player.EventID.Wait);
            }
        }

        /// <summary>
        /// Same flow as OnReceiveKick, but the ball FSM gets ReceivedPass instead of Received on a
        /// catch.
        /// </summary>
        private void OnReceivePass(PlayerBodyFSMData data)
        {
            if (IsInBallReceptionPosition(data) && !_match.IsBallCarried())
            {

                if (Catching(data, 0))
                {
                    data.IsBallCarrier = true;
                    data.ReceivingSpeedReductionTime = Constant.BallReceivingSpeedReductionTime;
                    _match.BallData.Send(BallFSM.EventID.ReceivedPass, new EvArgBallReceived(data.Player));
                    data.Player.LogicData.Send(Player.EventID.BallReceived, new EvArgBallTransmition(true));
                    AddEvent(data.Player, ("Receiving successful."));
                    DebugLog.Text("Receiving successful.\n\n");
                }
                else
                {
                    Vector3D deflectionDirection;
                    deflectionDirection = data.Position - _match.BallData.Position;
                    deflectionDirection.Normalize();
                    // Send the event to the Ball
                    deflectionDirection = Physic.DeflectVector(_match.BallData.Position, deflectionDirection, Physic.MinDeflectForce, Physic.MaxDeflectForce, _match.Rand);
                    _match.BallData.Send(BallFSM.EventID.Deflected, new EvArgBallDeflected(data.Player, deflectionDirection));
                    AddEvent(data.Player, ("Reception failed."));
                    DebugLog.Text("Reception failed.\n\n");
                }
                data.Send(Player.EventID.Wait);
            }
        }

        /// <summary>
        /// Needs the wider interception reach and a loose ball. Intercepted gives possession with
        /// the receiving slow-down; Deflected knocks the ball away with a randomized direction;
        /// None sends nothing to the ball, but Wait still follows any attempt made in reach.
        /// </summary>
        private void OnInterception(PlayerBodyFSMData data)
        {
            if (IsInBallInterceptionPosition(data) && !_match.IsBallCarried())
            {
                switch (this.Interception(data))
                {
                    case BallEffect.Intercepted:
                        EvArgBallReceived arg = new EvArgBallReceived(data.Player);
                        data.IsBallCarrier = true;
                        data.ReceivingSpeedReductionTime = Constant.BallReceivingSpeedReductionTime;
                        AddEvent(data.Player, " Interception  !!!!");
                        DebugLog.Text(" Interception  !!!!\n\n");
                        _match.BallData.Send(BallFSM.EventID.Intercepted, arg);
                        break;
                    case BallEffect.Deflected:
                        Vector3D deflectionDirection;
                        deflectionDirection = data.Position - _match.BallData.Position;
                        deflectionDirection.Normalize();
                        // Send the event to the Ball
                        deflectionDirection = Physic.DeflectVector(_match.BallData.Position, deflectionDirection, Physic.MinDeflectForce, Physic.MaxDeflectForce, _match.Rand);
                        AddEvent(data.Player, ("Ball deflected !!!"));
                        DebugLog.Text(" Ball deflected  !!!!\n");
                        _match.BallData.Send(BallFSM.EventID.Deflected, new EvArgBallDeflected(data.Player, deflectionDirection));
                        break;
                }
                data.Send(Player.EventID.Wait);
            }
        }

        /// <summary>
        /// Loose-ball recovery: a roll from 1 to 100 succeeds when at most the formula's value, so
        /// a value of 55 with a roll of 40 recovers. Recovery makes the player the carrier and
        /// redirects both teams: teammates get BlockEndPlaybook, all opponents get Pursuit, and the
        /// player's logic is sent toward an end zone. A failed roll pushes the ball along the
        /// player's heading.
        /// </summary>
        private void OnPickUpBall(PlayerBodyFSMData data)
        {
            // Computed before the carried check, so the formula is queried even when someone
            // already holds the ball.
            double value = _match.Formula.GetCatchFumbleCharac(data.Player).Value;
            if (!_match.IsBallCarried())
            {
                if (_match.Rand.RandClamped(1, 100) <= value)
                {
                    DebugLog.Text("|------------- " + data.Player.Job + " Fumble pick up successful.",_match.IsFuturSimulationRunning);
                    data.IsBallCarrier = true;
                    EvArgBallReceived arg = new EvArgBallReceived(data.Player);
                    _match.BallData.Send(BallFSM.EventID.PickUp, arg);
                    _match.TeamsData[data.Player.TeamIndex].SendMessageToTeamMates(Player.EventID.BlockEndPlaybook,null ,data.Player);
                    _match.TeamsData[data.Player.OpponentIndex].SendMessageToAll(Player.EventID.Pursuit, null);
                    data.Player.LogicData.Send(Player.EventID.GoToEndZone, new EvArgGoToEndZone(false));
                }
                else
                {
                    DebugLog.Text("|------------- " + data.Player.Job + " Fumble pick up failed.", _match.IsFuturSimulationRunning);
                    Vector3D direction;
                    // Heading times 10 on the ground plane, with a fixed upward component of 0.5,
                    // forms the push vector.
                    direction = data.Direction * 10;
                    direction.Z = 0.5;
                    EvArgBallMove arg = new EvArgBallMove(direction);
                    _match.BallData.Send(BallFSM.EventID.Pushed, arg);
                }
            }
        }

        /// <summary>
        /// Applies a block: a negative newSpeed and a positive pushBackSpeed each add 0.25 to the
        /// push factor, and only a positive push-back marks the body as blocked. With newSpeed -2
        /// and pushBackSpeed 3, the factor is 1.5, speed becomes 0 and the push is 4.5 along the
        /// normalized block direction; pushBackSpeed 0 gives a zero push. BlockTime sets how long
        /// UpdateBlock applies it, and NbBlock counts the effects received.
        /// </summary>
        private void OnBlockEffect(PlayerBodyFSMData data, EvArgPlayerBlockEffect arg)
        {
            float pushFactor = 1;
            Vector3D pushDirection = arg.blockDirection;
            pushDirection.Normalize();
            if (arg.newSpeed < 0)
            {
                pushFactor += 0.25f;
            }
            if (arg.pushBackSpeed > 0)
            {
                pushFactor += 0.25f;
                data.IsBlocked = true;
            }
            // Speed is floored at zero; a negative newSpeed only raises the push factor.
            data.Speed = Math.Max(0f, arg.newSpeed);
            data.TargetDirection = arg.pushBackSpeed == 0 ? new Vector3D() : arg.pushBackSpeed * pushFactor * pushDirection;
            data.BlockTime = arg.time;
            data.NbBlock += 1;
            DebugLog.PrintPlayerSpeedVariation(data,_match.IsFuturSimulationRunning);
        }

        /// <summary>
        /// Lowers the speed by slowDownPercent percent of its current value.
        /// </summary>
        private void OnSlowDown(PlayerBodyFSMData data, EvArgPlayerSlowDown arg)
        {
            data.Speed = data.Speed - data.Speed * (arg.slowDownPercent / 100);
        }

        /// <summary>
        /// Same reduction, plus a timer during which UpdateMoveTo keeps applying
        /// TackleResistSpeedReduction.
        /// </summary>
        private void OnResistTackle(PlayerBodyFSMData data, EvArgPlayerSlowDown arg)
        {
            data.Speed = data.Speed - data.Speed * (arg.slowDownPercent / 100);
            data.TackleResistSpeedReductionTime = Constant.TackleResistSpeedReductionTime;
        }

        /// <summary>
        /// Copies the fall parameters; UpdateFall slides the body FallDistance along Direction at
        /// Speed, then resolves a carried ball using the fumble flag.
        /// </summary>
        private void OnFall(PlayerBodyFSMData data, EvArgPlayerFall arg)
        {
            data.Speed = arg.speed;
            data.Direction = arg.direction;
            data.FallDistance = arg.distance;
            data.FumbleOnFall = arg.fumble;
        }

        /// <summary>
        /// Turns the body toward a point; only LookAt changes, while heading and speed stay.
        /// </summary>
        private void OnLookAt(PlayerBodyFSMData data, EvArgPlayerLookAt arg)
        {
            Vector3D look = arg.targetPosition - data.Position;
            look.Normalize();
            data.LookAt = look;
        }

        /// <summary>
        /// Sets the starting spot, with facing and heading both set to the given direction;
        /// EnterPlacement then sends Wait, so the player goes back to _pending right away.
        /// </summary>
        private void OnPlacement(PlayerBodyFSMData data, EvArgPlayerPlacement arg)
        {
            data.Position = arg.position;
            data.NbPoints = arg.nbPoint;
            data.LookAt = arg.direction;
            data.Direction = arg.direction;
        }

        private void EnterPlacement(StateMachineData data)
        {
            PlayerBodyFSMData dataBody = (data as PlayerBodyFSMData);
            dataBody.Send(Player.EventID.Wait);
        }
        private void ExitPlacement(StateMachineData data)
        {
        }
        private void UpdatePlacement(StateMachineData data)
        {
        }

        /// <summary>
        /// Retargets the movement. The turn angle between the old and new heading, in degrees from
        /// AngleBetween, goes to GetCutValue, and the resulting factor scales the current speed.
        /// The heading is flattened to Z = 0, and the facing follows the move type: backpedalling
        /// faces against the movement, AvoidOpponent keeps the previous facing, and every other
        /// type faces lookAtTarget.
        /// </summary>
        private void OnMoveTo(PlayerBodyFSMData data, EvArgPlayerMoveTo arg)
        {
            // Both direction vectors must be computed before data.Position changes. A destination
            // equal to the current position gives a zero vector, so the current heading or facing is kept.
            Vector3D direction = arg.destination - data.Position;
            Vector3D lookAtTarget = arg.lookAtTarget - data.Position;
            if (direction.LengthSquared == 0) direction = data.Direction;
            if (lookAtTarget.LengthSquared == 0) lookAtTarget = data.LookAt;
            direction.Normalize();
            lookAtTarget.Normalize();
            float witdrawAngle = (float)Vector3D.AngleBetween(data.Direction, direction);
            float speedCut = _match.Formula.GetCutValue(data.Player, witdrawAngle).Value;
            data.Speed = data.Speed * speedCut;
            data.Direction = new Vector3D(direction.X, direction.Y, 0);
            data.MoveType = arg.moveType;
            switch (data.MoveType)
            {
                case Player.MoveType.BackPedal:
                    direction.Negate();
                    data.LookAt = direction;
                    break;
                case Player.MoveType.AvoidOpponent:
                    break;
                default:
                    data.LookAt = lookAtTarget;
                    break;
            }
        }
        private void EnterMoveTo(StateMachineData data)
        {
        }
        private void ExitMoveTo(StateMachineData data)
        {
        }
        /// <summary>
        /// Per-frame motion: the position advances with the previous frame's speed before the speed
        /// is recomputed, and a carried ball is moved onto the body. actionSpeedRate falls as the
        /// facing turns away from the heading: with a 90-degree gap and a reduction value of 40,
        /// rate = 0.5 × 0.6 + 0.4 = 0.7; facing along the heading gives 1 and facing backwards
        /// leaves only the reduction value.
        /// </summary>
        private void UpdateMoveTo(StateMachineData data)
        {
            PlayerBodyFSMData dataBody = data as PlayerBodyFSMData;

            // Compute target action speed
            float diff = _match.GameTime.GameStepInSecond;
            dataBody.Position += dataBody.Speed * dataBody.Direction * diff;
            if (dataBody.IsBallCarrier)
            {
                _match.BallData.Position = dataBody.Position;
            }

            float witdrawValue = (float)Vector3D.AngleBetween(dataBody.LookAt, dataBody.Direction);

            float speedReductionValue = _match.Formula.GetSpeedReductionValue(dataBody.Player).Value / 100;
            float actionSpeedRate = (1 - witdrawValue / 180f) * (1 - speedReductionValue) + speedReductionValue;
            float moveSpeedReducer = 1;
            // A BACK_PEDAL playbook action raises the rate by half, which can take it above 1: 0.7
            // becomes 1.05.
            if(dataBody.Player.LogicData.CurrentAction!=null && dataBody.Player.LogicData.CurrentAction.Action==PlaybookAction.BACK_PEDAL)
            {
                actionSpeedRate *= 1.5f;
            }
            switch (dataBody.MoveType)
            {
                case Player.MoveType.Continue:
                    moveSpeedReducer = Constant.ContinueSpeedReduce;
                    break;
                case Player.MoveType.AvoidOpponent:
                    moveSpeedReducer = Constant.AvoidOpponentSpeedReduce;
                    break;
            }
            // Each active timer removes its constant from the bonus and counts down by one game
            // step; with both active the bonus is 1 minus both reductions. The timers are
            // decremented only here, also reached from UpdateReceiveBall, so they hold their value
            // in other states.
            float bonusSpeed = 1;
            if (dataBody.ReceivingSpeedReductionTime > 0)
            {
                bonusSpeed -= Constant.BallReceivingSpeedReduction;
                dataBody.ReceivingSpeedReductionTime -= _match.GameTime.GameStepInSecond;
            }
            if (dataBody.TackleResistSpeedReductionTime > 0)
            {
                bonusSpeed -= Constant.TackleResistSpeedReduction;
                dataBody.TackleResistSpeedReductionTime -= _match.GameTime.GameStepInSecond;
            }
            // The move-type reducer and the timer bonus multiply. With rate 0.7 the first argument
            // to GetMovementSpeed is 1.3 × t10Yards and the top speed is 0.7 × v40Yards × reducer.
            moveSpeedReducer *= bonusSpeed;
            // Update speed
            dataBody.Speed = Physic.GetMovementSpeed(dataBody.t10Yards + (1 - actionSpeedRate) * dataBody.t10Yards, dataBody.v40Yards * actionSpeedRate * moveSpeedReducer, dataBody.Speed, diff);
        }

        private void EnterStop(StateMachineData data)
        {
        }
        private void ExitStop(StateMachineData data)
        {
        }
        /// <summary>
        /// Stops the body within one update: speed becomes zero and Wait returns it to _pending.
        /// </summary>
        private void UpdateStop(StateMachineData data)
        {
            PlayerBodyFSMData dataBody = data as PlayerBodyFSMData;

            dataBody.Speed = 0;
            // At the end of the frame, if speed is zero, send a wait event to exit from the current state
            if (dataBody.Speed == 0)
            {
                // The heading snaps to the facing, so the next OnMoveTo measures its cut angle
                // from where the player faces.
                if(dataBody.LookAt!=dataBody.Direction)
                {
                    dataBody.Direction = dataBody.LookAt;
                }
                dataBody.Send(Player.EventID.Wait);
            }

        }

        /// <summary>
        /// Stores the throw; UpdatePass releases it on the first update in _pass.
        /// </summary>
        private void OnPass(PlayerBodyFSMData data,EvArgPlayerPass arg)
        {
            data.PassSpeedVector = arg.direction;
            data.PassDistance = arg.distance;
            data.PassForced = arg.passForced;
        }

        private void EnterPass(StateMachineData data)
        {
            DebugLog.EnterState(this, "Pass");

        }
        private void ExitPass(StateMachineData data)
        {
        }
        /// <summary>
        /// Releases the ball from the passer's X and Y at the height derived from the passer's
        /// Height characteristic. The carrier flag is cleared before the ball FSM gets Pass with
        /// the stored vector and forced flag, and Wait ends the state after this single update.
        /// </summary>
        private void UpdatePass(StateMachineData data)
        {
            PlayerBodyFSMData dataBody = data as PlayerBodyFSMData;
            _match.BallData.Position = new Point3D(dataBody.Position.X, dataBody.Position.Y, Physic.GetHeightFromCharac(dataBody.Player.Height));
            dataBody.IsBallCarrier = false;
            _match.BallData.Send(BallFSM.EventID.Pass, new EvArgBallMove(dataBody.PassSpeedVector, dataBody.PassForced));
            dataBody.Send(Player.EventID.Wait);
        }

        /// <summary>
        /// Like OnPass, without the forced flag.
        /// </summary>
        private void OnPitch(PlayerBodyFSMData data,EvArgPlayerPass arg)
        {
            data.PassSpeedVector=arg.direction;
            data.PassDistance = arg.distance;
        }

        private void EnterPitch(StateMachineData data)
        {
            DebugLog.EnterState(this, "Pitch");
        }
        private void ExitPitch(StateMachineData data)
        {
        }
        /// <summary>
        /// Same release as UpdatePass, sent as Pitch and with no forced flag.
        /// </summary>
        private void UpdatePitch(StateMachineData data)
        {
            PlayerBodyFSMData dataBody = data as PlayerBodyFSMData;
            _match.BallData.Position = new Point3D(dataBody.Position.X,dataBody.Position.Y,Physic.GetHeightFromCharac(dataBody.Player.Height));
            dataBody.IsBallCarrier = false;
            _match.BallData.Send(BallFSM.EventID.Pitch, new EvArgBallMove(dataBody.PassSpeedVector));
            dataBody.Send(Player.EventID.Wait);
        }

        /// <summary>
        /// Stores only the target; the ball leaves in ExitHandOff.
        /// </summary>
        private void OnHandOff(PlayerBodyFSMData data,EvArgPlayerPass arg)
        {
            data.TargetPosition= arg.position;
        }

        private void EnterHandOff(StateMachineData data)
        {
            DebugLog.EnterState(this, "Hand Off");
        }
        /// <summary>
        /// The ball leaves when the state is exited, which UpdateHandOff triggers with Wait on the
        /// first update. It starts at half the carrier's height and moves toward TargetPosition,
        /// with 10 passed alongside the vector.
        /// </summary>
        private void ExitHandOff(StateMachineData data)
        {
            PlayerBodyFSMData dataBody = data as PlayerBodyFSMData;
            EvArgBallMove arg = new EvArgBallMove(dataBody.TargetPosition - dataBody.Position,10f);
            dataBody.IsBallCarrier = false;
            _match.BallData.Position = new Point3D(dataBody.Position.X, dataBody.Position.Y, Physic.GetHeightFromCharac(dataBody.Player.Height)/2);
            _match.BallData.Send(BallFSM.EventID.HandOff, arg);
        }
        private void UpdateHandOff(StateMachineData data)
        {
            PlayerBodyFSMData dataBody = data as PlayerBodyFSMData;
            dataBody.Send(Player.EventID.Wait);
        }

        /// <summary>
        /// The snapper counts as carrier from this event until ExitSnap releases the ball.
        /// </summary>
        private void OnSnap(PlayerBodyFSMData data,EvArgPlayerPass arg)
        {
            data.TargetPosition = arg.position;
            data.IsBallCarrier=true;
        }

        private void EnterSnap(StateMachineData data)
        {
            DebugLog.EnterState(this, "Snap");
        }
        /// <summary>
        /// Aims at TargetPosition raised to half the snapper's height and sends the ball with 25
        /// yards, converted to meters, as the second EvArgBallMove value. After the ball, the match
        /// and every player of both teams are told the snap is done; all of this happens only on
        /// leaving the state, after UpdateSnap's Wait.
        /// </summary>
        private void ExitSnap(StateMachineData data)
        {
            PlayerBodyFSMData dataBody = data as PlayerBodyFSMData;
            Point3D target = dataBody.TargetPosition;
            target.Z = Physic.GetHeightFromCharac(dataBody.Player.Height)/2;
            Vector3D direction = target - dataBody.Position;
            direction.Normalize();
            direction *= Tools.YardToMeter(25f);
            EvArgBallMove arg = new EvArgBallMove(target-dataBody.Position,Tools.YardToMeter(25f));
            dataBody.IsBallCarrier = false;
            _match.BallData.Send(BallFSM.EventID.Snap,arg);
            _match.MatchData.Send(Match.EventID.Snap, null);
            _match.TeamsData[0].SendMessageToAll(Player.EventID.SnapDone, null);
            _match.TeamsData[1].SendMessageToAll(Player.EventID.SnapDone, null);
        }
        private void UpdateSnap(StateMachineData data)
        {
            PlayerBodyFSMData dataBody = data as PlayerBodyFSMData;
            dataBody.Send(Player.EventID.Wait);
        }

        private void EnterWait(StateMachineData data)
        {
            DebugLog.EnterState(this, "Wait");
        }
        private void UpdateWait(StateMachineData data)
        {
        }

        private void EnterReceiveBall(StateMachineData data)
        {
        }
        private void ExitReceiveBall(StateMachineData data)
        {
        }
        /// <summary>
        /// Runs each update while waiting for a pitch or hand-off. Once the ball is in reach and
        /// loose, the flag stored by OnReceiveBall chooses possession or a fumble, and
        /// ReveivingDone sends the body back to _moveTo. Movement goes on in every case through
        /// UpdateMoveTo.
        /// </summary>
        private void UpdateReceiveBall(StateMachineData data)
        {
            PlayerBodyFSMData dataBody = data as PlayerBodyFSMData;
            if (IsInBallReceptionPosition(dataBody) && !_match.IsBallCarried())
            {
                if (dataBody.IsAnHardReceiving == false)
                {
                    dataBody.IsBallCarrier = true;

                    _match.BallData.Send(BallFSM.EventID.Received, new EvArgBallReceived(dataBody.Player));
                    dataBody.Player.LogicData.Send(Player.EventID.BallReceived, new EvArgBallTransmition(false));
                    AddEvent(dataBody.Player, " ball transmission successful.");
                }
                else
                {
                    _match.BallData.Send(BallFSM.EventID.Fumble, new EvArgBallReceived(dataBody.Player));
                    AddEvent(dataBody.Player, " ball transmission failed.");
                }
                dataBody.Send(Player.EventID.ReveivingDone);
            }
            UpdateMoveTo(data);
        }

        private void EnterBlock(StateMachineData data)
        {
        }

        /// <summary>
        /// Leaving _block clears the push and the blocked flag, so movement again depends only on
        /// Speed and Direction.
        /// </summary>
        private void ExitBlock(StateMachineData data)
        {
            PlayerBodyFSMData dataBody = data as PlayerBodyFSMData;
            dataBody.TargetDirection = new Vector3D();
            dataBody.IsBlocked = false;
        }

        /// <summary>
        /// A blocked body stops moving on its own and is carried by TargetDirection each step while
        /// BlockTime lasts; an unblocked one keeps its own movement. Once BlockTime is zero or
        /// less, BlockEffectFade returns the body to _moveTo. With BlockTime 0.5 and a 0.1 s step,
        /// the push runs for about five updates before the fade is sent.
        /// </summary>
        private void UpdateBlock(StateMachineData data)
        {
            PlayerBodyFSMData dataBody = data as PlayerBodyFSMData;
            // Compute target action speed
            float diff = _match.GameTime.GameStepInSecond;
            if (dataBody.IsBlocked == false)
            {
                dataBody.Position += dataBody.Speed * dataBody.Direction * diff;
            }

            // Update speed
            if (dataBody.BlockTime > 0)
            {
                if (dataBody.IsBlocked == true)
                {
                    if (dataBody.TargetDirection.LengthSquared != 0)
                    {
                        dataBody.Position += dataBody.TargetDirection * diff;
                    }
                }
                dataBody.BlockTime -= _match.GameTime.GameStepInSecond;
            }
            else
            {
                dataBody.Send(Player.EventID.BlockEffectFade);
            }
        }

        private void EnterBlocked(StateMachineData data)
        {
        }

        private void ExitBlocked(StateMachineData data)
        {
        }

        private void UpdateBlocked(StateMachineData data)
        {
            PlayerBodyFSMData dataBody = data as PlayerBodyFSMData;
            // Compute target action speed
            float diff = _match.GameTime.GameStepInSecond;

            if (dataBody.BlockTime <= 0)
            {
                dataBody.Position += dataBody.Speed * dataBody.Direction * diff;
            }
            // Update speed
            dataBody.BlockTime -= _match.GameTime.GameStepInSecond;
        }

        private void EnterFall(StateMachineData data)
        {
        }

        private void ExitFall(StateMachineData data)
        {
        }

        /// <summary>
        /// Slides the body along its fall until FallDistance is used up, subtracting the distance
        /// covered each step and clamping at zero: a distance of 1.0 at speed 4 with a 0.1 s step
        /// goes 0.6, 0.2, 0. The next update stops the body, settles a carried ball and moves to
        /// _floor.
        /// </summary>
        private void UpdateFall(StateMachineData data)
        {
            PlayerBodyFSMData dataBody = data as PlayerBodyFSMData;
            if (dataBody.FallDistance > 0)
            {
                float diff = _match.GameTime.GameStepInSecond;
                dataBody.Position += dataBody.Speed * dataBody.Direction * diff;
                if (dataBody.IsBallCarrier)
                {
                    _match.BallData.Position = dataBody.Position;
                }
                dataBody.FallDistance = Math.Max(0, dataBody.FallDistance - dataBody.Speed * diff);
                return;
            }
            else
            {
                if (dataBody.Speed > 0)
                {
                    dataBody.Speed = 0;
                }
                if (dataBody.IsBallCarrier)
                {
                    // With FumbleOnFall the ball is released to the ball FSM; otherwise the match
                    // is told the carrier is down. Either way the replay logger records the
                    // tackle.
                    if (dataBody.FumbleOnFall)
                    {
                        dataBody.IsBallCarrier = false;
                        _match.BallData.Send(BallFSM.EventID.Fumble, new EvArgBallReceived(dataBody.Player));
                    }
                    else
                    {
                        _match.MatchData.Send(Match.EventID.BallCarrierFall);
                    }
                    _match.ReplayLogger.EndTackleSucess(dataBody.Player);
                }
                dataBody.Send(Player.EventID.Floor);
            }
        }

        /// <summary>
        /// No transition in the constructor lists _floor as a source, and all three Floor handlers
        /// are empty.
        /// </summary>
        private void EnterFloor(StateMachineData data)
        {

        }

        private void ExitFloor(StateMachineData data)
        {
        }

        private void UpdateFloor(StateMachineData data)
        {
        }

        /// <summary>
        /// Punt, kick and field-goal handlers store the kick vector and distance for their state's
        /// single update.
        /// </summary>
        private void OnPunt(PlayerBodyFSMData data, EvArgPlayerPass arg)
        {
            data.PassSpeedVector = arg.direction;
            data.PassDistance = arg.distance;
        }

        private void EnterPunt(StateMachineData data)
        {
            DebugLog.EnterState(this, "Punt");

        }
        private void ExitPunt(StateMachineData data)
        {
        }
        /// <summary>
        /// Releases the ball on the ground at the kicker's X and Y and hands it to the ball FSM
        /// with the kick vector and the kicker; Wait ends the state after this one update.
        /// </summary>
        private void UpdatePunt(StateMachineData data)
        {
            PlayerBodyFSMData dataBody = data as PlayerBodyFSMData;
            dataBody.IsBallCarrier = false;
            dataBody.Send(Player.EventID.Wait);
            _match.BallData.Position = new Point3D(dataBody.Position.X, dataBody.Position.Y, 0);
            _match.BallData.Send(BallFSM.EventID.Punt, new EvArgBallKicked(dataBody.PassSpeedVector, dataBody.Player));
        }

        private void OnKick(PlayerBodyFSMData data, EvArgPlayerPass arg)
        {
            data.PassSpeedVector = arg.direction;
            data.PassDistance = arg.distance;
        }

        private void EnterKick(StateMachineData data)
        {
            DebugLog.EnterState(this, "Kick");

        }
        private void ExitKick(StateMachineData data)
        {
        }
        /// <summary>
        /// Same release as UpdatePunt, sent as Kick.
        /// </summary>
        private void UpdateKick(StateMachineData data)
        {
            PlayerBodyFSMData dataBody = data as PlayerBodyFSMData;
            dataBody.IsBallCarrier = false;
            dataBody.Send(Player.EventID.Wait);
            _match.BallData.Position = new Point3D(dataBody.Position.X, dataBody.Position.Y, 0);
            _match.BallData.Send(BallFSM.EventID.Kick, new EvArgBallKicked(dataBody.PassSpeedVector, dataBody.Player));
        }

        private void OnFieldGoal(PlayerBodyFSMData data, EvArgPlayerPass arg)
        {
            data.PassSpeedVector = arg.direction;
            data.PassDistance = arg.distance;
        }

        private void EnterFieldGoal(StateMachineData data)
        {
            DebugLog.EnterState(this, "FieldGoal");
        }
        private void ExitFieldGoal(StateMachineData data)
        {
        }
        /// <summary>
        /// Same release as UpdatePunt, sent as FieldGoal.
        /// </summary>
        private void UpdateFieldGoal(StateMachineData data)
        {
            PlayerBodyFSMData dataBody = data as PlayerBodyFSMData;
            dataBody.IsBallCarrier = false;
            dataBody.Send(Player.EventID.Wait);
            _match.BallData.Position = new Point3D(dataBody.Position.X, dataBody.Position.Y, 0);
            _match.BallData.Send(BallFSM.EventID.FieldGoal, new EvArgBallKicked(dataBody.PassSpeedVector, dataBody.Player));
        }

        /// <summary>
        /// TargetPosition is where the holder brings the ball.
        /// </summary>
        private void OnHold(PlayerBodyFSMData data,EvArgPlayerHold arg)
        {
            data.TargetPosition = arg.position;
        }
        private void EnterHold(StateMachineData data)
        {
            DebugLog.EnterState(this, "Hold");
        }
        /// <summary>
        /// Leaving _hold gives up possession.
        /// </summary>
        private void ExitHold(StateMachineData data)
        {
            PlayerBodyFSMData dataBody = data as PlayerBodyFSMData;
            dataBody.IsBallCarrier = false;
        }
        /// <summary>
        /// Moves the ball a fixed 0.1 toward TargetPosition per update, not scaled by the game
        /// step, until it is within 0.1 of it; then Wait ends the hold. A target 0.35 away takes
        /// three moves (0.25, 0.15, 0.05) and Wait on the fourth update.
        /// </summary>
        private void UpdateHold(StateMachineData data)
        {
            PlayerBodyFSMData dataBody = data as PlayerBodyFSMData;
            if (Tools.DistanceIsGreaterThan(_match.BallData.Position, dataBody.TargetPosition, 0.1f))
            {
                Vector3D direction = dataBody.TargetPosition - _match.BallData.Position;
                direction.Normalize();
                _match.BallData.Position = _match.BallData.Position + 0.1 * direction;
            }
            else
            {
                dataBody.Send(Player.EventID.Wait);
            }
        }
    }
}
