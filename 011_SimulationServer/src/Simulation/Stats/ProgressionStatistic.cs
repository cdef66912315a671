using SimulationServer.Utils;

namespace SimulationServer.Simulation.Stats
{
    /// <summary>
    /// An event that gains ground along the field: it starts at a depth (Y, in meters) and is
    /// closed with the progression made from there.
    /// </summary>
    public abstract class ProgressionStatistic : StatisticEvent
    {
        public float YStartingDeepInMeters { get; private set; }
        public float ProgressionInMeters { get; protected set; }
        public float ProgressionInYards { get { return Tools.MeterToYard(ProgressionInMeters); } }

        protected ProgressionStatistic(Player player, float yStartingDeep, uint startSecond)
            : base(player, startSecond)
        {
            YStartingDeepInMeters = yStartingDeep;
        }

        public virtual void Close(float progressionInMeters)
        {
            ProgressionInMeters = progressionInMeters;
            Close();
        }
    }
}
