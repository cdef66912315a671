/*
 * Event payload for a player hold, carrying only the position given with the event.
 */
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation.Events
{
    public class EvArgPlayerHold : IEventArgument
    {
        public Point3D position;

        public EvArgPlayerHold(Point3D position)
        {
            this.position = position;
        }
    }
}
