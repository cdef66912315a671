using System.Collections.ObjectModel;
using Client.Pages.Match;
using Client.Utils;
using Client.Utils.Abstract;

namespace Client.DataView
{
    /// <summary>
    /// View model of MenuTodoRetractile: the tasks left for the day, those the manager handles
    /// himself (AITask leaves the others to the AI) and the next match; each leads to its page.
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
            Identifier identifier = Identifier.Instance;
            TodoList.Clear();
            // The Handle flags decide the items. With HandleRoster and HandleGameplan true and the
            // other two false, the list holds the roster item and then the game plan item.
            Add(identifier.HandleRoster, "pageRosterMyTeam", "MENU_ROSTER", "TODO_ROSTER");
            Add(identifier.HandleTraining, "pageTraining", "MENU_TRAINING", "TODO_TRAINING");
            Add(identifier.HandleGameplan, "pageGamePlan", "MENU_GAMEPLAN", "TODO_GAMEPLAN");
            Add(identifier.HandlePhilosophy, "pagePhilosophie", "MENU_PHILOSOPHY", "TODO_PHILOSOPHY");
            // The match item carries the match itself through MatchDetails' dependency property,
            // where the team items carry the manager's team id.
            if (identifier.NextStatMatch != null)
                TodoList.Add(new MenuTodoItem
                {
                    TargetPage = "pageMatchDetails",
                    DependencyProperty = MatchDetails.SqlStatMatchProperty,
                    SqlStatMatch = identifier.NextStatMatch,
                    PageCategory = "MENU_SCHEDULE",
                    PageName = "MatchDetails",
                    ToolTip = new LocalizedString("TODO_NEXT_MATCH")
                });
            RaisePropertyChanged("TodoList");
        }

        private void Add(bool handled, string page, string name, string toolTip)
        {
            // The tooltip is a LocalizedString built from the key.
            if (handled)
                TodoList.Add(new MenuTodoItem { TargetPage = page, TeamId = Identifier.Instance.IdTeam, PageCategory = "MENU_TEAM", PageName = name, ToolTip = new LocalizedString(toolTip) });
        }

        public void Reset()
        {
            TodoList.Clear();
        }
    }
}
