// Stand-in for an outside library (Sanford.StateMachineToolkit), which NuGet does not serve.
// Written from the simulation's calls alone: states with entry, exit and update handlers,
// transitions with actions (a null destination is an internal transition), and a passive
// machine whose data object holds the current state and a queue of pending events.
using System.Collections.Generic;
using Sanford.Collections.Generic;

namespace Sanford.StateMachineToolkit
{
    public delegate void EntryHandler(StateMachineData data);
    public delegate void ExitHandler(StateMachineData data);
    public delegate void UpdateHandler(StateMachineData data);

    /// <summary>Action of a transition; args are the arguments the event was sent with.</summary>
    public delegate void ActionHandler(object[] args, StateMachineData data);

    public class State
    {
        public readonly int stateID;
        /// <summary>States nested in this one: a transition defined on this state is also taken from them.</summary>
        public readonly SubstateCollection Substates;
        internal State Superstate { get; set; }
        private readonly EntryHandler _entry;
        private readonly ExitHandler _exit;
        private readonly UpdateHandler _update;

        public State(int stateID) : this(stateID, null, null, null)
        {
        }

        public State(int stateID, EntryHandler entry, ExitHandler exit, UpdateHandler update)
        {
            this.stateID = stateID;
            Substates = new SubstateCollection(this);
            _entry = entry;
            _exit = exit;
            _update = update;
        }

        internal void ExecuteEntryHandler(StateMachineData data) { if (_entry != null) _entry(data); }

        internal void ExecuteExitHandler(StateMachineData data) { if (_exit != null) _exit(data); }

        public void ExecuteUpdateHandler(StateMachineData data) { if (_update != null) _update(data); }
    }

    public class SubstateCollection
    {
        private readonly State _owner;

        internal SubstateCollection(State owner) { _owner = owner; }

        public void Add(State substate)
        {
            substate.Superstate = _owner;
        }
    }

    public class Transition
    {
        /// <summary>Null for an internal transition: the action runs and the state stays.</summary>
        internal State Target { get; private set; }
        internal ActionHandler Action { get; private set; }

        internal Transition(State target, ActionHandler action)
        {
            Target = target;
            Action = action;
        }
    }

    /// <summary>An event waiting in a machine data's queue.</summary>
    public class StateMachineEvent
    {
        internal int EventID { get; private set; }
        internal object[] Arguments { get; private set; }

        /// <summary>An event sent with no argument array (Send(id, null)) carries one null argument.</summary>
        internal StateMachineEvent(int eventID, object[] arguments)
        {
            EventID = eventID;
            Arguments = arguments ?? new object[1];
        }
    }

    /// <summary>The per-instance side of a machine: current state and pending events.</summary>
    public class StateMachineData
    {
        public Deque<StateMachineEvent> eventDeque = new Deque<StateMachineEvent>();

        public State CurrentState { get; internal set; }

        public int CurrentStateID { get { return CurrentState.stateID; } }

        /// <summary>
        /// Starts in the initial state, running its entry handler on data. Events already pending
        /// stay queued and are handled by the next Execute; Reset is what drops them.
        /// </summary>
        public void Initialize(State initialState, StateMachineData data)
        {
            CurrentState = initialState;
            initialState.ExecuteEntryHandler(data);
        }

        /// <summary>Drops the pending events; the current state stays until the next Initialize.</summary>
        public virtual void Reset()
        {
            eventDeque.Clear();
        }

        /// <summary>Copies the current state and the pending events into target.</summary>
        public void Clone(StateMachineData target)
        {
            target.CurrentState = CurrentState;
            target.eventDeque.Clear();
            foreach (StateMachineEvent e in eventDeque.Items)
            {
                target.eventDeque.PushBack(e);
            }
        }
    }

    public class PassiveStateMachineData : StateMachineData
    {
        /// <summary>Queues an event behind those already pending.</summary>
        public void Send(int eventID, params object[] args)
        {
            eventDeque.PushBack(new StateMachineEvent(eventID, args));
        }

        /// <summary>Queues an event ahead of those already pending.</summary>
        public void SendPriority(int eventID, params object[] args)
        {
            eventDeque.PushFront(new StateMachineEvent(eventID, args));
        }
    }

    /// <summary>
    /// A machine that acts only when asked: Execute handles one pending event of a data object,
    /// Update runs the update handler of its current state.
    /// </summary>
    public class PassiveStateMachine
    {
        private readonly Dictionary<State, Dictionary<int, Transition>> _transitions = new Dictionary<State, Dictionary<int, Transition>>();

        /// <summary>
        /// Defines the transition taken on eventID from origin. The first definition for an
        /// origin and event is the one taken; later ones for the same pair are ignored.
        /// </summary>
        public Transition DefineTransition(int eventID, State origin, State destination, ActionHandler action)
        {
            Dictionary<int, Transition> byEvent;
            if (!_transitions.TryGetValue(origin, out byEvent))
            {
                byEvent = new Dictionary<int, Transition>();
                _transitions.Add(origin, byEvent);
            }
            Transition transition;
            if (!byEvent.TryGetValue(eventID, out transition))
            {
                transition = new Transition(destination, action);
                byEvent.Add(eventID, transition);
            }
            return transition;
        }

        /// <summary>
        /// Takes the next pending event of data. The transition is looked up on the current state,
        /// then on its superstates. An external one runs exit of the current state, action, then
        /// entry of the destination (a self-transition too); an internal one runs the action only.
        /// An event with no transition is dropped.
        /// </summary>
        public virtual void Execute(StateMachineData data)
        {
            if (data.eventDeque.Count == 0)
            {
                return;
            }
            StateMachineEvent e = data.eventDeque.PopFront();
            Transition transition = null;
            for (State state = data.CurrentState; state != null && transition == null; state = state.Superstate)
            {
                Dictionary<int, Transition> byEvent;
                if (_transitions.TryGetValue(state, out byEvent))
                    byEvent.TryGetValue(e.EventID, out transition);
            }
            if (transition == null)
            {
                return;
            }
            if (transition.Target == null)
            {
                if (transition.Action != null) transition.Action(e.Arguments, data);
                return;
            }
            data.CurrentState.ExecuteExitHandler(data);
            if (transition.Action != null) transition.Action(e.Arguments, data);
            data.CurrentState = transition.Target;
            transition.Target.ExecuteEntryHandler(data);
        }

        /// <summary>Runs the update handler of data's current state.</summary>
        public void Update(StateMachineData data)
        {
            if (data.CurrentState != null)
            {
                data.CurrentState.ExecuteUpdateHandler(data);
            }
        }
    }
}
