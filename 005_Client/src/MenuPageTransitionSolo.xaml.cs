using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Client.Utils;

namespace Client
{
    /// <summary>One button of the menu bar: its transition, label, weight and visibility.</summary>
    public class TransitionButtonView : Client.DataView.DataView
    {
        private string _label;
        private FontWeight _weight = FontWeights.Normal;
        private Visibility _visibility = Visibility.Visible;

        public FootUsPage.TransitionType Transition { get; private set; }

        public TransitionButtonView(FootUsPage.TransitionType transition)
        {
            Transition = transition;
        }

        public string Label
        {
            get { return _label; }
            set { _label = value; RaisePropertyChanged("Label"); }
        }

        public FontWeight Weight
        {
            get { return _weight; }
            set { _weight = value; RaisePropertyChanged("Weight"); }
        }

        public Visibility Visibility
        {
            get { return _visibility; }
            set { _visibility = value; RaisePropertyChanged("Visibility"); }
        }
    }

    /// <summary>
    /// The section buttons and the menu slot buttons of the last page shown, with the section
    /// and slot marked.
    /// </summary>
    public class MenuPageTransitionSoloView : Client.DataView.DataView
    {
        private static readonly FootUsPage.TransitionType[] SectionTransitions =
        {
            FootUsPage.TransitionType.Team, FootUsPage.TransitionType.Roster, FootUsPage.TransitionType.Field,
            FootUsPage.TransitionType.League, FootUsPage.TransitionType.Standings, FootUsPage.TransitionType.Schedule,
            FootUsPage.TransitionType.Stats
        };
        private static readonly string[] SectionIds =
        {
            "MENU_TEAM", "MENU_ROSTER", "MENU_TRAINING", "MENU_LEAGUE_INFOS", "MENU_STANDINGS", "MENU_SCHEDULE", "MENU_LEAGUE_STAT"
        };
        private static readonly FootUsPage.TransitionType[] SlotTransitions =
        {
            FootUsPage.TransitionType.Menu1, FootUsPage.TransitionType.Menu2, FootUsPage.TransitionType.Menu3,
            FootUsPage.TransitionType.Menu4, FootUsPage.TransitionType.Menu5, FootUsPage.TransitionType.Menu6
        };

        private readonly string[] _lastNames = new string[6];

        public ObservableCollection<TransitionButtonView> Sections { get; private set; }
        public ObservableCollection<TransitionButtonView> Slots { get; private set; }

        public string SelectedMenu { get; private set; }
        public int SelectedSubMenu { get; private set; }

        public MenuPageTransitionSoloView()
        {
            Sections = new ObservableCollection<TransitionButtonView>();
            for (int i = 0; i < SectionTransitions.Length; i++)
                Sections.Add(new TransitionButtonView(SectionTransitions[i]) { Label = SectionIds[i] });
            Slots = new ObservableCollection<TransitionButtonView>();
            foreach (FootUsPage.TransitionType slot in SlotTransitions)
                Slots.Add(new TransitionButtonView(slot) { Visibility = Visibility.Collapsed });
            SwitchMenuButtonsState("None");
        }

        /// <summary>
        /// Marks the section named menu (a section's transition name, or "None").
        /// </summary>
        public void SwitchMenuButtonsState(string menu)
        {
            SelectedMenu = menu;
            SelectedSubMenu = 0;
            foreach (TransitionButtonView section in Sections)
                section.Weight = section.Transition.ToString() == menu ? FontWeights.Bold : FontWeights.Normal;
            foreach (TransitionButtonView slot in Slots)
                slot.Weight = FontWeights.Normal;
        }

        /// <summary>
        /// Marks slot subMenu (1 to 6) of the section.
        /// </summary>
        public void SwitchSubMenuButtonsState(int subMenu)
        {
            SelectedSubMenu = subMenu;
            for (int i = 0; i < Slots.Count; i++)
                Slots[i].Weight = i + 1 == subMenu ? FontWeights.Bold : FontWeights.Normal;
        }

        public void SetLastPageShowned(string[] names)
        {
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
                Slots[i].Visibility = string.IsNullOrEmpty(name) ? Visibility.Collapsed : Visibility.Visible;
                Slots[i].Label = string.IsNullOrEmpty(name) ? string.Empty : new LocalizedString(MenuFlat.GetID(name), false).LocalizedValue;
            }
            for (int i = 0; i < Sections.Count; i++)
                Sections[i].Label = new LocalizedString(SectionIds[i], false).LocalizedValue;
        }
    }

    /// <summary>
    /// The main menu bar over the pages (Page.xaml): one button per section, raising the section's
    /// transition on the page shown, and one button per menu slot (Menu1 to Menu6) of the last page
    /// shown, labelled with the slot's page and raising that slot's transition. It marks the menu
    /// and sub-menu button of the page being shown.
    /// </summary>
    public partial class MenuPageTransitionSolo : UserControl
    {
        public MenuPageTransitionSoloView View
        {
            get { return Resources["MenuPageTransitionSoloViewDS"] as MenuPageTransitionSoloView; }
        }

        public string SelectedMenu { get { return View.SelectedMenu; } }
        public int SelectedSubMenu { get { return View.SelectedSubMenu; } }

        public MenuPageTransitionSolo()
        {
            InitializeComponent();
        }

        private void OnTransitionClick(object sender, RoutedEventArgs e)
        {
            TransitionButtonView button = ((FrameworkElement)sender).DataContext as TransitionButtonView;
            if (FootUsPage.CurrentPage != null)
                FootUsPage.CurrentPage.DoTransition(button.Transition);
        }

        public void SwitchMenuButtonsState(string menu)
        {
            View.SwitchMenuButtonsState(menu);
        }

        /// <summary>
        /// Marks slot subMenu (1 to 6) of the section.
        /// </summary>
        public void SwitchSubMenuButtonsState(int subMenu)
        {
            View.SwitchSubMenuButtonsState(subMenu);
        }

        public void NoMenuClicked()
        {
            View.SwitchMenuButtonsState("None");
        }

        public void SetLastPageShowned(string nameMenu1, string nameMenu2, string nameMenu3,
            string nameMenu4, string nameMenu5, string nameMenu6)
        {
            View.SetLastPageShowned(new[] { nameMenu1, nameMenu2, nameMenu3, nameMenu4, nameMenu5, nameMenu6 });
        }

        /// <summary>
        /// Labels the slots again, as after a language change.
        /// </summary>
        public void SetLastPageShowned()
        {
            View.SetLastPageShowned();
        }
    }
}
