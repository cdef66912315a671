/*
 * Main window: it sets up the XML localization once for English and French, places a new Page in
 * the element named application, and toggles full screen with F11.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using LocalizationLib;
using Localization = LocalizationLib.Localization;
using Client.Utils;
using DataBaseLite;
using System.Windows.Controls.Primitives;

namespace Client
{
    public partial class FrontPageSportFootball : Window
    {
        public FrontPageSportFootball ( )
        {
			InitializeComponent();
            
            //Init xml localization
            string[] Languages = new string[] { "EN", "FR" };
            // Skipped when localization is already set up, so building the window again does not
            // load the resource twice.
            if ( !Localization.IsInitialized )
            {
                Uri uri = new Uri( "/Localized.xml",UriKind.Relative);
                Localization.Init( Application.GetResourceStream ( uri ) .Stream , Languages );
            }
            
            // Relies on InitializeComponent having run first, since that call creates the
            // application element.
            Page NewPage = new Page ( );
            this.application.Children.Add ( NewPage );

		}


        private void Window_KeyDown ( object sender , KeyEventArgs e )
        {
            // From the normal state, F11 goes borderless and maximized; from any other state,
            // including a maximized window with a border, it restores the normal bordered,
            // resizable window.
            if ( e.Key == Key.F11 )
            {
                if ( this.WindowState == WindowState.Normal )
                {
                    WindowStyle = WindowStyle.None ;
                    WindowState = WindowState.Maximized ;
                    ResizeMode = ResizeMode.NoResize;
                }
                else
                {
                    WindowStyle = WindowStyle.SingleBorderWindow;
                    WindowState = WindowState.Normal;
                    ResizeMode = ResizeMode.CanResize;
                }

            }
        } 
    }
}
