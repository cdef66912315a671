using System.Windows.Controls;
using Client.Utils;
using Client.Utils.Abstract;

namespace Client.DataView
{
    /// <summary>
    /// A match the replay list offers (ReplayView).
    /// </summary>
    public class MatchDescriptor
    {

    }
}
