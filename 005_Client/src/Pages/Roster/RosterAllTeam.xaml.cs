/*
 * Page that shows a team's roster through an embedded roster control, initialized in all-teams
 * mode when the page is built. Setting the TeamToShowID dependency property passes the ID on to
 * the embedded control's view. Show shows the embedded control before running the base page Show.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Client.Utils;
using LocalizationLib;

namespace Client.Pages.Roster
{
    public partial class RosterAllTeam : FootUsPage
    {
        #region DependencyProperties

        public static readonly DependencyProperty TeamToShowIDProperty = DependencyProperty.Register("TeamToShowID", typeof(object), typeof(RosterAllTeam), new PropertyMetadata(null, new PropertyChangedCallback(OnTeamToShowIDChanged)));
        public object TeamToShowID
        {
            get { return (object)GetValue(TeamToShowIDProperty); }
            set { SetValue(TeamToShowIDProperty, value); }
        }

        private static void OnTeamToShowIDChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            RosterAllTeam pageRosterALL = o as RosterAllTeam;
            if (pageRosterALL != null)
            {
                // The new value is unboxed as uint, so it must be a boxed uint. Any other type
                // throws InvalidCastException, and changing it to null throws
                // NullReferenceException.
                pageRosterALL._rosterPage.View.IdTeam = (uint)e.NewValue;
            }
        }
        #endregion

        public RosterAllTeam()
        {
            InitializeComponent();
            this.SetValue(LocalizedControl.ControlContentProperty, this.Content);
            bool isInitFromAllTeams = true;
            _rosterPage.Init(isInitFromAllTeams);
        }

        public override void Show()
        {           
            _rosterPage.Show();

            base.Show();
        }
    }
}
