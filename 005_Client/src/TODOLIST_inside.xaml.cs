/*
 * A user control whose mouse-enter handler moves it into the "MouseIn" visual state, with
 * transitions, and also moves the control that raised the event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Client
{
	public partial class TODOLIST_inside : UserControl
	{
		public TODOLIST_inside()
		{
			// Required to initialize variables
			InitializeComponent();
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "MouseIn", true);
            // The same state is applied to the sender, cast to Control.
            VisualStateManager.GoToState(sender as Control, "MouseIn", true);
        }
    }
}
