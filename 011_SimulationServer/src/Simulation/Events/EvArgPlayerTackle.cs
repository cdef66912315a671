/*
 * Event payload for a tackle, holding one point; the constructor's position parameter is stored in
 * tacklerPosition.
 */
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation.Events
{
    public struct EvArgPlayerTackle : IEventArgument
    {
        public Point3D tacklerPosition;

        /// <param name="position">position to tackle</param>
        public EvArgPlayerTackle(Point3D position)
        {
            this.tacklerPosition = position;
        }
    }
}
