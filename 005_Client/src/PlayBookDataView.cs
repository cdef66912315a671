using System.Windows.Controls;
using Client.Utils;
using Client.Utils.Abstract;

namespace Client
{
    /// <summary>
    /// View model of PlayBookData.
    /// </summary>
    public class PlayBookDataView : Client.DataView.DataView
    {

    }
}
