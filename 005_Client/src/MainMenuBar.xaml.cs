/*
 * Code-behind for a menu bar whose Text property reads and writes its TextMenu element's text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Client
{
	public partial class MainMenuBar
	{
		public string Text
		{
			get { return TextMenu.Text; }
			set { TextMenu.Text = value; }
		}

		public MainMenuBar()
		{
			this.InitializeComponent();
		}
	}
}
