/*
 * A login password box. It passes typed passwords and connection clicks to an AccountCreationView
 * taken from its resources, and raises AccessGranted when that view reports IsAccessGranted as
 * true. Hover handlers move the control and the hovered element between the MouseIn and MouseOut
 * visual states.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Tool.Championship;
using DataBaseLite.Handler;
using Server.Sql;
using Client.DataView;
using System.ComponentModel;
using Client.Utils;

namespace Client
{
    public partial class Password_box : UserControl
    {
        /// <summary>
        /// Raised with this control as sender whenever a change notification for IsAccessGranted
        /// arrives while the value is true; it is not raised when the value becomes false.
        /// </summary>
        public event RoutedEventHandler AccessGranted;

        public AccountCreationView View
        {
            get
            {
                return Resources["AccountCreationViewDS"] as AccountCreationView;
            }            
        }

        public Password_box()
        {
            InitializeComponent();

            // Subscribed after InitializeComponent, since the view is created from the XAML
            // resources there.
            View.PropertyChanged += View_PropertyChanged;
            ConnectionButton.Click += new RoutedEventHandler(ConnectionButton_Click);
        }

        void View_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsAccessGranted")
            {
                if (View.IsAccessGranted && AccessGranted != null)
                {
                    AccessGranted(this, new RoutedEventArgs());
                }
            }
        }

        private void ConnectionButton_Click(object sender, RoutedEventArgs e)
        {
            View.LaunchConnection();
        }

        private void OnPassWordChanged(object sender, RoutedEventArgs e)
        {
            // PasswordBox.Password is not a bindable dependency property, so its text is copied
            // into the view on every change.
            View.Password = PasswordConnection.Password;
        }

        #region "snippet animation"

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "MouseIn", true);
            VisualStateManager.GoToState(sender as Control, "MouseIn", true);
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "MouseOut", true);
            VisualStateManager.GoToState(sender as Control, "MouseOut", true);
        }
        #endregion
    }
}
