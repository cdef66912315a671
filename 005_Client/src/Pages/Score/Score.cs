namespace Client.Pages.Score
{
    using System.Windows;
    using Client.DataView;
    using Client.Utils;

    /// <summary>
    /// Logique d'interaction pour Score.xaml
    /// </summary>
    public partial class Score : Client.ReplayAccessPage
    {
        #region Paramètres concrèts

        /// <summary>
        /// Gets la vue associé à la page de score
        /// </summary>
        public ScoreView View
        {
            // Null when the "ScoreViewDS" resource is missing or is not a ScoreView; callers must
            // check before use.
            get { return Resources["ScoreViewDS"] as ScoreView; }
        }

        #endregion

        #region Constructeur
        /// <summary>
        /// Constructeur de la page de score
        /// </summary>
        public Score()
        {
            this.InitializeComponent();
            VisualStateManager.GoToState(this, "Concentre", false);
            // Runs after InitializeComponent so that Content already holds the XAML tree being
            // registered for localization.
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }
        #endregion

        /// <summary>
        /// Permet d'afficher la page
        /// </summary>
        public override void Show()
        {
            // The scores are those of the week last played, as AutomaticMatch reads the user's
            // match once the day is over: the day before the current one, or on the day after the
            // final the previous season's final (AutomaticMatch.LastDay).
            uint season;
            uint day = Client.Pages.UserMatch.AutomaticMatch.LastDay(out season);
            // The calendar is reloaded with the current world and team on every display, so
            // switching team takes effect on the next Show.
            _matchCalendar.MatchCalendarView.Init(Identifier.Instance.IdWorld, Identifier.Instance.IdTeam, true, season);
            _matchCalendar.MatchCalendarView.FilterDataGrid(Identifier.Instance.TypeLeague, season, 0, day);
            GridScore.Visibility = Visibility.Visible;

            base.Show();
        }

        private void OnMatchDetails(object sender, RoutedEventArgs e)
        {
            DoTransition(TransitionType.Transition1, Client.Pages.Match.MatchDetails.SqlStatMatchProperty, _matchCalendar.MatchCalendarView.GetStatMatch(_matchCalendar.MatchCalendarReplayLine));
        }

        /// <summary>
        /// Opens the replay once per Show, as the team page does.
        /// </summary>
        private void OnSeeMatch(object sender, RoutedEventArgs e)
        {
            if (IsReplayEnabled)
            {
                SeeMatch();
            }
        }

        /// <summary>
        /// Permet de voir le match dans le replay
        /// </summary>
        public override void SeeMatch()
        {
            base.SeeMatch();

            // Hands the selected calendar line's match to the replay page as its
            // Replay.SqlStatMatchProperty value.
            FootUsPage.CurrentPage.DoTransition(FootUsPage.TransitionType.Transition2, Replay.SqlStatMatchProperty, _matchCalendar.MatchCalendarView.GetStatMatch(_matchCalendar.MatchCalendarReplayLine));
        }
    }
}
