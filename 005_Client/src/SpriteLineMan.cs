using System.Windows.Controls;
using Client.Utils;
using Client.Utils.Abstract;

namespace Client
{
    /// <summary>
    /// The line of scrimmage marker of the field view.
    /// </summary>
    public class SpriteLineMan : UserControl
    {

    }
}
