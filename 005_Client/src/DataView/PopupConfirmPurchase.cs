using System.Windows.Controls;
using LocalizationLib;

namespace Client.DataView
{
    /// <summary>
    /// The purchase confirmation box (ShopView): what is bought, its price and how long it
    /// lasts, or that it is already owned, with Yes and No.
    /// </summary>
    public class PopupConfirmPurchase : DialUserControl
    {
        public enum ConfirmResult { Yes, No }

        public delegate void ConfirmHandler(ConfirmResult result);

        private readonly TextBlock _text = new TextBlock();
        private readonly Button _yes = new Button();
        private readonly Button _no = new Button();
        private ConfirmHandler _handler;
        private DialBox.DialBoxChoice _cancel;

        /// <summary>Set by the DialBox: closes the box and gives the page back.</summary>
        public override DialBox.DialBoxChoice Cancel
        {
            set { _cancel = value; }
        }

        public PopupConfirmPurchase()
        {
            _yes.Click += (sender, e) => Answer(ConfirmResult.Yes);
            _no.Click += (sender, e) => Answer(ConfirmResult.No);
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal };
            buttons.Children.Add(_yes);
            buttons.Children.Add(_no);
            StackPanel panel = new StackPanel();
            panel.Children.Add(_text);
            panel.Children.Add(buttons);
            Content = panel;
        }

        public void Show(uint price, uint delay, string summary, bool alreadyPurchased, ConfirmHandler handler)
        {
            _handler = handler;
            // The texts are localization keys, read in the language shown now.
            _yes.Content = Localization.FormatString("YES");
            _no.Content = Localization.FormatString("NO");
            string text = Localization.FormatString(summary);
            _text.Text = alreadyPurchased ? text : text + " : " + price + " µ (" + delay + ")";
            _yes.IsEnabled = !alreadyPurchased;
        }

        private void Answer(ConfirmResult result)
        {
            // The box closes first, so a box the handler opens stays up.
            if (_cancel != null)
                _cancel();
            if (_handler != null)
                _handler(result);
        }
    }
}
