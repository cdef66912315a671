using System.Windows.Controls;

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
        private readonly Button _yes = new Button { Content = "YES" };
        private ConfirmHandler _handler;

        public PopupConfirmPurchase()
        {
            Button no = new Button { Content = "NO" };
            _yes.Click += (sender, e) => Answer(ConfirmResult.Yes);
            no.Click += (sender, e) => Answer(ConfirmResult.No);
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal };
            buttons.Children.Add(_yes);
            buttons.Children.Add(no);
            StackPanel panel = new StackPanel();
            panel.Children.Add(_text);
            panel.Children.Add(buttons);
            Content = panel;
        }

        public void Show(uint price, uint delay, string summary, bool alreadyPurchased, ConfirmHandler handler)
        {
            _handler = handler;
            _text.Text = alreadyPurchased ? summary : summary + " : " + price + " (" + delay + ")";
            _yes.IsEnabled = !alreadyPurchased;
        }

        private void Answer(ConfirmResult result)
        {
            if (_handler != null)
                _handler(result);
        }
    }
}
