/*
 * Records that a team gained a first down, with one subclass for each cause: an attempt, a run, a
 * pass or a foul. Each subclass is built from a team index rather than a player and passes the
 * down number up to the shared base. Each one then writes a single stat row whose type names the
 * cause and whose value is the down number.
 */
using System.Collections.Generic;
using Server.Sql;
using Tool;

namespace SimulationServer.Simulation.Stats
{
    public abstract class FirstDownStatistic : StatisticEvent
    {
        /// <summary>
        /// Every subclass's FormatForDB writes this as the row value; for example, a first down on
        /// a pass at down 3 yields FIRSTDOWN_PASS with value 3. It is a public field, so it can
        /// change after construction.
        /// </summary>
        public int Down;

        public FirstDownStatistic(int teamIndex, int down, uint startSecond)
            : base(teamIndex, startSecond)
        {
            Down = down;
        }

    }

    public class FirstDownAttStatistic : FirstDownStatistic
    {
        public FirstDownAttStatistic(int teamIndex, int down, uint startSecond)
            : base(teamIndex, down, startSecond)
        {
        }

        public override List<PlayerStat> FormatForDB()
        {
            return new List<PlayerStat>
            {
                new PlayerStat(TypeStat.FIRSTDOWN_ATT, Down, StartSecond)
            };
        }
    }

    public class FirstDownOnRunStatistic : FirstDownStatistic
    {
        public FirstDownOnRunStatistic(int teamIndex, int down, uint startSecond)
            : base(teamIndex, down, startSecond)
        {
        }

        public override List<PlayerStat> FormatForDB()
        {
            return new List<PlayerStat>
            {
                new PlayerStat(TypeStat.FIRSTDOWN_RUN, Down, StartSecond)
            };
        }
    }

    public class FirstDownOnPassStatistic : FirstDownStatistic
    {
        public FirstDownOnPassStatistic(int teamIndex, int down, uint startSecond)
            : base(teamIndex, down, startSecond)
        {
        }

        public override List<PlayerStat> FormatForDB()
        {
            return new List<PlayerStat>
            {
                new PlayerStat(TypeStat.FIRSTDOWN_PASS, Down, StartSecond)
            };
        }
    }

    public class FirstDownOnFoulStatistic : FirstDownStatistic
    {
        public FirstDownOnFoulStatistic(int teamIndex, int down, uint startSecond)
            : base(teamIndex, down, startSecond)
        {
        }

        public override List<PlayerStat> FormatForDB()
        {
            return new List<PlayerStat>
            {
                new PlayerStat(TypeStat.FIRSTDOWN_PENALTY, Down, StartSecond)
            };
        }
    }
}
