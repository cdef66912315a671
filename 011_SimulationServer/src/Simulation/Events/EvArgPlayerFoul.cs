/*
 * Event payload for a foul, pairing the player concerned with the Foul value that describes it.
 */
using SimulationServer.Enums;

namespace SimulationServer.Simulation.Events
{
    public struct EvArgPlayerFoul : IEventArgument
    {
        public Player player;
        public Foul foul;

        public EvArgPlayerFoul(Player player, Foul foul)
        {
            this.player = player;
            this.foul = foul;
        }
    }
}
