namespace SimulationServer.Simulation.Events
{
    /// <summary>
    /// Marks the argument sent with a state machine event; the transition action receives it as args[0].
    /// </summary>
    public interface IEventArgument
    {
    }
}
