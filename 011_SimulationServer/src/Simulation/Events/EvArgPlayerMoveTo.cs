/*
 * Event payload for moving a player to a destination with a move type, plus a point to look at
 * while moving.
 */
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation.Events
{
    public class EvArgPlayerMoveTo : IEventArgument
    {
        public Point3D lookAtTarget;
        public Point3D destination;
        public Player.MoveType moveType;

        /// <summary>
        /// With no separate target given, lookAtTarget is set to the destination itself.
        /// </summary>
        public EvArgPlayerMoveTo(Point3D destination, Player.MoveType moveType)
        {
            this.lookAtTarget = destination;
            this.destination = destination;
            this.moveType = moveType;
        }

        public EvArgPlayerMoveTo(Point3D lookAtTarget, Point3D destination, Player.MoveType moveType)
        {
            this.lookAtTarget = lookAtTarget;
            this.destination = destination;
            this.moveType = moveType;
        }
    }
}
