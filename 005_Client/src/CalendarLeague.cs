using Client.Utils;

namespace Client
{
    /// <summary>
    /// The league's schedule page (Page.xaml pageCalendarLeague): the matches of the current week.
    /// </summary>
    public class CalendarLeague : FootUsPage
    {
        private readonly MatchCalendar _matchCalendar = new MatchCalendar();

        public CalendarLeague()
        {
            Content = _matchCalendar;
        }

        public override void Show()
        {
            _matchCalendar.Init(Identifier.Instance.IdWorld, Identifier.Instance.IdTeam, true);
            base.Show();
        }
    }
}
