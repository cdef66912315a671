/*
 * Holds the two upright positions as Point3D values; a default GoalPost puts both at the origin.
 */
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation
{
    public struct GoalPost
    {
        public Point3D uprightLeft;
        public Point3D uprightRight;
    }
}
