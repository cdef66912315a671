using System.Collections.ObjectModel;
using System.Windows.Controls;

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
    public partial class SubMenuFlat : UserControl
    {
        public SubMenuFlatView View
        {
            get { return Resources["SubMenuFlatViewDS"] as SubMenuFlatView; }
        }

        public ObservableCollection<SubMenuItem> MenuItems
        {
            get { return View.MenuItems; }
        }

        public SubMenuFlat()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
            foreach (SubMenuItem item in LayoutRoot.Children)
                MenuItems.Add(item);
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
    }
}
