/*
 * Event payload carrying the single point where the ball is to be placed.
 */
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation.Events
{
    public struct EvArgBallPlacement : IEventArgument
    {
        public Point3D position;

        public EvArgBallPlacement(Point3D position)
        {
            this.position = position;
        }
    }
}
