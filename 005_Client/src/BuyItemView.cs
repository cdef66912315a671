/*
 * Binding source for BuyItem: it holds the days-left text and a price and calls
 * RaisePropertyChanged when either changes. The tooltip view starts as the shared singleton and
 * can be replaced without a notification.
 */
using Client.DataView;
using Client.Utils;
using System.Windows;

namespace Client
{
    public class BuyItemView : Client.DataView.DataView
    {
        #region fields

        /// <summary>
        /// Filled from BuyItem.TextDaysLeft through that control's property-changed callback.
        /// </summary>
        LocalizedString _textDaysLeft;
		/// <summary>
		/// Unsigned, so a price cannot be negative; the default is 0.
		/// </summary>
		uint _price;

        #endregion fields

        #region properties
        ToolTipView _toolTipView = ToolTipView.Instance;
        public ToolTipView ToolTipView
        {
            get { return _toolTipView; }
            set { _toolTipView = value; }
        }

        /// <summary>
        /// Get/set the text which shows how many days left
        /// </summary>
        public LocalizedString TextDaysLeft
        {
            get { return _textDaysLeft; }
            set
            {
                _textDaysLeft = value;
                RaisePropertyChanged("TextDaysLeft");
            }
        }
				public uint Price
				{
					get { return _price; }
					set { _price = value; RaisePropertyChanged("Price"); }
				}
        #endregion properties
    }
}
