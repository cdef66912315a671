/*
 * Values are implicit, so Pass is 0 and the default, while Undefined comes last at 5.
 */
namespace SimulationServer.Simulation
{
    public enum Forecast
    {
        Pass,
        Pitch,
        HandOff,
        Move,
        DebugPass,
        Undefined
    }
}
