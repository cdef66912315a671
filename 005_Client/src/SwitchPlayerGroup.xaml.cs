/*
 * Exposes the switch button's Click as SwitchPlayerClick and starts with that button disabled, so
 * handlers run only after something else enables it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Client
{
    public partial class SwitchPlayerGroup : UserControl
    {

        /// <summary>
        /// Handlers attach to the button itself, so the sender they receive is the button.
        /// </summary>
        public event RoutedEventHandler SwitchPlayerClick {
            add
            {
                this._switchButton.Click += value;
            }
            remove
            {
                this._switchButton.Click -= value;
            }
        }

        public SwitchPlayerGroup()
        {
            InitializeComponent();
            _switchButton.IsEnabled = false;
        }

        void OnSwitchClick(object sender, RoutedEventArgs e)
        {
           
        }
    }
}
