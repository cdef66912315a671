/*
 * Records a sack charged to the player who allowed it, written as one SACK_ALLOWED row with value
 * 0. DefaultClose calls base.Close rather than base.DefaultClose, so the event finishes the same
 * way however it is closed.
 */
using System.Collections.Generic;
using Server.Sql;
using Tool;

namespace SimulationServer.Simulation.Stats
{
    public class SackAllowedStatistic : StatisticEvent
    {
        public SackAllowedStatistic(Player allower, uint startSecond)
            : base(allower, startSecond)
        {
        }

        public override void Close()
        {
            base.Close();
        }

        public override void DefaultClose()
        {
            base.Close();
        }

        public override string ToString()
        {
            return string.Format("Sack  suffered for team  {0}", TeamIndex);
        }

        public override List<PlayerStat> FormatForDB()
        {
            return new List<PlayerStat>
            {
                new PlayerStat(TypeStat.SACK_ALLOWED, 0, StartSecond)
            };
        }
    }
}
