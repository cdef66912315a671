/*
 * Turns a hovered submenu entry into visual feedback: entering reports the entry's text as the
 * page category, then moves this control and the sender to "MouseIn", and leaving moves both to
 * "MouseOut".
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Client
{ 
	public partial class Vous_Personnage : SubMenu
	{
		#region Methods

        public Vous_Personnage()
        {
            // Loads the XAML-declared elements, such as textBlock, before localization runs.
            InitializeComponent();
            InitLocalization();
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            UpdatePageCategory(textBlock.Text);
            VisualStateManager.GoToState(this, "MouseIn", true);
            // The sender is switched too, so its own visual states animate along with this
            // control's.
            VisualStateManager.GoToState(sender as Control, "MouseIn", true);
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "MouseOut", true);
            VisualStateManager.GoToState(sender as Control, "MouseOut", true);
        }

		#endregion Methods
	}
}
