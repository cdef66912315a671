/*
 * Base user control for sub-menus. Adding a Click handler wires it to each SubMenuItem inside the
 * Grids that sit directly in the root Grid content. Helper methods set the navigation category and
 * register the content for localization.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using LocalizationLib;

namespace Client
{
    public class SubMenu : UserControl
    {
        public event Client.SubMenuItem.ClickItemEventHandler Click
        {
            add
            {
                Grid grid = Content as Grid;

                // Only two levels are searched: Grid children of the content Grid, then their
                // SubMenuItem children. The exact type checks skip subclasses, and items added
                // after subscribing are not wired.
                foreach (Object obj in grid.Children)
                {
                    if (obj.GetType() == typeof(Grid))
                    {
                        Grid grid2 = obj as Grid;

                        foreach (Object obj2 in grid2.Children)
                        {
                            if (obj2.GetType() == typeof(SubMenuItem))
                            {
                                SubMenuItem subMenuItem = obj2 as SubMenuItem;

                                subMenuItem.Click += value;
                            }
                        }
                    }
                }
            }
            remove
            {
            }
        }



        public SubMenu()
        {
            
        }

        public void UpdatePageCategory(string strCategory)
        {
            Client.Utils.Identifier.Instance.NavigationHelperView.PageCategory = strCategory;
        }

        /// <summary>
        /// Must run after the derived control's InitializeComponent so that Content is already
        /// filled, as Vous_Forum does.
        /// </summary>
        public void InitLocalization()
        {
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }
    }
}
