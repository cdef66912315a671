using System.Windows;
using Localization = LocalizationLib.Localization;

namespace Client.DataView
{
    /// <summary>What the confirmation box shows: the purchase, and whether it can be bought.</summary>
    public class PopupConfirmPurchaseView : DataView
    {
        private string _text;
        private bool _canConfirm;

        public string Text
        {
            get { return _text; }
            set { _text = value; RaisePropertyChanged("Text"); }
        }

        public bool CanConfirm
        {
            get { return _canConfirm; }
            set { _canConfirm = value; RaisePropertyChanged("CanConfirm"); }
        }
    }

    /// <summary>
    /// The purchase confirmation box (ShopView): what is bought, its price and how long it
    /// lasts, or that it is already owned, with Yes and No.
    /// </summary>
    public partial class PopupConfirmPurchase : DialUserControl
    {
        public enum ConfirmResult { Yes, No }

        public delegate void ConfirmHandler(ConfirmResult result);

        private ConfirmHandler _handler;
        private DialBox.DialBoxChoice _cancel;

        public PopupConfirmPurchaseView View
        {
            get { return Resources["PopupConfirmPurchaseViewDS"] as PopupConfirmPurchaseView; }
        }

        /// <summary>Set by the DialBox: closes the box and gives the page back.</summary>
        public override DialBox.DialBoxChoice Cancel
        {
            set { _cancel = value; }
        }

        public PopupConfirmPurchase()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        public void Show(uint price, uint delay, string summary, bool alreadyPurchased, ConfirmHandler handler)
        {
            _handler = handler;
            // Yes and No in the language shown now.
            Localization.LocalizeTraversal(this);
            // The summary is a localization key, read in the language shown now.
            string text = Localization.FormatString(summary);
            View.Text = alreadyPurchased ? text : text + " : " + price + " µ (" + delay + ")";
            View.CanConfirm = !alreadyPurchased;
        }

        private void OnYes(object sender, RoutedEventArgs e)
        {
            Answer(ConfirmResult.Yes);
        }

        private void OnNo(object sender, RoutedEventArgs e)
        {
            Answer(ConfirmResult.No);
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
