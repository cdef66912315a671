using System;
using Sanford.StateMachineToolkit;

namespace SimulationServer.Simulation
{
	/// <summary>
	/// Base for player state machines: by default every Visit throws, and subclasses override the
	/// ones they accept. Adds transition helpers keyed by Player.EventID.
	/// </summary>
	public abstract class AbstractPlayerFSM : PassiveStateMachine, IVisitor
	{
		#region IVisitor

		public virtual void Visit(Team team)
		{
			throw new Exception(this + "Cannot visit Team");
		}

		public virtual void Visit(BallData data)
		{
			throw new Exception(this + "Cannot visit BallData");
		}

		public virtual void Visit(PlayerBodyFSMData data)
		{
			throw new Exception(this + "Cannot visit Player BodyData");
		}

		public virtual void Visit(PlayerLogicFSMData data)
		{
			throw new Exception(this + "Cannot visit Player LogicData");
		}
		#endregion IVisitor

		
		#region Factorized defines transition
		
		/// <summary>
		/// Hides the base int overload so event ids are passed as Player.EventID.
		/// </summary>
		protected Transition DefineTransition(Player.EventID eventID, State origin, State destination, ActionHandler action = null)
		{
			return base.DefineTransition((int)eventID, origin, destination, action);
		}
		
		/// <summary>
		/// Factorized defines transition
		/// </summary>
		/// <param name="eventID">EventID</param>
		/// <param name="action">Callback when transition occures (can be null)</param>
		/// <param name="destination">The destination state, of the transition</param>
		/// <param name="origineStates">Set of origine states the transition starts from</param>
		protected void DefineTransitions(Player.EventID eventID, ActionHandler action, State destination, params State[] origineStates)
		{
			foreach(var origineState in origineStates)
			{
				// Each origin gets its own transition. A null action stays null so no handler is
				// wrapped around it.
				base.DefineTransition((int)eventID, origineState, destination, (action != null) ? new ActionHandler(action) : null);
			}
		}
		
		/// <summary>
		/// Factorized defines internal transition
		/// </summary>
		/// <param name="eventID">EventID</param>
		/// <param name="action">Callback when transition occures (can be null)</param>
		/// <param name="states">Set of states the transition is defined on</param>
		protected void DefineInternalTransitions(Player.EventID eventID, ActionHandler action, params State[] states)
		{
			// calling DefineTransitions while using null as destination as an internal transition destination
			DefineTransitions(eventID, action, null, states);
		}
		
		/// <summary>
		/// Factorized defines internal transition
		/// </summary>
		/// <param name="eventID">EventID</param>
		/// <param name="action">Callback when transition occures (can be null)</param>
		/// <param name="origin">The state this transition is defined on</param>
		protected Transition DefineInternalTransition(Player.EventID eventID, State origin, ActionHandler action)
		{
			// A null destination makes this an internal transition on origin.
			return DefineTransition(eventID, origin, null, action);
		}
		#endregion Factorized defines transition
	}
	
		
}
