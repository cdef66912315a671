/*
 * A retractable to-do menu control. Its view model is read from the XAML resources and registered
 * on the shared Identifier singleton so other code can reach it. Hovering the control or one of
 * its buttons moves both into the MouseIn or MouseOut visual state. Choosing a to-do item
 * navigates the current page to the item's target, sets the navigation helper's category and page
 * name, then removes the item from the list. A custom tooltip built from the item's localized text
 * is attached to each item's text block.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Server.Sql;
using Client.DataView;


namespace Client
{
    public partial class MenuTodoRetractile : UserControl
    {
        /// <summary>
        /// Looked up in Resources on every access, so it returns the instance declared in XAML
        /// under this key, or null if that resource is some other type.
        /// </summary>
        public MenuTodoRetractileView View
        {
            get
            {
                return Resources["MenuTodoRetractileViewDS"] as MenuTodoRetractileView;
            }
        }

        public MenuTodoRetractile()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
            // Must come after InitializeComponent, because the resources read by the View getter
            // are created there.
            Client.Utils.Identifier.Instance.MenuTodoRetractileView = View;
        }

        private void Buttons_MR_MouseEnter(object sender, MouseEventArgs e)
        {
            // Both the whole control and the hovered control change state, so the menu and the
            // button animate together.
            VisualStateManager.GoToState(this, "MouseIn", true);
            VisualStateManager.GoToState(sender as Control, "MouseIn", true);
        }

        private void Buttons_MR_MouseLeave(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "MouseOut", true);
            VisualStateManager.GoToState(sender as Control, "MouseOut", true);
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "MouseIn", true);
            VisualStateManager.GoToState(sender as Control, "MouseIn", true);
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "MouseOut", true);
            VisualStateManager.GoToState(sender as Control, "MouseOut", true);
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The event also fires when the selection is cleared, including by the Remove below,
            // so a null selection is ignored.
            if ((sender as ListBox).SelectedItem != null)
            {
                MenuTodoItem todoItem = (sender as ListBox).SelectedItem as MenuTodoItem;

                if (todoItem != null)
                {
                    // An item tied to a match navigates with its SqlStatMatch; otherwise the team
                    // id is passed as the navigation parameter.
                    if (todoItem.SqlStatMatch != null)
                    {
                        FootUsPage.CurrentPage.DoTransition(FootUsPage.TransitionType.TodoList, todoItem.TargetPage,
                            todoItem.DependencyProperty, todoItem.SqlStatMatch);
                    }
                    else
                    {
                        FootUsPage.CurrentPage.DoTransition(FootUsPage.TransitionType.TodoList, todoItem.TargetPage,
                            todoItem.DependencyProperty, todoItem.TeamId);
                    }
                    VisualStateManager.GoToState(this, "MouseOut", true);

                    // Category and page name are stored as keys and formatted through the
                    // localization library before the navigation helper shows them.
                    Client.Utils.Identifier.Instance.NavigationHelperView.PageCategory = LocalizationLib.Localization.FormatString(todoItem.PageCategory);
                    Client.Utils.Identifier.Instance.NavigationHelperView.PageName = LocalizationLib.Localization.FormatString(todoItem.PageName);
                    // Removing the item means each to-do is used up once it has been opened from
                    // this list.
                    View.TodoList.Remove(todoItem);
                }
            }
        }

        private void BindToolTip(object sender, RoutedEventArgs e)
        {
            TextBlock tooltipBouton = sender as TextBlock;
            MenuTodoItem todoItem = tooltipBouton.DataContext as MenuTodoItem;

            if (todoItem != null)
            {
                FootUsToolTip footUsTooltip = new FootUsToolTip();
                footUsTooltip.View.Text = todoItem.ToolTip.LocalizedValue;

                // The tooltip takes the application-level ToolTipStyle1 style and wraps a
                // FootUsToolTip as its content.
                Style defaultTooltip = (Style)Application.Current.Resources["ToolTipStyle1"];
                ToolTip t = new ToolTip();
                t.Content = footUsTooltip;
                t.Style = defaultTooltip;

                ToolTipService.SetToolTip(tooltipBouton, t);
            }
        }
    }
}
