/*
 * Event payload for a player falling, with a speed, a distance, a direction vector and whether the
 * ball is fumbled.
 */
using System.Windows.Media.Media3D;
namespace SimulationServer.Simulation.Events
{
    public class EvArgPlayerFall : IEventArgument
    {
        public float speed;
        public float distance;
        public Vector3D direction;
        public bool fumble;

        /// <summary>
        /// The three-argument form is the non-fumble case. fumble is true only when the
        /// four-argument constructor is given true.
        /// </summary>
        public EvArgPlayerFall(float speed, float distance, Vector3D direction)
        {
            this.speed = speed;
            this.distance = distance;
            this.direction = direction;
            this.fumble = false;
        }
        public EvArgPlayerFall(float speed, float distance, Vector3D direction, bool fumble)
        {
            this.speed = speed;
            this.distance = distance;
            this.direction = direction;
            this.fumble = fumble;
        }
    }
}
