/*
 * Drives the flat navigation menu. It keeps each submenu's highlighted entry and a breadcrumb of
 * up to three menu levels in step with the page being shown, and turns header clicks into page
 * transitions. SetLastPageShowned is the entry point: it marks the matching item in every
 * SubMenuFlat child, then converts page names into localization keys through GetID and stores them
 * on the MenuFlatView held in the control's resources. Item clicks from all submenus are exposed
 * through a single ItemClick event, and the home menu's tutorial entry toggles its own check box.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace Client
{
	/// <summary>
	/// Interaction logic for MenuFlat.xaml
	/// </summary>
	public partial class MenuFlat : UserControl
	{
		#region SubMenuDisplay
		private const string COOKIEKEYTUTO = "Tutorial";
		private const int COOKIEDAYS = 30;

		private Client.Utils.CookieHandler cookieHandler;

		#endregion

        /// <summary>
        /// Home menu entry whose Uid is "_tutorial"; its check box click and item click are wired
        /// in the constructor.
        /// </summary>
        private SubMenuItem _tutorialItem;

        /// <summary>
        /// Updated by TestSubmenuItem with the last submenu and item that matched the displayed
        /// page.
        /// </summary>
        private SubMenuItem _lastItemClicked;
        private SubMenuFlat _lastMenuClicked;

        /// <summary>
        /// Adding or removing a handler forwards it to every child of _subMenuContainer whose exact
        /// type is SubMenuFlat. Children of other types, including subclasses, are skipped, and
        /// submenus added later do not get handlers that were attached earlier.
        /// </summary>
        public event SubMenuItem.ClickItemEventHandler ItemClick
        {
            add
            {
                foreach (var subMenu in _subMenuContainer.Children)
                {
                    if (subMenu.GetType() == typeof(SubMenuFlat))
                    {
                        var sm = subMenu as SubMenuFlat;
                        sm.MenuItemClick += value;
                    }
                }
            }
            remove
            {
                foreach (var subMenu in _subMenuContainer.Children)
                {
                    if (subMenu.GetType() == typeof(SubMenuFlat))
                    {
                        var sm = subMenu as SubMenuFlat;
                        sm.MenuItemClick -= value;
                    }
                }
            }
        }

        public MenuFlatView View
        {
            // Reads the view from the resource dictionary on every access; the cast yields null if
            // that resource is not a MenuFlatView.
            get { return this.Resources["MenuFlatViewDS"] as MenuFlatView; }
        }

		#region Constructor
        public MenuFlat()
        {
            InitializeComponent();
                this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty,this.Content);

            // Construction relies on the home menu containing an item with this Uid. Both the
            // check box click and the item click end in ManageCooKie.
            _tutorialItem = _homeMenu.View.MenuItems.FirstOrDefault((subMenuItem) => { return subMenuItem.Uid == "_tutorial"; });
            _tutorialItem.CheckBoxTuto.Click += CheckBoxTuto_Click;
            _tutorialItem.Click += TutorialItem_Click;

            // The cookie handler is created only at run time, never in a designer, so it stays
            // null in design mode.
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject())) {
                
                this.cookieHandler = new Client.Utils.CookieHandler(COOKIEDAYS);
            }
        }
		
		#endregion
        /// <summary>
        /// Maps a page name to the localization key shown in the breadcrumb. Several pages share a
        /// key; for example, pageTeamNews and pageTeam both give MENU_TEAM. A few, such as
        /// pageHome, give the literal key EMPTY, and any unknown name gives an empty string.
        /// </summary>
        public static string GetID(string pageName)
        {                        
            switch (pageName)
            {
                case "pageGamePlan":
                    return "MENU_GAMEPLAN";             
                case "pageGamePlanOffensive":
                    return "MENU_GAMEPLAN_OFFENSE";
                case "pageGamePlanSpecial":
                    return "MENU_GAMEPLAN_SPECIAL";
                case "pageRosterMyTeam": 
                    return "MENU_ROSTER";
                case "pageRosterMyTeam2":
                    return "MENU_ROSTER_DEFENSE";
                case "pageRosterMyTeam3":
                    return "MENU_ROSTER_SPECIAL";
                case "pageScoutPlayers":
                    return "MENU_SCOUT";
                case "pageTeamNews":
                    return "MENU_TEAM";
                case "pageBudget":
                    return "MENU_BUDGET";
                case "pageClubStatistics":
                    return "MENU_CLUB_STATISTICS";
                case "pagePhilosophie":
                    return "MENU_PHILOSOPHY";
                case "pageDepthChartMyTeam":
                case "pageDepthChartAllTeam":
                    return "MENU_DEPTHCHART";
                case "pageFaq":
                    return "MENU_FAQ";
                case "pageShortList":
                    return "MENU_SHORTLIST";
                case "pageTraining":
                    return "MENU_TRAINING";
                case "pageShop":
                    return "MENU_BOUTIQUE";
                case "pageTeam":
                    return "MENU_TEAM";
                case "pageCalendarLeague":
                    return "MENU_SCHEDULE";
                case "pageSalaries":
                    return "MENU_FINANCES";
                case "pageSearchPlayers":
                    return "MENU_RECRUTEMENT";
                case "pageDraftPlayerList":
                    return "MENU_DRAFT";
                case "pageRosterAllTeam":
                    return "MENU_LEAGUE_EQUIPES";
                case "pageNews":
                    return "MENU_LEAGUE_INFOS";
                case "pageLeaders":
                    return "MENU_LEAGUE_STAT";
                case "pageChampions":
                    return "MENU_CHAMPIONS";
                case "pageMailPage":
                    return "Mail"; 
                case "pageReplay": 
                    return "Replay";
                case "pageLeagueStat": 
                    return "MENU_STATTEAMS"; 
                case "pageCalendarInfo": 
                    return "MENU_SCHEDULE_LEAGUE";
                case "pageCalendarTeam":
                    return "MENU_SCHEDULE_TEAM";
                case "pageInjuriesLeague": 
                    return "MENU_INJURIES"; 
                case "pageInjuriesTeam":
                    return "MENU_INJURIES";
                case "pageLeagueTransactions":
                    return "MENU_TRANSACTIONS"; 
                case "pageTrans_InjuriesMyTeam":
                case "pageTrans_InjuriesAllTeam":
                    return "MENU_TRANS_INJURIES";
                case "pageStatTeams": 
                    return "MENU_STATTEAMS";
                case "pageStatGeneral":
                    return "MAIN_STATISTICS";
                case "pageComparaison": 
                    return "MENU_COMPARISON"; 
                case "pageDraftShortList":
                    return "MENU_DRAFTLIST";
                case "pageDraftRecap":
                    return "MENU_RECAP";
                case "pageNextTurn":
                    return "MENU_NEXT_TURN";
                case "pageMatchDetails":
                    return "MatchDetails";
                case "pageStanding":
                    return "MENU_STANDINGS";
                case "pagePlaybookOffensive":
                    return "MENU_OFFENSE";
                case "pagePlaybookDefensive":
                    return "MENU_DEFENSE";
                case "accountCreation":
                    return "EMPTY";
                case "accountProfile":
                    return "MENU_MYACCOUNT";
                case "charactersProfile":
                    return "EMPTY";
                case "pageHandlerCreation":
                    return "EMPTY";
                case "pagePurchases":
                    return "MENU_BUY";
				case "pageHome":
					return "EMPTY";
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Each submenu is scanned across its items and their nested items. Every match records the
        /// submenu and item and sets that submenu's display text, and a submenu with no match
        /// clears it. If several items share the page name, the last one scanned is left in
        /// _lastMenuClicked and _lastItemClicked.
        /// </summary>
        public void SetLastPageShowned(string pageName,
            string nameMenu1, string nameMenu2,string nameMenu3)
        {
            foreach (var subMenu in _subMenuContainer.Children)
            {
                if (subMenu.GetType() == typeof(SubMenuFlat))
                {
                    var menu = subMenu as SubMenuFlat;
                    bool Found = false;
                    foreach (var item in menu.MenuItems)
                    {
                        if (TestSubmenuItem(pageName, menu, item))
                            Found = true;
                        foreach (var subitem in item.Items)
                            if (TestSubmenuItem(pageName, menu, subitem))
                                Found = true;
                    }
                    if (!Found)
                        menu.ClearLastPageDisplay();
                }                
            }

            // An empty menu name stores null, which makes the matching MenuNVisible property
            // report Collapsed. For example, ("pageBudget", "pageTeam", "", "") shows MENU_BUDGET
            // as the current page and MENU_TEAM as the first menu, and hides the second and third.
            View.CurrentPageName = new Client.Utils.LocalizedString(GetID(pageName), false);
            View.Menu1PageName = nameMenu1 != string.Empty ?
                new Client.Utils.LocalizedString(GetID(nameMenu1), false) : null;
            View.Menu2PageName = nameMenu2 != string.Empty ?
                new Client.Utils.LocalizedString(GetID(nameMenu2), false) : null;
            View.Menu3PageName = nameMenu3 != string.Empty ?
                new Client.Utils.LocalizedString(GetID(nameMenu3), false) : null;
        }

        /// <summary>
        /// Returns true when the item's PageName equals pageName exactly, using a case-sensitive
        /// ordinal compare. In that case it records the item as last clicked and passes its Text to
        /// the submenu.
        /// </summary>
        private bool TestSubmenuItem(string pageName,SubMenuFlat subMenu,SubMenuItem subMenuItem)
        {
            if (subMenuItem.PageName == pageName)
            {                
                _lastMenuClicked = subMenu;
                _lastItemClicked = subMenuItem;
                subMenu.SetLastPageDisplay(subMenuItem.Text);               
                return true;
            }
            return false;
        }
      
        #region Event handling

        private void OnForumClick(object sender, SubMenuItem.ClickItemEventArgs e)
        {
        }

        void TutorialItem_Click(object sender, SubMenuItem.ClickItemEventArgs e)
        {
			// Clicking the entry itself sets the check box to the opposite of its current state,
			// so the item and the box toggle the same value.
			_tutorialItem.SetCheckBox(!_tutorialItem.CheckBoxTuto.IsChecked.Value) ;
            this.ManageCooKie(); 
        }

        private void CheckBoxTuto_Click(object sender, RoutedEventArgs e)
        {
            this.ManageCooKie(); 
        }
        private void ManageCooKie() {
			
			DesignerProperties.GetIsInDesignMode(new DependencyObject());
		
		}

        private void OnTitleClick(object sender, RoutedEventArgs e)
        {
			// Clicking the title hides the shop through the shared Identifier instance.
			Client.Utils.Identifier.Instance.Shop.HideShop();
        }

		private void OnHomeClicked(object sender, RoutedEventArgs e)
        {
            // The header buttons only ask the current page to run a transition; Home and Menu1 to
            // Menu3 each map to their own TransitionType.
            FootUsPage.CurrentPage.DoTransition(FootUsPage.TransitionType.Home);
        }

        private void OnMenu1Clicked(object sender, RoutedEventArgs e)
        {
            FootUsPage.CurrentPage.DoTransition(FootUsPage.TransitionType.Menu1);
        }

        private void OnMenu2Clicked(object sender, RoutedEventArgs e)
        {
            FootUsPage.CurrentPage.DoTransition(FootUsPage.TransitionType.Menu2);
        }

        private void OnMenu3Clicked(object sender, RoutedEventArgs e)
        {
            FootUsPage.CurrentPage.DoTransition(FootUsPage.TransitionType.Menu3);
        }

        #endregion
    }
}
