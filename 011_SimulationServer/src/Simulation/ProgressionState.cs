/*
 * Tracks yards gained; ToCoverInYard is Constant.MinYardProgress minus the cumulated gain and
 * turns negative once that minimum is passed.
 */
using SimulationServer.Simulation.Events;

namespace SimulationServer.Simulation
{
    public class ProgressionState
    {
        public double DownProgressionInYard { get; set; }

        public float CummulateProgressionInYard { get; set; }

        public float ToCoverInYard { get { return Constant.MinYardProgress - CummulateProgressionInYard; } }
    }
}
