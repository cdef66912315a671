using System.Windows.Controls;
using Client.Utils;
using Client.Utils.Abstract;

namespace Client.DataView
{
    /// <summary>
    /// View model of Score.
    /// </summary>
    public class ScoreView : DataView
    {

    }
}
