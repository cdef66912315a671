/*
 * Event payload giving the single point a player should turn to look at.
 */
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation.Events
{
    public class EvArgPlayerLookAt : IEventArgument
    {
        public Point3D targetPosition;

        public EvArgPlayerLookAt(Point3D targetPosition)
        {
            this.targetPosition = targetPosition;
        }
    }
}
