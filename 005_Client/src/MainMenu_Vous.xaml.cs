/*
 * A menu button control that exposes its inner button's Click subscriptions and text to outside
 * code, and switches between the MouseIn and MouseOut visual states as the pointer enters and
 * leaves the control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Client
{
    public partial class MainMenu_Vous : UserControl
    {
        /// <summary>
        /// Un événement pour savoir quand quelqu'un clic sur le bouton
        /// </summary>
        public event System.Windows.RoutedEventHandler MainButtonClick
        {
            // Handlers are attached directly to the inner button, so the sender a handler receives
            // is that button rather than this control.
            add
            {
                this._MainButton.Click += value;
            }
            remove
            {
                this._MainButton.Click -= value;
            }
        }

        /// <summary>
        /// Permet de récupérer le texte du bouton
        /// </summary>
        public string MainButtonText
        {
            get
            {
                // Returns null when the content was set to something that is not a string.
                return this._MainButton.Content as string;
            }
            set
            {
                this._MainButton.Content = value;
            }
        }

        public MainMenu_Vous()
        {
            // Required to initialize variables
            InitializeComponent();
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "MouseIn", true);
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "MouseOut", true);
        }
    }
}
