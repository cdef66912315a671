using System.Collections.Generic;
using Server.Sql;
using SimulationServer.Utils;

namespace SimulationServer.Simulation.Stats
{
    /// <summary>
    /// A punt: its distance, whether it stopped inside the opponent's 20 yards, and the return it
    /// allowed.
    /// </summary>
    public class PuntStatistic : ProgressionStatistic
    {
        public bool IsIn20 { get; private set; }
        public float ReturnInMeters { get; private set; }

        public PuntStatistic(Player punter, float yStartingDeep, uint startSecond)
            : base(punter, yStartingDeep, startSecond)
        {
        }

        /// <summary>
        /// The end-zone-20 flag is stored first, then the base Close records the punt distance in
        /// meters.
        /// </summary>
        public void Close(float progressionInMeters, bool isIn20)
        {
            IsIn20 = isIn20;
            Close(progressionInMeters);
        }

        /// <summary>
        /// Returns add up rather than replace. Two returns of 5 m and 3 m give 8 m suffered.
        /// </summary>
        public void AddPuntReturn(float returnInMeters)
        {
            ReturnInMeters += returnInMeters;
        }

        /// <summary>
        /// A PUNT row is always written with the distance in yards. PUNT_IN_20 is written as a
        /// count of 1 only when the punt stopped inside the 20. PUNT_R_SUFFERED is written only
        /// when the summed return is not zero, converted from meters to yards.
        /// </summary>
        public override List<PlayerStat> FormatForDB()
        {
            var stats = new List<PlayerStat> { new PlayerStat(TypeStat.PUNT, ProgressionInYards, StartSecond) };
            if (IsIn20)
                stats.Add(new PlayerStat(TypeStat.PUNT_IN_20, 1, StartSecond));
            if (ReturnInMeters != 0)
                stats.Add(new PlayerStat(TypeStat.PUNT_R_SUFFERED, Tools.MeterToYard(ReturnInMeters), StartSecond));
            return stats;
        }
    }

    /// <summary>
    /// A punt return, credited to the returner and stored as its progression in yards under
    /// PUNT_R_YDS.
    /// </summary>
    public class PuntReturnStatistic : ProgressionStatistic
    {
        public PuntReturnStatistic(Player returner, float yStartingDeep, uint startSecond)
            : base(returner, yStartingDeep, startSecond)
        {
        }

        public override List<PlayerStat> FormatForDB()
        {
            return new List<PlayerStat> { new PlayerStat(TypeStat.PUNT_R_YDS, ProgressionInYards, StartSecond) };
        }
    }

    /// <summary>
    /// A kick-off: its distance from the kick-off line, and whether it reached the end zone.
    /// </summary>
    public class KickOffStatistic : ProgressionStatistic
    {
        public bool IsInEndZone { get; private set; }

        public KickOffStatistic(Player kicker, float yStartingDeep, uint startSecond)
            : base(kicker, yStartingDeep, startSecond)
        {
        }

        /// <summary>
        /// The end-zone flag is stored first, then the base Close records the kick distance in
        /// meters.
        /// </summary>
        public void Close(float progressionInMeters, bool isInEndZone)
        {
            IsInEndZone = isInEndZone;
            Close(progressionInMeters);
        }

        /// <summary>
        /// KICKOFF_YDS is always written. KICKOFF_IN_ENDZONE is added as a count of 1 only when the
        /// ball reached the end zone.
        /// </summary>
        public override List<PlayerStat> FormatForDB()
        {
            var stats = new List<PlayerStat> { new PlayerStat(TypeStat.KICKOFF_YDS, ProgressionInYards, StartSecond) };
            if (IsInEndZone)
                stats.Add(new PlayerStat(TypeStat.KICKOFF_IN_ENDZONE, 1, StartSecond));
            return stats;
        }
    }

    /// <summary>
    /// A kick-off return, credited to the returner and stored as its progression in yards under
    /// KICKOFF_R_YDS.
    /// </summary>
    public class KickOffReturnStatistic : ProgressionStatistic
    {
        public KickOffReturnStatistic(Player returner, float yStartingDeep, uint startSecond)
            : base(returner, yStartingDeep, startSecond)
        {
        }

        public override List<PlayerStat> FormatForDB()
        {
            return new List<PlayerStat> { new PlayerStat(TypeStat.KICKOFF_R_YDS, ProgressionInYards, StartSecond) };
        }
    }

    /// <summary>
    /// A field goal attempt; Close marks it good, DefaultClose missed.
    /// </summary>
    public class FieldGoalStatistic : StatisticEvent
    {
        public float DistanceInMeters { get; private set; }

        public FieldGoalStatistic(Player kicker, float distanceInMeters, uint startSecond)
            : base(kicker, startSecond)
        {
            DistanceInMeters = distanceInMeters;
        }

        /// <summary>
        /// Exactly one row is written. A miss still carries the attempted distance in yards, under
        /// FIELD_GOAL_FAILED instead of FIELD_GOAL_YDS.
        /// </summary>
        public override List<PlayerStat> FormatForDB()
        {
            return new List<PlayerStat>
            {
                new PlayerStat(IsSuccessFull ? TypeStat.FIELD_GOAL_YDS : TypeStat.FIELD_GOAL_FAILED, Tools.MeterToYard(DistanceInMeters), StartSecond)
            };
        }
    }

    /// <summary>
    /// Credits the blocker. It adds no fields and keeps the base FormatForDB.
    /// </summary>
    public class FieldGoalBlockedStatistic : StatisticEvent
    {
        public FieldGoalBlockedStatistic(Player blocker, uint startSecond)
            : base(blocker, startSecond)
        {
        }
    }

    /// <summary>
    /// Credits the blocker. It adds no fields and keeps the base FormatForDB.
    /// </summary>
    public class PuntBlockedStatistic : StatisticEvent
    {
        public PuntBlockedStatistic(Player blocker, uint startSecond)
            : base(blocker, startSecond)
        {
        }
    }

    /// <summary>
    /// The kick after a touchdown; 1 when good, 0 when missed.
    /// </summary>
    public class ExtraPointStatistic : StatisticEvent
    {
        public ExtraPointStatistic(Player kicker, uint startSecond)
            : base(kicker, startSecond)
        {
        }

        public override List<PlayerStat> FormatForDB()
        {
            return new List<PlayerStat> { new PlayerStat(TypeStat.EXTRA_POINT, IsSuccessFull ? 1 : 0, StartSecond) };
        }
    }

    /// <summary>
    /// A two point conversion tried by a team; closing it with a player gives it to that scorer.
    /// </summary>
    public class TwoPointStatistic : StatisticEvent
    {
        public TwoPointStatistic(int teamIndex, uint startSecond)
            : base(teamIndex, startSecond)
        {
        }

        public void Close(Player player)
        {
            // The event starts as the team's. The scorer's id is set before Close so the stored
            // row goes to that player.
            PlayerID = (long)player.Id;
            Close();
        }

        public override List<PlayerStat> FormatForDB()
        {
            return new List<PlayerStat> { new PlayerStat(TypeStat.TWO_POINT, IsSuccessFull ? 1 : 0, StartSecond) };
        }
    }
}
