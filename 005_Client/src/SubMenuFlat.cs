using System.Collections.ObjectModel;
using System.Windows.Controls;
using Client.Utils;

namespace Client
{
    /// <summary>The items of a flat sub-menu and the page last shown from it.</summary>
    public class SubMenuFlatView : Client.DataView.DataView
    {
        private string _lastPageDisplay;

        public ObservableCollection<SubMenuItem> MenuItems { get; private set; }

        public string LastPageDisplay
        {
            get { return _lastPageDisplay; }
            set { _lastPageDisplay = value; RaisePropertyChanged("LastPageDisplay"); }
        }

        public SubMenuFlatView()
        {
            MenuItems = new ObservableCollection<SubMenuItem>();
        }
    }

    /// <summary>
    /// A sub-menu of MenuFlat: the home menu's items, one per main page with the label MenuFlat
    /// gives it, and the tutorial item MenuFlat hooks its check box to.
    /// </summary>
    public class SubMenuFlat : UserControl
    {
        private static readonly string[,] HomePages =
        {
            { "pageTeam", "MENU_TEAM" }, { "pageRosterMyTeam", "MENU_ROSTER" }, { "pageGamePlan", "MENU_GAMEPLAN" },
            { "pageTraining", "MENU_TRAINING" }, { "pageCalendarLeague", "MENU_SCHEDULE" }, { "pageSalaries", "MENU_FINANCES" },
            { "pageSearchPlayers", "MENU_RECRUTEMENT" }, { "pageDraftPlayerList", "MENU_DRAFT" }, { "pageNews", "MENU_LEAGUE_INFOS" },
            { "pageStanding", "MENU_STANDINGS" }, { "pageMailPage", "Mail" }, { "pageShop", "MENU_BOUTIQUE" }
        };

        public SubMenuFlatView View { get; private set; }

        public ObservableCollection<SubMenuItem> MenuItems
        {
            get { return View.MenuItems; }
        }

        public SubMenuFlat()
        {
            View = new SubMenuFlatView();
            DataContext = View;
            StackPanel panel = new StackPanel();
            for (int i = 0; i < HomePages.GetLength(0); i++)
                Add(panel, new SubMenuItem { PageName = HomePages[i, 0], Text = HomePages[i, 1] });
            SubMenuItem tutorial = new SubMenuItem { Uid = "_tutorial", Text = "TUTORIAL" };
            tutorial.CheckBoxVisibility = System.Windows.Visibility.Visible;
            Add(panel, tutorial);
            Content = panel;
        }

        public event SubMenuItem.ClickItemEventHandler MenuItemClick
        {
            add { foreach (SubMenuItem item in MenuItems) item.Click += value; }
            remove { foreach (SubMenuItem item in MenuItems) item.Click -= value; }
        }

        public void SetLastPageDisplay(string text)
        {
            View.LastPageDisplay = text;
        }

        public void ClearLastPageDisplay()
        {
            View.LastPageDisplay = null;
        }

        private void Add(Panel panel, SubMenuItem item)
        {
            MenuItems.Add(item);
            panel.Children.Add(item);
        }
    }
}
