using Client.Utils.Abstract;
using SLReplay;

namespace Client.DataView
{
    /// <summary>
    /// One scoring event of a quarter (QuarterScoringView).
    /// </summary>
    public class QuarterLine : AbstractNotityPropertyChanged
    {
        public QuarterScoringStat StatScore { get; set; }
    }
}
