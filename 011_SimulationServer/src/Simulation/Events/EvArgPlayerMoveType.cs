/*
 * Event payload carrying only a Player.MoveType value to apply to a player.
 */
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation.Events
{
    public class EvArgPlayerMoveType : IEventArgument
    {
        public Player.MoveType moveType;

        public EvArgPlayerMoveType(Player.MoveType moveType)
        {
            this.moveType = moveType;
        }
    }
}
