using System.Windows.Controls;
using Client.Utils;

namespace Client
{
    /// <summary>
    /// The manager's to-do list on the team page: the tasks the to-do menu (MenuTodoRetractile)
    /// holds, so a task done from the menu leaves this list too.
    /// </summary>
    public partial class TodoList : UserControl
    {
        public TodoList()
        {
            InitializeComponent();
        }

        public void Show()
        {
            DataContext = Identifier.Instance.MenuTodoRetractileView;
        }
    }
}
