/*
 * Lets match code send Match.EventID events, normal or priority, to the passive state machine by
 * casting them to the int IDs the base class takes.
 */
using Sanford.StateMachineToolkit;
using SimulationServer.Simulation.Events;

namespace SimulationServer.Simulation
{
    public class MatchData : PassiveStateMachineData
    {
        public void Send(Match.EventID eventID, IEventArgument args = null)
        {
            Send((int) eventID, args);
        }

        public void SendPriority(Match.EventID eventID, IEventArgument args)
        {
            SendPriority((int)eventID, args);
        }
    }
}
