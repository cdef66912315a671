using System.Windows;
using System.Windows.Controls;
using Client.Utils;

namespace Client
{
    /// <summary>
    /// The main menu bar over the pages (Page.xaml): one button per section, raising the section's
    /// transition on the page shown, and one button per menu slot (Menu1 to Menu6) of the last page
    /// shown, labelled with the slot's page and raising that slot's transition. It marks the menu
    /// and sub-menu button of the page being shown.
    /// </summary>
    public class MenuPageTransitionSolo : UserControl
    {
        private static readonly FootUsPage.TransitionType[] Sections =
        {
            FootUsPage.TransitionType.Team, FootUsPage.TransitionType.Roster, FootUsPage.TransitionType.Field,
            FootUsPage.TransitionType.League, FootUsPage.TransitionType.Standings, FootUsPage.TransitionType.Schedule,
            FootUsPage.TransitionType.Stats
        };
        private static readonly string[] SectionIds =
        {
            "MENU_TEAM", "MENU_ROSTER", "MENU_TRAINING", "MENU_LEAGUE_INFOS", "MENU_STANDINGS", "MENU_SCHEDULE", "MENU_LEAGUE_STAT"
        };
        private static readonly FootUsPage.TransitionType[] Slots =
        {
            FootUsPage.TransitionType.Menu1, FootUsPage.TransitionType.Menu2, FootUsPage.TransitionType.Menu3,
            FootUsPage.TransitionType.Menu4, FootUsPage.TransitionType.Menu5, FootUsPage.TransitionType.Menu6
        };

        private readonly string[] _lastNames = new string[6];
        private readonly Button[] _slotButtons = new Button[6];
        private readonly Button[] _sectionButtons = new Button[Sections.Length];

        public string SelectedMenu { get; private set; }
        public int SelectedSubMenu { get; private set; }

        public MenuPageTransitionSolo()
        {
            StackPanel sections = new StackPanel { Orientation = Orientation.Horizontal };
            for (int i = 0; i < Sections.Length; i++)
            {
                FootUsPage.TransitionType section = Sections[i];
                _sectionButtons[i] = new Button { Content = SectionIds[i], Tag = section.ToString(), Margin = new Thickness(2) };
                _sectionButtons[i].Click += (sender, e) => Transition(section);
                sections.Children.Add(_sectionButtons[i]);
            }
            StackPanel slots = new StackPanel { Orientation = Orientation.Horizontal };
            for (int i = 0; i < Slots.Length; i++)
            {
                FootUsPage.TransitionType slot = Slots[i];
                _slotButtons[i] = new Button { Margin = new Thickness(2), Visibility = Visibility.Collapsed };
                _slotButtons[i].Click += (sender, e) => Transition(slot);
                slots.Children.Add(_slotButtons[i]);
            }
            StackPanel panel = new StackPanel();
            panel.Children.Add(sections);
            panel.Children.Add(slots);
            Content = panel;
            NoMenuClicked();
        }

        private static void Transition(FootUsPage.TransitionType transition)
        {
            if (FootUsPage.CurrentPage != null)
                FootUsPage.CurrentPage.DoTransition(transition);
        }

        public void SwitchMenuButtonsState(string menu)
        {
            SelectedMenu = menu;
            SelectedSubMenu = 0;
            foreach (Button button in _sectionButtons)
                button.FontWeight = (string)button.Tag == menu ? FontWeights.Bold : FontWeights.Normal;
            foreach (Button button in _slotButtons)
                button.FontWeight = FontWeights.Normal;
        }

        /// <summary>
        /// Marks slot subMenu (1 to 6) of the section.
        /// </summary>
        public void SwitchSubMenuButtonsState(int subMenu)
        {
            SelectedSubMenu = subMenu;
            for (int i = 0; i < _slotButtons.Length; i++)
                _slotButtons[i].FontWeight = i + 1 == subMenu ? FontWeights.Bold : FontWeights.Normal;
        }

        public void NoMenuClicked()
        {
            SwitchMenuButtonsState("None");
        }

        public void SetLastPageShowned(string nameMenu1, string nameMenu2, string nameMenu3,
            string nameMenu4, string nameMenu5, string nameMenu6)
        {
            string[] names = { nameMenu1, nameMenu2, nameMenu3, nameMenu4, nameMenu5, nameMenu6 };
            names.CopyTo(_lastNames, 0);
            SetLastPageShowned();
        }

        /// <summary>
        /// Labels the slots again, as after a language change; a slot with no page is hidden.
        /// </summary>
        public void SetLastPageShowned()
        {
            for (int i = 0; i < _lastNames.Length; i++)
            {
                string name = _lastNames[i];
                _slotButtons[i].Visibility = string.IsNullOrEmpty(name) ? Visibility.Collapsed : Visibility.Visible;
                _slotButtons[i].Content = string.IsNullOrEmpty(name) ? string.Empty : new LocalizedString(MenuFlat.GetID(name), false).LocalizedValue;
            }
            foreach (Button button in _sectionButtons)
                button.Content = new LocalizedString(SectionIds[System.Array.IndexOf(_sectionButtons, button)], false).LocalizedValue;
        }
    }
}
