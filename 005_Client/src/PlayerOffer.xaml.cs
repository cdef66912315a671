/*
 * A user control that shows whether a player has offers: the bindable OfferCount copies each new
 * value into the PlayerOfferView resource and switches between the "HasOffer" and "NoOffer" visual
 * states, while click handlers are forwarded to the inner button.
 */
using System.Windows;
using System.Windows.Controls;

using System.Windows.Media.Animation;
using System.Windows.Markup;
using Client.DataView;

namespace Client
	{
	public partial class PlayerOffer : UserControl
		{
        // A dependency property to make this button properties bindable in Data Views
        public static readonly DependencyProperty OfferCountProperty = DependencyProperty.Register("OfferCount", typeof(int), typeof(PlayerOffer),
            new PropertyMetadata(0, new PropertyChangedCallback(OnOfferCountChanged)));

        public int OfferCount
        {
            get { return (int)GetValue(OfferCountProperty); }
            set { SetValue(OfferCountProperty, value); }
        }

        /// <summary>
        /// Runs on each OfferCount change, so a count of 3 gives HasOffer, while 0 or a negative
        /// count gives NoOffer.
        /// </summary>
        private static void OnOfferCountChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            PlayerOffer bc = o as PlayerOffer;

            if (bc != null)
            {
                 bc.View.OfferCount = (int)e.NewValue;

                 if (bc.View.OfferCount > 0)
                     VisualStateManager.GoToState(bc, "HasOffer", true);
                 else
                     VisualStateManager.GoToState(bc, "NoOffer", true);
            }
        }

        public event RoutedEventHandler PlayerOfferClick
        {
            // Handlers attach to the inner button's Click, so the sender they receive is that
            // button.
            add { this._playerOfferButton.Click += value; }
            remove { this._playerOfferButton.Click -= value; }
        }

        public PlayerOfferView View
        {
            // Gives null if the resource under this key is not a PlayerOfferView.
            get { return (Resources["PlayerOfferViewDS"] as PlayerOfferView); }
        }

		public PlayerOffer()
			{
			InitializeComponent();
            // The change callback does not run for the default 0, so the starting state is set
            // here.
            VisualStateManager.GoToState(this, "NoOffer", true);
			}

        ~PlayerOffer()
        {
        }
		}
	}
