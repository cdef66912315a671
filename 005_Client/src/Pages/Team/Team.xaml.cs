/*
 * Code-behind for the Team page. On Show it loads the player's team and its last and next
 * opponents into its TeamView, then passes those ids to the header, sheet and comparison controls.
 * Its buttons move to other screens or start a replay of the last match.
 */
using System.Windows;
using System.Windows.Controls;
using Client.Utils;

namespace Client.Pages.Team
{
    /// <summary>
    /// A user control for displaying a teams information
    /// </summary>
    public partial class Team : ReplayAccessPage
    {
        public TeamView View
        {
            // Reads the view declared as a XAML resource; null if the resource is missing or has
            // another type.
            get { return Resources["TeamViewDataSource"] as TeamView; }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public Team()
        {
            // Required to initialize variables
            InitializeComponent();
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
        }

        public override void Show()
        {
            // Injuries are loaded for the player's own team, which comes from Identifier and not
            // from the view.
            _injuries.Init(false);
            _injuries.InjuriesView.SelectedTeam = Identifier.Instance.IdTeam;
            _injuries.InjuriesView.LoadPlayerInjury();
            todoList.Show();

            // Must run before the assignments below, because they read the ids it copies from
            // Identifier.
            View.OnShow();
            // The own team's header and season sheet; the last match's opponent, beside the own
            // team, over the last match's sheet.
            m_teamHeader.IdTeam = View.IdTeam;
            m_teamSheet.IdTeam = View.IdTeam;
            m_teamHeaderVs.IdTeam = View.IdTeam;
            m_teamHeaderOpponent.IdTeam = View.IdTeamOpponent;
            m_teamSheetComparaison.IdTeam = View.IdTeam;
            m_teamSheetComparaison.IdTeamOpponent = View.IdTeamOpponent;

            m_teamSheet.OnShow(false);
            m_teamHeader.OnShow();
            m_teamHeaderVs.OnShow();
            m_teamSheetComparaison.OnShow(true);
            m_teamHeaderOpponent.OnShow();
            // Base.Show re-enables replay and makes this the current page before the visual states
            // are applied.
            base.Show();
            VisualStateManager.GoToState(this, "Normal", true);
            VisualStateManager.GoToState(this, "TeamLoaded", true); 
        }

        #region Event Callbacks
        /// <summary>
        /// Go to TeamOverview page
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void OnOverviewClicked(object sender, RoutedEventArgs e)
        {
            // Overview and schedule use the same transition and differ only in passing the last or
            // the next stat match.
            DoTransition(TransitionType.Transition1, CalendarInfo.StatMatchProperty, Identifier.Instance.LastStatMatch);
        }

        private void OnScheduleClicked(object sender, RoutedEventArgs e)
        {
            DoTransition(TransitionType.Transition1, CalendarInfo.StatMatchProperty, Identifier.Instance.NextStatMatch);
        }

        private void OnGameplanClicked(object sender, RoutedEventArgs e)
        {
            DoTransition(TransitionType.Transition2);
        }
        private void OnTeamStatClicked(object sender, RoutedEventArgs e)
        {
            DoTransition(TransitionType.Transition3);
        }

        private void OnReplayClicked(object sender, System.EventArgs e)
        {

            // Each Show enables replay and SeeMatch clears it, so only one click per showing
            // starts a replay.
            if (this.IsReplayEnabled)
            {
                SeeMatch();
            }

        }

        public override void SeeMatch()
        {
            base.SeeMatch();
            DoTransition(TransitionType.Transition4, Replay.SqlStatMatchProperty, Identifier.Instance.LastStatMatch);
        }

        #endregion Event Callbacks
    }
}
