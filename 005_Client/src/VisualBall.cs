using System.Windows.Controls;
using Client.Utils;
using Client.Utils.Abstract;

namespace Client
{
    /// <summary>
    /// The ball of the 2D field view.
    /// </summary>
    public class VisualBall : UserControl
    {

    }
}
