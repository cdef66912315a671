/*
 * A reusable event-text overlay: Show marks it in use and moves to the Visible state.
 * GoToVisibleCompleted0 then moves it on to the InVisible state, and GoToInvisibleCompleted0
 * clears the flag so GameEventTextManager can hand it out again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Client
{
    public partial class GameEventText : UserControl
    {
        public short m_ID;
        /// <summary>
        /// Stays true from Show until GoToInvisibleCompleted0 runs or the manager resets it.
        /// </summary>
        public bool m_bIsInUse;

        public UserControl m_ControlToFollow;
        public System.Windows.Vector m_StartPoint;
        public System.Windows.Vector m_EndPoint;

        public GameEventText()
        {
            m_ID = 0;
            m_bIsInUse = false;
            InitializeComponent();
        }

        public void Show()
        {
            m_bIsInUse = true;
            VisualStateManager.GoToState(this, "Visible", true);
        }

        void GoToVisibleCompleted0(object sender, EventArgs e)
        {
            VisualStateManager.GoToState(this, "InVisible", true);
        }

        void GoToInvisibleCompleted0(object sender, EventArgs e)
        {
            m_bIsInUse = false;
        }
    }
}
