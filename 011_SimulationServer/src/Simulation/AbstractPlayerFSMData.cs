/*
 * Wraps the toolkit's integer-based Send and SendPriority so callers pass a Player.EventID; each
 * overload casts the enum to int, and the argument-less Send passes null.
 */
using Sanford.StateMachineToolkit;
using SimulationServer.Simulation.Events;

namespace SimulationServer.Simulation
{
	public abstract class AbstractPlayerFSMData : PassiveStateMachineData
	{
		public void Send(Player.EventID eventID)
		{
            base.Send((int)eventID, null);
        }

		public void Send(Player.EventID eventID, IEventArgument args)
		{
            base.Send((int)eventID, args);
        }

		public void SendPriority(Player.EventID eventID, IEventArgument args)
		{
            base.SendPriority((int)eventID, args);
        }
	}
}
