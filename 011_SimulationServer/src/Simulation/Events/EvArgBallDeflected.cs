/*
 * Event payload for a deflected ball, holding the deflecting player and the direction vector of
 * the deflection; as a struct it is copied whenever it is passed by value.
 */
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation.Events
{
    public struct EvArgBallDeflected : IEventArgument
    {
        public Vector3D direction;
        public Player deflecter;

        /// <param name="deflecter">Who deflect the ball</param>
        /// <param name="direction">Orientation or deflection</param>
        public EvArgBallDeflected(Player deflecter, Vector3D direction)
        {
            this.deflecter = deflecter;
            this.direction = direction;
        }
    }
}
