/*
 * A WPF control whose CurrentStatus dependency property pushes each new value, as the enum
 * member's name, into the Status ID of the view object kept in its resources under
 * "PlayerStatusViewDS".
 */
using System.Windows;
using System.Windows.Controls;

using Tool;

using Client.DataView;



namespace Client
{
    public partial class PlayerStatus : UserControl
    {
        /// <summary>
        /// The default IsAvailable does not raise the change callback, so the view's ID is only
        /// written after a value is set.
        /// </summary>
        public static readonly DependencyProperty CurrentStatusProperty = DependencyProperty.Register("CurrentStatus", typeof(Status), typeof(PlayerStatus), new PropertyMetadata(Status.IsAvailable, OnCurrentStatusChanged));

        #region Properties
        public DataView.PlayerStatusView View
        {
            get { return Resources["PlayerStatusViewDS"] as DataView.PlayerStatusView; }
        }

        public Status CurrentStatus
        {
            get { return (Status)GetValue(CurrentStatusProperty); }
            set { SetValue(CurrentStatusProperty, value); }
        }
        #endregion

		private static void OnCurrentStatusChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            PlayerStatus ps = o as PlayerStatus;
            if (ps != null)
            {
                Status o2 = (Status)(e.NewValue);
                // Setting IsInjured, for example, stores the text "IsInjured".
                ps.View.Status.ID = o2.ToString();
            }
        }

        public PlayerStatus()
        {
            InitializeComponent();
        }


        public enum Status
        {
            IsAvailable,
            IsInTransfert,
            IsInjured,
            IsInactive
        }
    }
}
