/*
 * Event payload for a ball transmission, flagging whether it came from a pass.
 */
using SimulationServer.Sql;


namespace SimulationServer.Simulation.Events
{
    public struct EvArgBallTransmition : IEventArgument
    {
        public bool isFromPass;

        public EvArgBallTransmition(bool isFromPass)
        {
            this.isFromPass = isFromPass;
        }
    }
}
