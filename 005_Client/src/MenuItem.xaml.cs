/*
 * Code-behind for a menu item that forwards its Click event, caption and page name to its
 * ButtonMenuItem button, and switches visual states on mouse enter and leave.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;


namespace Client
{
	public partial class MenuItem
	{
		string _pageName;
		
		public event RoutedEventHandler Click
		{
			add { this.ButtonMenuItem.Click += value; }
			remove { this.ButtonMenuItem.Click -= value; }
		}

		public string Text
		{
			get { return this.ButtonMenuItem.Content as string; }

			set { this.ButtonMenuItem.Content = value; }
		}

		public string PageName
		{
			get { return _pageName; }

			set
			{
				// The name is also put in the button's Tag, so Click handlers can read it from the
				// sender button.
				this.ButtonMenuItem.Tag = value;
				_pageName = value;
			}
		}

		public MenuItem()
		{
			this.InitializeComponent();
		}

		void OnMouseEnter(object sender, MouseEventArgs e)
		{
			VisualStateManager.GoToState(this, "OnMouseOver", true);
		}

		void OnMouseLeave(object sender, MouseEventArgs e)
		{
			VisualStateManager.GoToState(this, "Default", true);
		}
	}
}
