/*
 * Event payload placing a player at a position facing a direction vector, with the integer nbPoint
 * given alongside.
 */
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation.Events
{
    public class EvArgPlayerPlacement : IEventArgument
    {
        public Vector3D direction;
        public Point3D position;
        public int nbPoint;

        public EvArgPlayerPlacement(Point3D position, Vector3D direction, int nbPoint)
        {
            this.direction = direction;
            this.position = position;
            this.nbPoint = nbPoint;
        }
    }
}
