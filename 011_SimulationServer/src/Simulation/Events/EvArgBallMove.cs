/*
 * Event payload for ball movement, given as a direction plus a speed or as a single speed vector
 * with speed 0. passForced stays false unless the third constructor sets it.
 */
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation.Events
{
    public struct EvArgBallMove : IEventArgument
    {
        public Vector3D direction;
        public float speed;
        public bool passForced;

        public EvArgBallMove(Vector3D direction, float speed)
        {
            this.direction = direction;
            this.speed = speed;
            this.passForced = false;
        }
        public EvArgBallMove(Vector3D SpeedVector)
        {
            this.direction = SpeedVector;
            this.speed = 0;
            this.passForced = false;
        }

        /// <summary>
        /// Uses the same vector form as the one-argument constructor and adds the forced-pass flag.
        /// </summary>
        public EvArgBallMove(Vector3D SpeedVector, bool passForced)
        {
            this.direction = SpeedVector;
            this.speed = 0;
            this.passForced = passForced;
        }
    }
}
