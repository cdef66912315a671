/*
 * Event payload for a block, carrying only the direction vector of the block.
 */
using System.Windows.Media.Media3D;
namespace SimulationServer.Simulation.Events
{
    public struct EvArgPlayerBlock : IEventArgument
    {
        public Vector3D direction;

        public EvArgPlayerBlock(Vector3D direction)
        {
            this.direction = direction;
        }
    }
}
