/*
 * Shows a small icon telling why a player is unavailable, with an optional duration. Init
 * collapses the control for Undefined. For any other reason it passes the duration and reason to
 * the PlayerSummaryPictoView in its resources and then makes the control visible, so the view has
 * its image and text before it appears.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Client {
	public partial class PlayerSummaryPicto : UserControl {
        public PlayerSummaryPictoView View {
            get { return this.Resources["PlayerSummaryPictoViewDS"] as PlayerSummaryPictoView; }
        }

        #region not Available picto
        public enum NotAvailable {
            Undefined = 0,
            Injury = 1,
            TimeOff = 2,
            Suspension = 3,
            LowAffinity = 4,
            NoSignature = 5
        }

        public void Init(PlayerSummaryPicto.NotAvailable na) {
            Init(na, 0);
        }

        public void Init(PlayerSummaryPicto.NotAvailable na, float duration) {
            if (na == PlayerSummaryPicto.NotAvailable.Undefined) {
                this.Visibility = Visibility.Collapsed;
                return;
            }
            View.Duration = duration;
            View.NotAvailable = na;
            this.Visibility = Visibility.Visible;
        }
        #endregion

        public PlayerSummaryPicto() : base() {
            this.InitializeComponent();
            
            // The control starts hidden until a caller passes a real reason.
            this.Init(NotAvailable.Undefined);
           
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            VisualStateManager.GoToState(this, "Normal1", true);
        }
    }
}
