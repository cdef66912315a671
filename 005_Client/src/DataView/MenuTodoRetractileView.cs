using System.Collections.ObjectModel;
using Client.Utils;
using Client.Utils.Abstract;

namespace Client.DataView
{
    /// <summary>
    /// View model of MenuTodoRetractile: the tasks left for the day.
    /// </summary>
    public class MenuTodoRetractileView : DataView
    {
        public ObservableCollection<MenuTodoItem> TodoList { get; private set; }

        public MenuTodoRetractileView()
        {
            TodoList = new ObservableCollection<MenuTodoItem>();
        }

        public void Init()
        {
            RaisePropertyChanged("TodoList");
        }

        public void Reset()
        {
            TodoList.Clear();
        }
    }
}
