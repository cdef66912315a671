using System.Collections.ObjectModel;
using Client.Utils;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>
    /// View model of ShortList: the players given to the scouts, one row each, and whether the
    /// short list's extra slots are bought and for how many days.
    /// </summary>
    public class ShortListView : DataView
    {
        private bool _isSlotsPurchased;
        private uint _daysLeft;

        public ObservableCollection<ScoutShortListRow> ScoutRows { get; private set; }

        public ShortListView()
        {
            ScoutRows = new ObservableCollection<ScoutShortListRow>();
        }

        public bool IsSlotsPurchased
        {
            get { return _isSlotsPurchased; }
            private set { _isSlotsPurchased = value; RaisePropertyChanged("IsSlotsPurchased"); }
        }

        public uint ScoutsDayLeft
        {
            get { return _daysLeft; }
            private set { _daysLeft = value; RaisePropertyChanged("ScoutsDayLeft"); }
        }

        public void GotPurchase(SqlPurchase purchase)
        {
            IsSlotsPurchased = purchase != null;
            ScoutsDayLeft = purchase == null ? 0 : ShopView.Instance.GetDaysLeft(purchase);
        }

        /// <summary>Gives a row's scout the player chosen in its list.</summary>
        public void UpdateGridRow(ScoutShortListRow row, SqlPlayer player, int index)
        {
            if (row != null)
                row.Player = player;
        }
    }
}
