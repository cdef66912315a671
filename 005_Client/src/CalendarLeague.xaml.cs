using System.Windows;
using Client.Pages.Match;
using Client.Utils;

namespace Client
{
    /// <summary>
    /// The league's schedule page (Page.xaml pageCalendarLeague): the matches of the current week;
    /// the chosen one opens its details (Transition1, MatchDetails) or its replay (Transition2, Replay).
    /// </summary>
    public partial class CalendarLeague : FootUsPage
    {
        public CalendarLeague()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        private void OnMatchDetails(object sender, RoutedEventArgs e)
        {
            DoTransition(TransitionType.Transition1, MatchDetails.SqlStatMatchProperty, SelectedMatch());
        }

        private void OnSeeMatch(object sender, RoutedEventArgs e)
        {
            DoTransition(TransitionType.Transition2, Replay.SqlStatMatchProperty, SelectedMatch());
        }

        private Server.Sql.Object.SqlStatMatch SelectedMatch()
        {
            return _matchCalendar.MatchCalendarView.GetStatMatch(_matchCalendar.MatchCalendarReplayLine);
        }

        public override void Show()
        {
            _matchCalendar.Init(Identifier.Instance.IdWorld, Identifier.Instance.IdTeam, true);
            base.Show();
        }
    }
}
