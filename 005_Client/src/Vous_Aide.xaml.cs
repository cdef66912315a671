/*
 * Help submenu entry that, on hover, reports its text block's text as the page category and moves
 * itself and the sender into mouse-in visual states, then back out on leave. It also creates a
 * cookie handler with a 30-day setting.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Client.Utils;
using LocalizationLib;

namespace Client
{
	public partial class Vous_Aide : SubMenu
	{
		private const string COOKIEKEYTUTO = "Tutorial";
		private const int COOKIEDAYS = 30;
		private CookieHandler cookieHandler;

		public Vous_Aide()
		{
			InitializeComponent();
			InitLocalization();
			cookieHandler = new CookieHandler(COOKIEDAYS);
		}
		
		private void UserControl_MouseEnter(object sender, MouseEventArgs e)
		{
			// The page category is updated before the visual states change.
			UpdatePageCategory(textBlock.Text);
			VisualStateManager.GoToState(this, "MouseIn", true);
			VisualStateManager.GoToState(sender as Control, "Mousein", true);
		}

		private void UserControl_MouseLeave(object sender, MouseEventArgs e)
		{
			VisualStateManager.GoToState(this, "MouseOut", true);
			VisualStateManager.GoToState(sender as Control, "MouseOut", true);
		}

		private void checkBox_Click(object sender, RoutedEventArgs e)
		{

		}
	}
}
