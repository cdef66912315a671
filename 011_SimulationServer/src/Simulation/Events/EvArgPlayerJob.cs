/*
 * Event payload carrying a single PlayerJob for the player that receives it.
 */
using SimulationServer.Structs;

namespace SimulationServer.Simulation.Events
{
    public struct EvArgPlayerJob : IEventArgument
    {
        public PlayerJob job;

        public EvArgPlayerJob(PlayerJob job)
        {
            this.job = job;
        }
    }
}
