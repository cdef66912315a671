/*
 * Event payload for a touchdown, carrying the player tied to the event.
 */
namespace SimulationServer.Simulation.Events
{
    public struct EvArgTouchDown : IEventArgument
    {
        public Player player;

        public EvArgTouchDown(Player player)
        {
            this.player = player;
        }
    }
}
