using System.Windows.Controls;
using Client.Utils;
using Client.Utils.Abstract;

namespace Client
{
    /// <summary>
    /// The manager's to-do list on the team page.
    /// </summary>
    public class TodoList : UserControl
    {

    }
}
