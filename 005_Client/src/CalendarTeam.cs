using Client.Utils;

namespace Client
{
    /// <summary>
    /// The team's schedule page (Page.xaml pageCalendarTeam): its match of the current week.
    /// </summary>
    public class CalendarTeam : FootUsPage
    {
        private readonly MatchCalendar _matchCalendar = new MatchCalendar();

        public CalendarTeam()
        {
            Content = _matchCalendar;
        }

        public override void Show()
        {
            _matchCalendar.Init(Identifier.Instance.IdWorld, Identifier.Instance.IdTeam, true);
            _matchCalendar.MatchCalendarView.FilterDataGrid(Identifier.Instance.TypeLeague, Identifier.Instance.Season, Identifier.Instance.IdTeam, (uint)Identifier.Instance.Day);
            base.Show();
        }
    }
}
