/*
 * View-model for the account screen: it carries the header text, the slot-purchase text and the
 * visibility of the new-character button for binding, and gives the shared shop, tooltip and
 * common view singletons to the same binding context. Setters for the three display values call
 * RaisePropertyChanged. The tooltip and common setters do not, so a replacement there only shows
 * up on the next read.
 */
using Client.DataView;
using System.Windows;
using Client.Utils;
using Server.Sql.Tool;
using DataBaseLite;

namespace Client
{
    public class AccountView : Client.DataView.DataView
    {
        #region fields

        /// <summary>
        /// Starts out as the shared singleton, so tooltip text bound through this view is the same
        /// object other views use.
        /// </summary>
        ToolTipView _toolTipView = ToolTipView.Instance;
        CommonView _commonView = CommonView.Instance;
        Visibility _buttonNewCharacterVisibility;
        LocalizedString _buySlots;
        LocalizedString _headerText;

        #endregion fields


        #region properties

        public Client.DataView.ShopView ShopData { get; private set; }

        public Client.DataView.ToolTipView ToolTipView
        {
            get { return _toolTipView; }
            set { _toolTipView = value; }
        }

        /// <summary>
        /// ShopData has a private setter, so after construction it always points to the shop
        /// singleton.
        /// </summary>
        public AccountView()
        {
            ShopData = Client.DataView.ShopView.Instance;
        }

        public CommonView CommonView
        {
            get { return _commonView; }
            set { _commonView = value; }
        }

        public Visibility ButtonNewCharacterVisibility
        {
            get { return _buttonNewCharacterVisibility; }
            set { _buttonNewCharacterVisibility = value; RaisePropertyChanged("ButtonNewCharacterVisibility"); }
        }

        public LocalizedString BuySlots
        {
            get { return _buySlots; }
            set { _buySlots = value; RaisePropertyChanged("BuySlots"); }
        }

        public LocalizedString HeaderText
        {
            get { return _headerText; }
            set { _headerText = value; RaisePropertyChanged("HeaderText"); }
        }
        #endregion properties



    }
}
