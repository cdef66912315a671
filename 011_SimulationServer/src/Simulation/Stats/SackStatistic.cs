/*
 * Records a sack as two events, each holding a distance in meters: SackStatistic credits the
 * player who made it and SackSufferedStatistic charges the quarterback who took it. Each writes
 * one database row of its own stat type, with the distance converted to yards. Only the maker's
 * event carries a safety flag.
 */
using System.Collections.Generic;
using Server.Sql;
using SimulationServer.Utils;

namespace SimulationServer.Simulation.Stats
{
    /// <summary>
    /// A sack made by PlayerID; the distance is the quarterback's, from the scrimmage line.
    /// </summary>
    public class SackStatistic : StatisticEvent
    {
        public float DistanceInMeters { get; private set; }
        public bool IsSafety { get; private set; }

        public SackStatistic(Player player, float distanceInMeters, uint startSecond)
            : base(player, startSecond)
        {
            DistanceInMeters = distanceInMeters;
        }

        public void Close(bool isSafety)
        {
            // The flag is stored even on an event that is already closed, because the base Close
            // returns early and changes nothing else then.
            IsSafety = isSafety;
            Close();
        }

        public override List<PlayerStat> FormatForDB()
        {
            // The safety flag is not part of this row.
            return new List<PlayerStat> { new PlayerStat(TypeStat.SACK, Tools.MeterToYard(DistanceInMeters), StartSecond) };
        }
    }

    /// <summary>
    /// The same sack seen from the quarterback who suffered it.
    /// </summary>
    public class SackSufferedStatistic : StatisticEvent
    {
        public float DistanceInMeters { get; private set; }

        public SackSufferedStatistic(Player target, float distanceInMeters, uint startSecond)
            : base(target, startSecond)
        {
            DistanceInMeters = distanceInMeters;
        }

        public override List<PlayerStat> FormatForDB()
        {
            return new List<PlayerStat> { new PlayerStat(TypeStat.SACK_SUFFERED, Tools.MeterToYard(DistanceInMeters), StartSecond) };
        }
    }
}
