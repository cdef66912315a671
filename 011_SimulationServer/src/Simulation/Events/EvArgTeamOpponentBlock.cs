/*
 * Event payload for a team block order, pairing one player's job with an opponent's job.
 */
using SimulationServer.Structs;

namespace SimulationServer.Simulation.Events
{
    public struct EvArgTeamOpponentBlock : IEventArgument
    {
        public PlayerJob playerJob;
        public PlayerJob opponentJob;

        public EvArgTeamOpponentBlock(PlayerJob playerJob, PlayerJob opponentJob)
        {
            this.playerJob = playerJob;
            this.opponentJob = opponentJob;
        }
    }
}
