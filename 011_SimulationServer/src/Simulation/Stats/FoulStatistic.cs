/*
 * Records a penalty charged to a team index and writes it as one PENALTY row whose value is the
 * yards lost; for example, a 10-yard penalty yields value 10. ToString prints only PlayerID.
 */
using System.Collections.Generic;
using Server.Sql;
using Tool;

namespace SimulationServer.Simulation.Stats
{
    public class FoulStatistic : StatisticEvent
    {
        public int LostYards { get; private set; }

        public FoulStatistic(int teamIndex, int lostYards, uint startSecond)
            : base(teamIndex, startSecond)
        {
            LostYards = lostYards;
        }

        public override string ToString()
        {
            return string.Format("Foul : [{0}],", PlayerID);
        }

        public override List<PlayerStat> FormatForDB()
        {
            return new List<PlayerStat>
            {
                new PlayerStat(TypeStat.PENALTY, LostYards, StartSecond)
            };
        }

    }
}
