/*
 * WPF user control with no logic beyond loading its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Client
{
	public partial class SpriteBall : UserControl
	{
		#region Ctor
		public SpriteBall()
		{
			InitializeComponent();
		}
		#endregion
	}
}
