/*
 * Event payload for a kicked ball and its kicker, given either as a direction plus a speed or as
 * one speed vector.
 */
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation.Events
{
    public struct EvArgBallKicked : IEventArgument
    {
        public Vector3D direction;
        public float speed;
		public Player kicker;

        public EvArgBallKicked(Vector3D direction, float speed, Player kickPlayer)
        {
            this.direction = direction;
            this.speed = speed;
            this.kicker = kickPlayer;
        }
        /// <summary>
        /// The speed vector is stored whole in direction, and speed is left at 0.
        /// </summary>
        public EvArgBallKicked(Vector3D SpeedVector, Player kickPlayer)
        {
            this.direction = SpeedVector;
            this.speed = 0;
            this.kicker = kickPlayer;
        }
    }
}
