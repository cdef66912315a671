/*
 * Event payload for the effect of a block on a player: a time, the player's new speed, a push-back
 * speed and the block direction, stored as given.
 */
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation.Events
{
    public class EvArgPlayerBlockEffect : IEventArgument
    {
        public float time;
        public float newSpeed;
        public float pushBackSpeed;
        public Vector3D blockDirection;
        public EvArgPlayerBlockEffect(float time, float newSpeed, float pushBackSpeed, Vector3D blockDirection)
        {
            this.time = time;
            this.newSpeed = newSpeed;
            this.pushBackSpeed = pushBackSpeed;
            this.blockDirection = blockDirection;
        }
    }
}
