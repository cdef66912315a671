using System.Collections.Generic;
using Server.Sql;

namespace SimulationServer.Simulation.Stats
{
    /// <summary>
    /// A team's drive that entered the opponent's red zone.
    /// </summary>
    public class InOpponentRedZoneStatistic : StatisticEvent
    {
        public int Drive { get; private set; }

        public InOpponentRedZoneStatistic(int teamIndex, int drive, uint startSecond)
            : base(teamIndex, startSecond)
        {
            Drive = drive;
        }

        public override List<PlayerStat> FormatForDB()
        {
            return new List<PlayerStat> { new PlayerStat(TypeStat.IN_OPPONENT_RED_ZONE, 1, StartSecond) };
        }
    }

    /// <summary>
    /// A touchdown scored by a drive that had entered the red zone.
    /// </summary>
    public class TouchDownRedZoneStatistic : InOpponentRedZoneStatistic
    {
        public TouchDownRedZoneStatistic(int teamIndex, int drive, uint startSecond)
            : base(teamIndex, drive, startSecond)
        {
        }

        public override List<PlayerStat> FormatForDB()
        {
            return new List<PlayerStat> { new PlayerStat(TypeStat.RED_ZONE_TD, 1, StartSecond) };
        }
    }
}
