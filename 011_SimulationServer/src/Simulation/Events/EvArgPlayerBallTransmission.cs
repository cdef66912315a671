/*
 * Event payload for a player's ball transmission, carrying only whether it failed.
 */
namespace SimulationServer.Simulation.Events
{
    public class EvArgPlayerBallTransmission : IEventArgument
    {
        public bool failed;

        public EvArgPlayerBallTransmission(bool failed)
        {
            this.failed = failed;
        }
    }
}
