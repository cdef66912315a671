/*
 * Code-behind for a buy button control whose tooltip text and days-left text come from a
 * BuyItemView stored in its resources under "BuyItemViewDS". The constructor binds a tooltip text
 * block to a path on that view's ToolTipView, and ToolTipPath lets the page rebind it to a
 * different path later. Setting TextDaysLeft on the control is forwarded to the view through the
 * dependency property callback. BuyClick passes its handlers straight to the inner ButtonBuy, and
 * mouse enter and leave switch between the "BuyOpen" and "BuyClose" visual states.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Data;
using Client.Utils;
using Client.DataView;
using LocalizationLib;

namespace Client
{
	public partial class BuyItem : UserControl
	{
        #region Fields (1) 

        /// <summary>
        /// Kept so that ToolTipPath can read back the path currently in use; it is replaced on each
        /// rebind.
        /// </summary>
        Binding _toolTipBinding;

        #endregion Fields 

        #region Constructors (1) 

        public BuyItem()
		{
			this.InitializeComponent();
            // Stores the control's own content in LocalizedControl.ControlContentProperty right
            // after InitializeComponent, which has just created that content.
            this.SetValue(LocalizedControl.ControlContentProperty, this.Content);
            // Default tooltip path, read relative to View.ToolTipView; ToolTipPath can replace it.
            SetToolTipBinding("MicroPayementGameplan.LocalizedValue");
		}

        #endregion Constructors 

        #region Methods (3) 

        // Private Methods (3) 

        void SetToolTipBinding(string path)
        {
            // A new one-way Binding each time; SetBinding on the same TextProperty replaces the
            // earlier binding, so only the last path is active.
            _toolTipBinding = new Binding(path);
            _toolTipBinding.Mode = BindingMode.OneWay;
            // View reads from Resources, so this works only after InitializeComponent has loaded
            // "BuyItemViewDS"; the constructor keeps that order.
            _toolTipBinding.Source = View.ToolTipView;
            _toolTipTextBlock.SetBinding(TextBlock.TextProperty, _toolTipBinding);
        }

        private void ButtonBuyGameplan_MouseEnter(object sender, MouseEventArgs e)
        {
            // Both handlers hide TextBuy, so once the pointer has entered the button, that text
            // stays hidden after it leaves as well.
            VisualStateManager.GoToState(this,"BuyOpen", true);
            TextBuy.Visibility = System.Windows.Visibility.Hidden;
        }

        private void ButtonBuyGameplan_MouseLeave(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this,"BuyClose", true);
            TextBuy.Visibility = System.Windows.Visibility.Hidden;
        }

        #endregion Methods 



        #region attributs
        /// <summary>
        /// Default value null; each change runs OnTextDaysLeftChanged, which copies the new value
        /// onto the view model.
        /// </summary>
        public static readonly DependencyProperty TextDaysLeftProperty = DependencyProperty.Register("TextDaysLeft", typeof(LocalizedString), typeof(BuyItem), new PropertyMetadata(null, new PropertyChangedCallback(OnTextDaysLeftChanged)));

        #endregion attributs

        #region properties

        /// <summary>
        /// Handlers are attached to the inner ButtonBuy itself, so the sender they receive is that
        /// button, not this control.
        /// </summary>
        public event RoutedEventHandler BuyClick
        {
            add
            {
                this.ButtonBuy.Click += value;
            }
            remove
            {
                this.ButtonBuy.Click -= value;
            }
        }

        public BuyItemView View
        {
            get
            {
                // The "as" cast gives null if the resource is missing or has another type.
                return this.Resources["BuyItemViewDS"] as BuyItemView;
            }
        }

        public string TextTitle
        {
            get { return this._title.Text; }
            set { this._title.Text = value; }
        }

        public string Text_Buy
        {
            get { return this.TextBuy.Text; }
            set { this.TextBuy.Text = value; }
        }

        /// <summary>
        /// Get/set The number of days left
        /// </summary>
        public LocalizedString TextDaysLeft
        {
            get { return (LocalizedString)GetValue(TextDaysLeftProperty); }
            set { SetValue(TextDaysLeftProperty, value); }
        }

        /// <summary>
        /// intialize TextDaysLeft's value
        /// </summary>
        private static void OnTextDaysLeftChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // Skips the copy when the property is set on an object that is not a BuyItem.
            BuyItem me = o as BuyItem;
            if (me != null)
						me.View.TextDaysLeft = (LocalizedString)e.NewValue;
        }

        public string ToolTipPath
        {
            get 
            {
                // Gives "Default" only while no binding exists; otherwise it gives the binding's
                // current path string.
                return _toolTipBinding == null ? "Default" : _toolTipBinding.Path.Path;
            }
            set
            {
                SetToolTipBinding(value);
            }
        }
		#endregion properties
    }
}
