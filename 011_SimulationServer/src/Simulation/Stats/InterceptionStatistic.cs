/*
 * Records a pass intercepted or deflected by a defender. It builds on the progression base, which
 * takes a starting depth and is closed with a distance in meters. FormatForDB writes one row:
 * INTERCEPTION_PDEF with value 0 for a deflection, or INTERCEPTION with the base's
 * ProgressionInYards as the return distance for a catch.
 */
using System.Collections.Generic;
using Server.Sql;
using Tool;

namespace SimulationServer.Simulation.Stats
{
    public class InterceptionStatistic : ProgressionStatistic
    {
        public bool IsDeflected { get; private set; }

        public InterceptionStatistic(Player interceptor, bool isDeflected, float yStartingDeep, uint startSecond)
            : base(interceptor, yStartingDeep, startSecond)
        {
            IsDeflected = isDeflected;
        }

        /// <summary>
        /// Both close overrides forward unchanged to the base.
        /// </summary>
        public override void Close(float progressionInMeters)
        {
            base.Close(progressionInMeters);
        }

        public override void DefaultClose()
        {
            base.DefaultClose();
        }

        public override string ToString()
        {
            string str = IsDeflected ? "Deflected" : "Intercepted";
            return string.Format("Interception : [{0}],", PlayerID) + str;
        }

        public override List<PlayerStat> FormatForDB()
        {
            var value = new List<PlayerStat>();

            if (IsDeflected)
            {
                value.Add(new PlayerStat(TypeStat.INTERCEPTION_PDEF, 0, StartSecond));

            }
            else
            {
                value.Add(new PlayerStat(TypeStat.INTERCEPTION, ProgressionInYards, StartSecond));

            }
            return value;
        }
    }
}
