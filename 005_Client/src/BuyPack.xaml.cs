/*
 * Wraps a buy-pack button with a title, a button label and a tooltip whose text is bound one-way
 * to a property path on the shared ToolTipView instance. The constructor binds the tooltip to a
 * default path right away, and assigning ToolTipPath replaces that binding. Hovering the button
 * moves the control between the BuyPackOpen and BuyPackClose visual states, and clicks reach
 * callers through BuyPackClick.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Client.DataView;
using LocalizationLib;


namespace Client {
    public partial class BuyPack : UserControl {

        Binding _toolTipBinding;
        /// <summary>
        /// Handlers are attached directly to the inner button's Click event, so the sender they
        /// receive is that button, not this control.
        /// </summary>
        public event RoutedEventHandler BuyPackClick {
            add { ButtonBuyPack.Click += value; }
            remove { ButtonBuyPack.Click -= value; }
        }

        public string TextTitle {
            get { return this._title.Text; }
            set { this._title.Text = value; }
        }
        public string TextBuyPack {
            get { return this._textBuyPack.Text; }
            set { this._textBuyPack.Text = value; }
        }
        public string ToolTipPath {
            // Returns "Default" only while no binding exists; the constructor always creates one,
            // so after construction this returns the bound path.
            get {
                if (_toolTipBinding == null)
                    return "Default";
                return _toolTipBinding.Path.Path;
            }
            set {
                this.SetToolTipBinding(value);
            }
        }


        public BuyPack() {
            InitializeComponent();             
            this.SetValue(LocalizedControl.ControlContentProperty, this.Content);
            this.SetToolTipBinding("MicroPayementPackTactic.LocalizedValue");
        }
        private void SetToolTipBinding(string path) {
            _toolTipBinding = new Binding(path);
            _toolTipBinding.Mode = BindingMode.OneWay;
            _toolTipBinding.Source = ToolTipView.Instance;
            this._toolTipTextBlock.SetBinding(TextBlock.TextProperty, _toolTipBinding);
        }


        private void ButtonBuyPack_MouseEnter(object sender, MouseEventArgs e) {
            VisualStateManager.GoToState(this, "BuyPackOpen", true);
        }
        private void ButtonBuyPack_MouseLeave(object sender, MouseEventArgs e) {
            VisualStateManager.GoToState(this, "BuyPackClose", true);

        }
    }
}
