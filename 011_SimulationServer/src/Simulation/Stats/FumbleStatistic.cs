/*
 * Records a player's fumble and whether possession was lost. IsLost starts false, and Close(bool)
 * sets it just before the base close runs. FormatForDB then writes one FUMBLE row, valued 1 if the
 * ball was lost and 0 if it was kept.
 */
using System.Collections.Generic;
using Server.Sql;
using Tool;

namespace SimulationServer.Simulation.Stats
{
    public class FumbleStatistic : StatisticEvent
    {
        /// <summary>
        /// This has a public setter, so a change after closing alters what FormatForDB writes.
        /// </summary>
        public bool IsLost { get; set; }

        public FumbleStatistic(Player player, uint startSecond)
            : base(player, startSecond)
        {
            IsLost = false;
        }

        public void Close(bool isLost)
        {
            IsLost = isLost;
            Close();
        }

        public override string ToString()
        {
            return string.Format("Fumble : [{0}", PlayerID);
        }

        public override List<PlayerStat> FormatForDB()
        {
            return new List<PlayerStat>
                       {
                           new PlayerStat(TypeStat.FUMBLE, IsLost ? 1 : 0, StartSecond)
                       };
        }
    }
}
