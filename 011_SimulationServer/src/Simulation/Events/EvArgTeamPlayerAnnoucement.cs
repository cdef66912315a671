/*
 * Event payload for a team announcement, carrying a player's job, an opponent's job and a float
 * distance.
 */
using SimulationServer.Structs;

namespace SimulationServer.Simulation.Events
{
    public struct EvArgTeamPlayerAnnoucement : IEventArgument
    {
        public PlayerJob playerJob;
        public PlayerJob opponentJob;
        public float distance;

        public EvArgTeamPlayerAnnoucement(PlayerJob playerJob, PlayerJob opponentJob, float distance)
        {
            this.playerJob = playerJob;
            this.opponentJob = opponentJob;
            this.distance = distance;
        }
    }
}
