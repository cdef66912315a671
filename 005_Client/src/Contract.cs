using System.Windows.Controls;
using Client.Utils;
using Client.Utils.Abstract;

namespace Client
{
    /// <summary>
    /// The contract a player asks for, shown in PlayerSummary.
    /// </summary>
    public class Contract : UserControl
    {

    }
}
