/*
 * Event payload for a ball carrier being tackled, pairing the tackled player with the player who
 * made the tackle.
 */
namespace SimulationServer.Simulation.Events
{
    public struct EvArgBallCarrierFall : IEventArgument
    {
        public Player target;
        public Player tackler;

        /// <param name="target">Player tackled</param>
        /// <param name="tackler">Player that tackled</param>
        public EvArgBallCarrierFall(Player target, Player tackler)
        {
            this.target = target;
            this.tackler = tackler;
        }
    }
}
