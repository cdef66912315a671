/*
 * Event payload for a pass, given either as a target position or as a direction and distance. Each
 * constructor leaves the form it does not use zeroed: a default Point3D, or a default Vector3D
 * with distance 0.
 */
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation.Events
{
    public class EvArgPlayerPass : IEventArgument
    {
        public Vector3D direction;
        public float distance;
        public bool passForced;
        public Point3D position;

        public EvArgPlayerPass(Point3D position)
        {
            this.position = position;
            this.passForced = false;
            this.direction = new Vector3D();
            this.distance = 0;
        }

        public EvArgPlayerPass(Vector3D direction, float distance)
        {
            this.direction = direction;
            this.distance = distance;
            this.passForced = false;
            this.position = new Point3D();
        }

        /// <summary>
        /// Only this constructor can set passForced to true; the other two always set it to false.
        /// </summary>
        public EvArgPlayerPass(Vector3D direction, float distance, bool passForced)
        {
            this.direction = direction;
            this.distance = distance;
            this.passForced = passForced;
            this.position = new Point3D();
        }
    }
}
