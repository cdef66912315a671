/*
 * Turns mouse enter and leave into visual state changes and exposes the three items' clicks as one
 * event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Client
{
    public partial class Menu : UserControl
    {
        /// <summary>
        /// Holds no handler list: each add or remove goes to all three items, so a handler fires
        /// for any of them.
        /// </summary>
        public event RoutedEventHandler MenuItemClick
        {
            add
            {
                Menu_Item_1.Click += value;
                Menu_Item_2.Click += value;
                Menu_Item_3.Click += value;
            }
            remove
            {
                Menu_Item_1.Click -= value;
                Menu_Item_2.Click -= value;
                Menu_Item_3.Click -= value;
            }
        }

        public Menu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resets both this control and MenuBar, undoing the enter handler's states.
        /// </summary>
        private void OnLayoutMouseLeave(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "MouseOut", true);
            VisualStateManager.GoToState(MenuBar, "MouseOut", true);
        }

        private void OnMainMenuBarMouseEnter(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "MouseIn", true);
            VisualStateManager.GoToState(sender as Control, "MouseIn", true);
        }
    }
}
