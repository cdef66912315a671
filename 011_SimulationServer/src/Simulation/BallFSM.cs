/*
 * Drives the football as a passive state machine whose data is a BallData. Visit runs the events
 * sent so far, then the current state's update handler. Events such as Pass, Kick, Punt or Fumble
 * take the ball from Carried to Moving and reset its flight origin (PInit, VInit, Time,
 * Deflections). Moving then evaluates the trajectory each step and sends Stop or Bounce itself.
 * Bouncing damps the flight and returns to Moving, and Received, PickUp or Intercepted bring the
 * ball back to Carried with a player. Transition actions also open and close replay log entries,
 * choosing them through OriginEvent.
 */
using System;
using Sanford.StateMachineToolkit;
using SimulationServer.Simulation.Events;
using SimulationServer.Simulation.Formula;
using SimulationServer.Simulation;
using SimulationServer.FootUSDebug;
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation{
    public class BallFSM : PassiveStateMachine, IVisitor
    {
        /// <summary>
        /// Pass, Pitch, HandOff, Fumble, Kick, Punt, FieldGoal, Intercepted and Placement are also
        /// stored in BallData.OriginEvent, so later actions can tell how the current flight or
        /// possession began.
        /// </summary>
        public enum EventID { Placement, Snap, Pass, Pitch, HandOff, Carried, Bounce, Fumble,  Move, ReceivedKick, ReceivedPunt, ReceivedPass, ReceivedSnap, Received, Deflected,
            PickUp, Pushed, Stop, Kick, FieldGoal, Punt, Intercepted, QBRun }
        /// <summary>
        /// These ids are cast to int for State; the constructor builds states for Snap, Moving,
        /// Bouncing, Carried and OnFloor.
        /// </summary>
        public enum StateID { Snap, Moving, Bouncing, Carried, OnFloor, HandOff }

        private State _onFloor, _moving, _bouncing, _carried, _snap;


        /// <summary>
        /// Supplies the step length in seconds, the flag passed to every DebugLog call and the
        /// replay logger.
        /// </summary>
        private Match _match;        

        public BallFSM(Match match)
        {
            _match = match;
            // Carried gets only enter and exit handlers and no update handler, so a held ball does
            // no per-step work; the other four states each get an enter and an update handler.
            _carried = new State((int)StateID.Carried, EnterCarried, ExitCarried, null);
            _snap = new State((int)StateID.Snap, EnterSnap, null, UpdateSnap);
            _moving = new State((int)StateID.Moving, EnterMove, null, UpdateMove);
            _bouncing = new State((int)StateID.Bouncing, EnterBounce, null, UpdateBounce);
            _onFloor = new State((int)StateID.OnFloor, EnterOnFloor, null, UpdateOnFloor);

            // A null destination makes the transition internal: the action runs but the state
            // stays Carried, so Placement only moves a held ball.
            DefineTransition(EventID.Placement, _carried, null, OnPlacement);

            DefineTransition(EventID.Snap, _carried, _snap, OnSnap);

            DefineTransition(EventID.Pass, _carried, _moving, OnPass);

            DefineTransition(EventID.Pitch, _carried, _moving, OnPitch);

            DefineTransition(EventID.HandOff, _carried, _moving, OnHandOff);

            DefineTransition(EventID.Fumble, _carried, _moving, OnFumble);

            // A snapped ball stays in the Snap state until the receiver's ReceivedSnap or a Fumble
            // ends it.
            DefineTransition(EventID.ReceivedSnap, _snap, _carried, OnReceived);

            DefineTransition(EventID.Fumble, _snap, _moving, OnFumble);

            DefineTransition(EventID.Stop, _moving, _onFloor, null);

            DefineTransition(EventID.Bounce, _moving, _bouncing, OnBounce);

            // The four reception events all share OnReceived; the replay entries it writes depend
            // on OriginEvent, not on which of them fired.
            DefineTransition(EventID.Received, _moving, _carried, OnReceived);

            DefineTransition(EventID.ReceivedPass, _moving, _carried, OnReceived);

            DefineTransition(EventID.ReceivedKick, _moving, _carried, OnReceived);

            DefineTransition(EventID.ReceivedPunt, _moving, _carried, OnReceived);

            DefineTransition(EventID.Intercepted, _moving, _carried, OnIntercepted);

            DefineTransition(EventID.PickUp, _moving, _carried, OnPickUp);

            DefineTransition(EventID.PickUp, _bouncing, _carried, OnPickUp);

            // Fumble while Moving is internal: OnFumble restarts the flight from the current
            // position, and EnterMove does not run again.
            DefineTransition(EventID.Fumble, _moving, null, OnFumble);

            DefineTransition(EventID.Stop, _bouncing, _onFloor, null);

            DefineTransition(EventID.Move, _bouncing, _moving, null);

            DefineTransition(EventID.PickUp, _onFloor, _carried, OnPickUp);

            DefineTransition(EventID.Pushed, _onFloor, _moving, OnPushed);

            DefineTransition(EventID.Pushed, _moving, _moving, OnPushed);

            // Internal as well: a deflection bends the current flight without restarting it.
            DefineTransition(EventID.Deflected, _moving, null, OnDeflected);

            DefineTransition(EventID.Pushed, _bouncing, _moving, OnPushed);

            DefineTransition(EventID.Punt, _carried, _moving, OnPunt);

            DefineTransition(EventID.Kick, _carried, _moving, OnKick);

            DefineTransition(EventID.FieldGoal, _carried, _moving, OnFieldGoal);

            // Internal: the ball stays Carried and only the rush start is logged.
            DefineTransition(EventID.QBRun, _carried, null, OnCarrierRun);

        }

        /// <summary>
        /// Makes Carried the initial state of the given data.
        /// </summary>
        public void InitData(BallData bodyData)
        {
            bodyData.Initialize(_carried, bodyData);
        }

        /// <summary>
        /// Events sent with Send since the last step are handled by Execute before base.Update runs
        /// the current state's update. A Stop or Bounce sent inside UpdateMove therefore takes
        /// effect at the start of the next Visit.
        /// </summary>
        public void Visit(BallData data)
        {
            Execute(data);            
            base.Update(data);
        }

        /// <summary>
        /// This machine only drives BallData; the other visitor overloads throw.
        /// </summary>
        public void Visit(Team team)
        {
            throw new Exception(this + "Cannot visit team");
        }

        public void Visit(PlayerBodyFSMData data) { throw new Exception(this + "Cannot visit Player BodyData"); }
        public void Visit(PlayerLogicFSMData data) { throw new Exception(this + "Cannot visit Player LogicData"); }

        /// <summary>
        /// Converts EventID to int so callers use the enum while the base works with ints.
        /// </summary>
        protected Transition DefineTransition(EventID eventID, State origin, State destination, ActionHandler action)
        {
            return base.DefineTransition((int)eventID, origin, destination, action);
        }

        #region Actions
        /// <summary>
        /// The object[] overloads match the ActionHandler signature. Each casts args[0] to the
        /// argument type the sender must pass with that event, so a wrong type throws
        /// InvalidCastException.
        /// </summary>
        private void OnPlacement(object [] args, StateMachineData data)
        {
            OnPlacement((EvArgBallPlacement)(args[0]), (BallData)data);            
        }

        private void OnSnap(object [] args, StateMachineData data)
        {            
            OnSnap((EvArgBallMove)(args[0]), (BallData)data);            
        }

        private void OnPass(object[] args, StateMachineData data)
        {
            OnPass((EvArgBallMove)(args[0]), (BallData)data);       
        }

        private void OnPitch(object[] args, StateMachineData data)
        {
            OnPitch((EvArgBallMove)(args[0]), (BallData)data);
        }

        private void OnHandOff(object[] args, StateMachineData data)
        {
            OnHandOff((EvArgBallMove)(args[0]), (BallData)data);
        }


        private void OnCarrierRun(object[] args, StateMachineData data)
        {
            OnCarrierRun((BallData)data);
        }

            


        private void OnCarried(object[] args, StateMachineData data)
        {
            OnCarried((EvArgBallMove)(args[0]), (BallData)data);
        }

        private void OnBounce(object[] args, StateMachineData data)
        {
            OnBounce((EvArgBallMove)(args[0]), (BallData)data);
        }

        private void OnFumble(object[] args, StateMachineData data)
        {
            OnFumble((EvArgBallReceived)(args[0]), (BallData)data);
        }

        private void OnReceived(object[] args, StateMachineData data)
        {
            OnReceived((EvArgBallReceived)(args[0]), (BallData)data);
        }

        private void OnIntercepted(object[] args, StateMachineData data)
        {
            OnIntercepted((EvArgBallReceived)(args[0]), (BallData)data);
        }

        private void OnPickUp(object[] args, StateMachineData data)
        {
            OnPickUp((EvArgBallReceived)(args[0]), (BallData)data);
        }

        private void OnPushed(object[] args, StateMachineData data)
        {
            OnPushed((EvArgBallMove)(args[0]), (BallData)data);
        }

        private void OnDeflected(object[] args, StateMachineData data)
        {
            OnDeflected((EvArgBallDeflected)(args[0]), (BallData)data);
        }

        private void OnMove(object[] args, StateMachineData data)
        {
            OnMove((EvArgBallMove)(args[0]), (BallData)data);
        }

        private void OnKick(object[] args, StateMachineData data)
        {
            OnKick((EvArgBallKicked)(args[0]), (BallData)data);
        }

        private void OnPunt(object[] args, StateMachineData data)
        {
            OnPunt((EvArgBallKicked)(args[0]), (BallData)data);
        }

        private void OnFieldGoal(object[] args, StateMachineData data)
        {
            OnFieldGoal((EvArgBallKicked)(args[0]), (BallData)data);
        }

        /// <summary>
        /// Only the position changes; speed, direction and flight data keep their values.
        /// </summary>
        private void OnPlacement(EvArgBallPlacement arg, BallData data)
        {
            data.Position = arg.position;            
            data.OriginEvent = EventID.Placement;
         }

        /// <summary>
        /// UpdateSnap moves the ball along Direction at Speed, not along the trajectory, so only
        /// those two fields are set here.
        /// </summary>
        private void OnSnap(EvArgBallMove arg, BallData data)
        {
            DebugLog.Text("Ball is snapped", _match.IsFuturSimulationRunning);
            data.Direction = arg.direction;
            data.Speed = arg.speed;
            data.OriginEvent = EventID.Snap;            
        }

        /// <summary>
        /// Resetting Time, PInit and VInit and clearing Deflections gives
        /// Physic.GetPassBallPosition a fresh origin. The direction is used as the velocity as
        /// given, while HandOff scales it by speed.
        /// </summary>
        private void OnPass(EvArgBallMove arg, BallData data)
        {
            DebugLog.Text("Ball is passed ", _match.IsFuturSimulationRunning);
            data.Time = 0.0f;
            data.PInit = data.Position;
            data.VInit = arg.direction;
            data.Deflections.Clear();
            data.OriginEvent = EventID.Pass;

            // The action runs before EnterMove clears Player, so data.Player is still the passer
            // here.
            _match.ReplayLogger.BeginPass(data.Player, arg.passForced);
        }

        private void OnCarrierRun(BallData data)
        {
            _match.ReplayLogger.BeginRush(data.Player);
        }

        private void OnPitch(EvArgBallMove arg, BallData data)
        {
            DebugLog.Text("Pitch ", _match.IsFuturSimulationRunning);
            data.Time = 0.0f;
            data.PInit = data.Position;
            data.VInit = arg.direction;
            data.Deflections.Clear();
            data.OriginEvent = EventID.Pitch;
        }

        private void OnHandOff(EvArgBallMove arg, BallData data)
        {
            DebugLog.Text("Hand Off", _match.IsFuturSimulationRunning);
            data.Time = 0.0f;
            data.PInit = data.Position;
            // For example, direction (1,0,0) with speed 5 gives VInit (5,0,0).
            data.VInit = arg.direction * (double)arg.speed;
            data.Deflections.Clear();
            data.OriginEvent = EventID.HandOff;
        }

        private void OnCarried(EvArgBallMove arg, BallData data)
        {
            data.OriginEvent = EventID.Carried;
        }

        private void OnBounce(EvArgBallMove arg, BallData data)
        {
            data.NumberBounce++;
        }

        /// <summary>
        /// Counts the fumble against the holder, if there is one, then launches the ball away from
        /// arg.receiver. VInit is the vector from that player to the ball, so a ball 1 unit ahead
        /// of him starts with that offset as velocity. Player is cleared here because the internal
        /// Fumble from Moving does not re-enter EnterMove.
        /// </summary>
        private void OnFumble(EvArgBallReceived arg, BallData data)
        {
            if(data.Player != null) data.Player.NbFumble++;
            data.Player = null;
            data.Time = 0.0f;
            data.PInit = data.Position;
            data.VInit = data.Position - arg.receiver.BodyData.Position;
            data.Deflections.Clear();
            data.OriginEvent = EventID.Fumble;
        }

        /// <summary>
        /// Hands the ball to the interceptor at his position; the interception is logged with
        /// false, while a deflection logs it with true.
        /// </summary>
        private void OnIntercepted(EvArgBallReceived arg, BallData data)
        {
            DebugLog.Text("Ball is intercepted ", _match.IsFuturSimulationRunning);
            data.Player = arg.receiver;
            data.Position = arg.receiver.BodyData.Position;
            data.OriginEvent = EventID.Intercepted;

            _match.ReplayLogger.BeginInterception(arg.receiver, false);
        }

        /// <summary>
        /// Gives the ball to the receiver, then closes and opens replay entries according to how
        /// the flight began. A snap (OriginEvent Snap) matches no case, so a received snap logs
        /// nothing.
        /// </summary>
        private void OnReceived(EvArgBallReceived arg, BallData data)
        {
            DebugLog.Text("Ball is received ", _match.IsFuturSimulationRunning);
            data.Player = arg.receiver;
            data.Position = arg.receiver.BodyData.Position;
            switch(data.OriginEvent)
            {
                case EventID.Pass:
                    _match.ReplayLogger.EndPassSuccess(data.Player);
                    _match.ReplayLogger.BeginReception(data.Player);
                    data.OriginEvent = EventID.ReceivedPass;
                    break;
                case EventID.Pitch:
                case EventID.HandOff:
                    _match.ReplayLogger.BeginRush(data.Player);
                    data.OriginEvent = EventID.Received;
                    break;
                case EventID.Kick:
                    _match.ReplayLogger.EndKickOff(data);
                    data.OriginEvent = EventID.ReceivedKick;
                    break;
                case EventID.Punt:
                    _match.ReplayLogger.EndPunt(data);
                    data.OriginEvent = EventID.ReceivedPunt;
                    break;
                case EventID.FieldGoal:
                    // probablement impossible
                    break;
            }
            // Whichever branch ran, OriginEvent ends as Received.
            data.OriginEvent = EventID.Received;
        }


        /// <summary>
        /// Closes any open kick-off, fumble and punt replay entries without checking OriginEvent,
        /// and resets the bounce count; OriginEvent is left unchanged.
        /// </summary>
        private void OnPickUp(EvArgBallReceived arg, BallData data)
        {
            data.Player = arg.receiver;
            data.Position = arg.receiver.BodyData.Position;
            _match.ReplayLogger.EndKickOff(data);
            _match.ReplayLogger.EndFumble(data);
            _match.ReplayLogger.EndPunt(data);
            data.NumberBounce = 0; // on remet le nombre de rebond a zéro            
        }

        


        /// <summary>
        /// Restarts the trajectory from the current position with the new velocity; Time restarts
        /// at 0, and earlier Deflections are kept.
        /// </summary>
        private void OnPushed(EvArgBallMove arg, BallData data)
        {
            data.PInit = data.Position;
            data.VInit = arg.direction;
            data.Time = 0.0f;
        }

        /// <summary>
        /// The deflection is stamped with the current flight Time, so GetPassBallPosition can apply
        /// it from that moment on.
        /// </summary>
        private void OnDeflected(EvArgBallDeflected arg, BallData data)
        {
            data.Deflections.Add(new BallData.Deflection(arg.direction, data.Time));
            _match.ReplayLogger.BeginInterception(arg.deflecter, true);
        }

        private void OnMove(EvArgBallMove arg, BallData data)
        {
        }
        private void OnPunt(EvArgBallKicked arg, BallData data)
        {
            DebugLog.Text("Ball is punted", _match.IsFuturSimulationRunning);
            data.Time = 0.0f;
            data.PInit = data.Position;
            data.VInit = arg.direction;
            data.Deflections.Clear();
            data.OriginEvent = EventID.Punt;
            data.PreviousPlayer = arg.kicker;
            _match.ReplayLogger.BeginPunt(data, arg.kicker);
        }

        private void OnKick(EvArgBallKicked arg, BallData data)
        {
            DebugLog.Text("Ball is kicked", _match.IsFuturSimulationRunning);
            data.Time = 0.0f;
            data.PInit = data.Position;
            data.VInit = arg.direction;
            data.Deflections.Clear();
            data.OriginEvent = EventID.Kick;
            data.PreviousPlayer = arg.kicker;
            _match.ReplayLogger.BeginKickOff(data, arg.kicker);
        }

        private void OnFieldGoal(EvArgBallKicked arg, BallData data)
        {
            DebugLog.Text("Ball is field goaled", _match.IsFuturSimulationRunning);
            data.Time = 0.0f;
            data.PInit = data.Position;
            data.VInit = arg.direction;
            data.Deflections.Clear();
            data.OriginEvent = EventID.FieldGoal;
            // The distance is measured along Y to the field end the ball is kicked toward. With
            // positive Y velocity it is FieldLengthHalf minus Y, otherwise FieldLengthHalf plus Y.
            // For example, a kick toward +Y from Y = 20 gives FieldLengthHalf − 20.
            float distance = data.VInit.Y > 0.0F ? (Constant.FieldLengthHalf -(float)data.PInit.Y) : (Constant.FieldLengthHalf + (float)data.PInit.Y);
            _match.ReplayLogger.BeginFieldGoal(arg.kicker, distance);
        }

        #endregion

        #region States

        void EnterSnap(StateMachineData data)
        {
            BallData bData = (BallData)data;

            // A snapped ball has no holder until ReceivedSnap gives it one.
            bData.Player = null;
            
        }

        /// <summary>
        /// d is a copy of Direction, normalised so each step covers Speed × step seconds whatever
        /// Direction's length. For example, speed 10 with a 0.1 s step moves the ball 1 unit per
        /// update.
        /// </summary>
        void UpdateSnap(StateMachineData data)
        {
            BallData bData = (BallData)data;
            double timeStep = _match.GameTime.GameStepInSecond;
            Vector3D d = bData.Direction;
            d.Normalize();
            bData.Position += bData.Speed * d * timeStep;
        }

        void EnterMove(StateMachineData data)
        {
            BallData bData = (BallData)data;
            bData.Player = null;
            // Entry runs after the transition action has set Time to 0, so the first UpdateMove
            // evaluates the trajectory one step into the flight.
            bData.Time = (float)_match.GameTime.GameStepInSecond;
        }

        void UpdateMove(StateMachineData data)
        {
            // Evaluates the trajectory at Time and stores the displacement since the last step as
            // Direction. The checks are skipped at Time 0, where the displacement means nothing.
            // Zero horizontal displacement sends Stop, and a negative height sends Bounce.
            BallData bData = data as BallData;
            Point3D result = Physic.GetPassBallPosition(bData.VInit, bData.PInit, bData.Deflections, bData.Time);
            bData.Direction = result - bData.Position;
            bData.Position = result;

            if (bData.Time > 0)
            {
                if(bData.Direction.X == 0 && bData.Direction.Y == 0)
                {
                    bData.Send(EventID.Stop, null);
                }
                else if(bData.Position.Z < 0)
                {
                    bData.Send(EventID.Bounce, new EvArgBallMove());
                }
            }

            // Time advances after the checks, so the next call evaluates one step later.
            bData.Time += (float)_match.GameTime.GameStepInSecond;
        }

        void EnterBounce(StateMachineData data)
        {
            BallData bData = (BallData)data;
            bData.Player = null;
            // Each entry into Bouncing logs a pass failure by touching the floor.
            _match.ReplayLogger.EndPassFaillure(ReplayLogger.TypePassFaillure.TouchedFloor, 0.0f);
        }

        /// <summary>
        /// Damps the flight to a third: VInit and each deflection direction are divided by 3 and
        /// restarted from the ground point. For example, VInit (0,9,6) becomes (0,3,2). The Move
        /// event then returns the ball to Moving, whose entry sets Time to one step.
        /// </summary>
        void UpdateBounce(StateMachineData data)
        {
            BallData bData = (data as BallData);
            bData.VInit = bData.VInit / 3.0;
            bData.PInit = new Point3D(bData.Position.X, bData.Position.Y, 0);
            bData.Time = 0;
            foreach (BallData.Deflection deflection in bData.Deflections)
            {
                deflection.direction = deflection.direction / 3.0;
                deflection.startTime = 0;
            }
            bData.Send(EventID.Move, null);
        }

        void EnterCarried(StateMachineData data)
        {

        }

        void ExitCarried(StateMachineData data)
        {
            
        }
    

        /// <summary>
        /// A ball on the floor has no holder and stays put, since UpdateOnFloor does nothing, until
        /// PickUp or Pushed.
        /// </summary>
        void EnterOnFloor(StateMachineData data)
        {
            BallData bData = (BallData)data;
            bData.Player = null;
            
        }

        void UpdateOnFloor(StateMachineData data)
        {
            
        }
        #endregion
    }

}
