/*
 * Records that a player forced a fumble. The Close override adds nothing to the base close, and
 * FormatForDB writes one FUMBLE_FORCED row whose value is always 0, so the row's presence alone
 * counts the event.
 */
using System.Collections.Generic;
using Server.Sql;
using Tool;

namespace SimulationServer.Simulation.Stats
{
    public class FumbleForcedStatistic : StatisticEvent
    {
        public FumbleForcedStatistic(Player player, uint startSecond)
            : base(player, startSecond)
        {
        }

        public override void Close()
        {
            base.Close();
        }

        public override string ToString()
        {
            return string.Format("FumbleForced : [{0}]", PlayerID);
        }

        public override List<PlayerStat> FormatForDB()
        {
            return new List<PlayerStat>
            {
                new PlayerStat(TypeStat.FUMBLE_FORCED, 0, StartSecond)
            };
        }
    }
}
