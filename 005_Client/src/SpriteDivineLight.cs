using System.Windows.Controls;
using Client.Utils;
using Client.Utils.Abstract;

namespace Client
{
    /// <summary>
    /// The highlight under the selected player of the field view.
    /// </summary>
    public class SpriteDivineLight : UserControl
    {

    }
}
