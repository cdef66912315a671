using System.Windows;
using System.Windows.Controls;
using Client.Utils;

namespace Client
{
    /// <summary>
    /// The main menu bar over the pages (Page.xaml): it keeps the page names of the six menu
    /// slots of the last page shown, shows them as the breadcrumb in the current language, and
    /// marks the menu and sub-menu button of the page being shown.
    /// </summary>
    public class MenuPageTransitionSolo : UserControl
    {
        private readonly string[] _lastNames = new string[6];
        private readonly TextBlock _breadcrumb = new TextBlock();

        public string SelectedMenu { get; private set; }
        public int SelectedSubMenu { get; private set; }

        public MenuPageTransitionSolo()
        {
            Content = _breadcrumb;
            NoMenuClicked();
        }

        public void SwitchMenuButtonsState(string menu)
        {
            SelectedMenu = menu;
            SelectedSubMenu = 0;
        }

        public void SwitchSubMenuButtonsState(int subMenu)
        {
            SelectedSubMenu = subMenu;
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
        /// Shows the last names again, as after a language change.
        /// </summary>
        public void SetLastPageShowned()
        {
            string text = string.Empty;
            foreach (string name in _lastNames)
            {
                if (!string.IsNullOrEmpty(name))
                    text += (text.Length > 0 ? " > " : string.Empty) + new LocalizedString(name.ToUpperInvariant(), false).LocalizedValue;
            }
            _breadcrumb.Text = text;
        }
    }
}
