using System.Collections.Generic;
using Server.Sql;
using SimulationServer.Utils;

namespace SimulationServer.Simulation.Stats
{
    /// <summary>
    /// A caught pass: the receiver's run after the catch, and the total with the pass progression
    /// that led to it.
    /// </summary>
    public class ReceptionStatistic : ProgressionStatistic
    {
        public long PasserID { get; private set; }
        public float PassProgressionInMeters { get; private set; }

        public ReceptionStatistic(Player receiver, float yStartingDeep, long passerId, float passProgressionInMeters, uint startSecond)
            : base(receiver, yStartingDeep, startSecond)
        {
            PasserID = passerId;
            PassProgressionInMeters = passProgressionInMeters;
        }

        /// <summary>
        /// Ends the reception without success, keeping the progression made until then.
        /// </summary>
        public void DefaultClose(float progressionInMeters)
        {
            ProgressionInMeters = progressionInMeters;
            DefaultClose();
        }

        public override string ToString()
        {
            return string.Format("Reception : [{0} from {1}]", PlayerID, PasserID);
        }

        public override List<PlayerStat> FormatForDB()
        {
            var stats = new List<PlayerStat>();
            if (IsSuccessFull)
            {
                stats.Add(new PlayerStat(TypeStat.RECEPT_YDS_RUN, ProgressionInYards, StartSecond));
                stats.Add(new PlayerStat(TypeStat.RECEPT_YDS_TOT, Tools.MeterToYard(PassProgressionInMeters + ProgressionInMeters), StartSecond));
            }
            return stats;
        }
    }
}
