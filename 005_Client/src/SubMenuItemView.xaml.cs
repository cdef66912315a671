/*
 * Holds the observable list of child SubMenuItems that a SubMenuItem reads from its resources and
 * watches for additions and removals.
 */
using System.Collections.ObjectModel;
using Client.DataView;

namespace Client
{
    public class SubMenuItemView : Client.DataView.DataView
    {
        private ObservableCollection<SubMenuItem> _Items = new ObservableCollection<SubMenuItem>();
        public ObservableCollection<SubMenuItem> Items
        {
            get { return _Items; }
            set { _Items = value; RaisePropertyChanged("Items"); }
        }
    }
}
