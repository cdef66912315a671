/*
 * Backs the menu breadcrumb. It holds the localized name of the current page and of up to three
 * parent menus, and derives from each parent name whether its button is shown. The owning control
 * fills these through its resource instance, and the Visible properties are computed on read
 * rather than stored.
 */
using System.Windows;

using Client.DataView;

namespace Client {
    public class MenuFlatView : Client.DataView.DataView {

        #region Local is

        Client.Utils.LocalizedString _currentPageName;
        Client.Utils.LocalizedString _menu1PageName;
        Client.Utils.LocalizedString _menu2PageName;
        Client.Utils.LocalizedString _menu3PageName;

        #endregion

        public Client.Utils.LocalizedString CurrentPageName {
            get { return this._currentPageName; }
            set { this._currentPageName = value; RaisePropertyChanged("CurrentPageName"); }
        }

        public Client.Utils.LocalizedString Menu1PageName {
            get { return this._menu1PageName; }
            // Raises Menu1Visible as well as the name, because that visibility is computed from
            // this field and has no setter of its own to announce a change.
            set { this._menu1PageName = value; RaisePropertyChanged("Menu1Visible"); RaisePropertyChanged("Menu1PageName"); }
        }

        public Client.Utils.LocalizedString Menu2PageName {
            get { return this._menu2PageName; }
            set { this._menu2PageName = value; RaisePropertyChanged("Menu2Visible"); RaisePropertyChanged("Menu2PageName"); }
        }

        public Client.Utils.LocalizedString Menu3PageName {
            get { return this._menu3PageName; }
            set { this._menu3PageName = value; RaisePropertyChanged("Menu3Visible"); RaisePropertyChanged("Menu3PageName"); }
        }

        public Visibility Menu1Visible {
            get {
                // A null name collapses the button; any non-null value shows it, even one built
                // from an empty key.
                if (this._menu1PageName == null)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        public Visibility Menu2Visible {
            get {
                if (this._menu2PageName == null)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        public Visibility Menu3Visible {
            get {
                if (this._menu3PageName == null)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }
    }
}
