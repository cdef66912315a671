using System.Windows.Controls;
using Client.Utils;
using Client.Utils.Abstract;

namespace Client
{
    /// <summary>
    /// The client version line (ControlsSummary).
    /// </summary>
    public class Version : UserControl
    {

    }
}
