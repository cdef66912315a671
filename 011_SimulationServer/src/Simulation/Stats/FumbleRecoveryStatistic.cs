/*
 * Records a player recovering a fumble. Close(bool) stores whether the recovery led to a touchdown
 * before the base close runs. FormatForDB then writes one FUMBLE_RECOVERY row, valued 1 for a
 * touchdown and 0 otherwise.
 */
using System.Collections.Generic;
using Server.Sql;
using Tool;

namespace SimulationServer.Simulation.Stats
{
    public class FumbleRecoveryStatistic : StatisticEvent
    {
        public bool TouchDown;

        public FumbleRecoveryStatistic(Player player, uint startSecond)
            : base(player, startSecond)
        {
        }

        public void Close(bool touchdown)
        {
            TouchDown = touchdown;
            Close();
        }

        public override List<PlayerStat> FormatForDB()
        {
            return new List<PlayerStat>
                       {
                           new PlayerStat(TypeStat.FUMBLE_RECOVERY, TouchDown ? 1 : 0, StartSecond)
                       };
        }
    }
}
