/*
 * Event payload carrying only the slowDownPercent value for a player.
 */
namespace SimulationServer.Simulation.Events
{
    public class EvArgPlayerSlowDown : IEventArgument
    {
        public float slowDownPercent;

        public EvArgPlayerSlowDown(float slowDownPercent)
        {
            this.slowDownPercent = slowDownPercent;
        }
    }
}
