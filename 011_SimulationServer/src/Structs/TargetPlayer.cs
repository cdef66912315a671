/*
 * Mutable record of a target player's job, speed, position and direction vector; every property
 * can be reset after construction.
 */
using System.Windows.Media.Media3D;
using Server.Sql;


namespace SimulationServer.Structs
{
    public class TargetPlayer
    {
        public PlayerJob Job { get; set; }
        public float Speed { get; set; }
        public Point3D Position { get; set; }
        public Vector3D Direction { get; set; }
        public TargetPlayer(PlayerJob job, float speed, Point3D position, Vector3D direction)
        {
            Job = job;
            Speed = speed;
            Position = position;
            Direction = direction;
        }
    }
}
