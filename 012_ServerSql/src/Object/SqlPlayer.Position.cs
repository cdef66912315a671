using System.Linq;

namespace Server.Sql.Object
{
    /// <summary>
    /// What the scheduler's daily ranking (010_ToolDB's Program.UpdatePosition) does with a player:
    /// sets the average the managers see, and keeps the rank he had before the new one.
    /// </summary>
    public partial class SqlPlayer
    {
        /// <summary>The rank the player had before the last ranking.</summary>
        public long PreviousPosition;

        /// <summary>Average becomes the mean of the player's ratings that are set (0 with none).</summary>
        public void SetManagerAverage()
        {
            float?[] ratings = { Strenght, Speed, Acceleration, Agility, Jumping, Stamina, Coordination,
                                 Intelligence, Discipline, Arm, Hand, Foot, Kick };
            var set = ratings.Where(rating => rating.HasValue).Select(rating => rating.Value).ToList();
            Average = set.Count == 0 ? 0 : set.Average();
        }

        public void KeepPosition()
        {
            PreviousPosition = Position;
        }
    }
}
