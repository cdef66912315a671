/*
 * Shows a scrolling text panel driven by visual states. A button toggles it open or closed. Each
 * completed scroll pulls the next text from the ScrollTextView resource and restarts the scroll
 * state on both this control and the control captured at Loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using LocalizationLib;

namespace Client
{
	public partial class ScrollTextControl : UserControl
	{
		/// <summary>
		/// Starts true while the constructor already enters the open state, so the first click
		/// re-enters "openscrollingtext" and only the second click closes the panel.
		/// </summary>
		private bool openclosenews = true;
		private Control UserControl;
		public ScrollTextView View
		{
			get
			{
				return Resources["ScrollTextViewDS"] as ScrollTextView;
			}
		}
		
		public ScrollTextControl()
		{
			InitializeComponent();
			SetValue(LocalizedControl.ControlContentProperty, Content);
			VisualStateManager.GoToState(this, "openscrollingtext", true);
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			VisualStateManager.GoToState(this, "ScrollText2", true);
			VisualStateManager.GoToState(sender as Control, "ScrollText2", true);
			// OnScrollCompleted drives this stored control, so it expects Loaded to have run
			// first.
			UserControl = sender as Control;
		}

		private void Show_Button_Copy_Click(object sender, RoutedEventArgs e)
		{
			ScrollText1.Text = View.ScrollText;
			if (openclosenews)
			{
				openclosenews = false;
				VisualStateManager.GoToState(this, "openscrollingtext", true);
			}
			else
			{
				openclosenews = true;
				VisualStateManager.GoToState(this, "closescrollingtext", true);
			}
			
		}

		public void OnScrollCompleted(object sender, EventArgs args)
		{
			// Passing through StateTransition makes the later ScrollText2 request a real change,
			// since asking for the state already current does not restart its animations.
			VisualStateManager.GoToState(this, "StateTransition", true);
			VisualStateManager.GoToState(UserControl, "StateTransition", true);
			View.NextText();
			VisualStateManager.GoToState(this, "ScrollText2", true);
			VisualStateManager.GoToState(UserControl, "ScrollText2", true);
		}
	}
}
