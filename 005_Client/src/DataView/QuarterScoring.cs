using System.Windows.Controls;
using Client.Utils;
using Client.Utils.Abstract;

namespace Client.DataView
{
    /// <summary>
    /// The quarter scoring summary of a match.
    /// </summary>
    public class QuarterScoring
    {
        public enum QuarterType { FIRST_QUARTER, SECOND_QUARTER, THIRD_QUARTER, FOURTH_QUARTER, OVERTIME }
    }
}
