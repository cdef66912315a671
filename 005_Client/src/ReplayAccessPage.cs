/*
 * Page base that allows one match replay per showing: Show turns the flag on, SeeMatch turns it
 * off, and subclasses check IsReplayEnabled before calling SeeMatch.
 */
using System;
using System.ComponentModel;
namespace Client
{
    public abstract class ReplayAccessPage : FootUsPage
    {

        private Boolean _IsReplayEnabled;

        public Boolean IsReplayEnabled
        {
            get
            {
                return _IsReplayEnabled;
            }
            private set
            {
                this._IsReplayEnabled = value;
            }
        }

        public ReplayAccessPage()
        {

            // Skips setting the localization property while running in a designer.
            if (!DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
            {
                SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
            }

        }

        public override void Show()
        {
            // Set before base.Show so the flag is ready when the page becomes visible.
            this._IsReplayEnabled = true;
            base.Show();
        }


        public virtual void SeeMatch()
        {
            this.IsReplayEnabled = false;
        }
    }
}
