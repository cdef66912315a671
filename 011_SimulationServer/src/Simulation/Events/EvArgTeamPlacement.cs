/*
 * Event payload for placing a team, flagging whether it is the offensive side.
 */
namespace SimulationServer.Simulation.Events
{
    public struct EvArgTeamPlacement : IEventArgument
    {
        public bool offensive;

        public EvArgTeamPlacement(bool offensive)
        {
            this.offensive = offensive;
        }
    }
}
