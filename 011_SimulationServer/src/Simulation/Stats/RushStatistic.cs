using System.Collections.Generic;
using Server.Sql;

namespace SimulationServer.Simulation.Stats
{
    /// <summary>
    /// A run by the ball carrier, from where he got the ball to where he was stopped.
    /// </summary>
    public class RushStatistic : ProgressionStatistic
    {
        public bool IsFumble { get; private set; }
        public bool IsTouchDown { get; private set; }

        public RushStatistic(Player rusher, float yStartingDeep, uint startSecond)
            : base(rusher, yStartingDeep, startSecond)
        {
        }

        /// <summary>
        /// A run ended by a fumble is not a success.
        /// </summary>
        public void Close(Player rusher, float progressionInMeters, bool isFumble, bool isTouchDown)
        {
            IsFumble = isFumble;
            IsTouchDown = isTouchDown;
            ProgressionInMeters = progressionInMeters;
            if (isFumble)
                DefaultClose();
            else
                Close();
        }

        public override string ToString()
        {
            return string.Format("Rush : [{0}], {1}", PlayerID, ProgressionInMeters);
        }

        public override List<PlayerStat> FormatForDB()
        {
            var stats = new List<PlayerStat> { new PlayerStat(TypeStat.RUSH_YDS, ProgressionInYards, StartSecond) };
            if (IsTouchDown)
                stats.Add(new PlayerStat(TypeStat.RUSH_TD, 1, StartSecond));
            return stats;
        }
    }
}
