/*
 * Records a player's injury along with its length in weeks. FormatForDB returns an empty list, so
 * this event adds no database rows.
 */
using System.Collections.Generic;
using Server.Sql;
using Tool;

namespace SimulationServer.Simulation.Stats
{
    public class InjuryStatistic : StatisticEvent
    {
        private float NbWeek { get; set; }

        public InjuryStatistic(Player player, float nbWeek, uint startSecond)
            : base(player, startSecond)
		{
            NbWeek = nbWeek;
        }

		public override List<PlayerStat> FormatForDB()
        {
            return new List<PlayerStat>();
        }
    }

}
