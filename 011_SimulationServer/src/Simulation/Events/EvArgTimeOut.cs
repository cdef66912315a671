/*
 * Event payload for a time-out, identifying the team by its index.
 */
namespace SimulationServer.Simulation.Events
{
    public struct EvArgTimeOut : IEventArgument
    {
        public int teamIndex;

        public EvArgTimeOut(int teamIndex)
        {
            this.teamIndex = teamIndex;
        }
    }
}
