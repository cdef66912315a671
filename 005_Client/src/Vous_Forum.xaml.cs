/*
 * A forum sub-menu built on SubMenu. It registers its content for localization after loading its
 * XAML, and on hover it reports its caption as the current page category before switching visual
 * states.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Tool.Championship;
using DataBaseLite.Handler;
using Server.Sql;
using Client.Utils;

namespace Client
{
    public partial class Vous_Forum : SubMenu
    {
	  public Vous_Forum()
	  {
            InitializeComponent();

            InitLocalization();
	  }

	  private void UserControl_MouseEnter(object sender, MouseEventArgs e)
	  {
            // The category is taken from the displayed text, so it is whatever localized caption
            // is currently on screen.
            UpdatePageCategory(textBlock.Text);
            VisualStateManager.GoToState(this, "MouseIn", true);
            VisualStateManager.GoToState(sender as Control, "MouseIn", true);
	  }

	  private void UserControl_MouseLeave(object sender, MouseEventArgs e)
	  {
		VisualStateManager.GoToState(this, "MouseOut", true);
		VisualStateManager.GoToState(sender as Control, "MouseOut", true);
	  }
    }
}
