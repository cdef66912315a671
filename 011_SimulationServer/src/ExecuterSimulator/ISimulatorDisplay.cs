using SimulationServer.Simulation;

namespace SimulationServer.ExecuterSimulator
{
    /// <summary>
    /// Defines the method to display a simulation
    /// </summary>
    public interface ISimulatorDisplay
    {
        /// <summary>
        /// Updated the display
        /// </summary>
        /// <param name="match"></param>
        void UpdateDisplay(Match match);

        /// <summary>
        /// Determines if the simulation should be completed even if the animation is over
        /// </summary>
        bool GetReleaseMatch();

        /// <summary>
        /// Determines if we stop the simulation
        /// </summary>
        bool GetBreakSimulation();
    }
}
