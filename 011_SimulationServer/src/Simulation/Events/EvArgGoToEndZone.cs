/*
 * Event payload for a run to the end zone, carrying only the isScrimageLineToCheck flag.
 */
namespace SimulationServer.Simulation.Events
{
    public struct EvArgGoToEndZone : IEventArgument
    {
        public bool isScrimageLineToCheck;

        public EvArgGoToEndZone(bool isScrimageLineToCheck)
        {
            this.isScrimageLineToCheck = isScrimageLineToCheck;
        }
    }
}
