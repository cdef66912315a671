using Client.Utils;

namespace Client
{
    /// <summary>
    /// The team's schedule page (Page.xaml pageCalendarTeam): its match of the current week.
    /// </summary>
    public partial class CalendarTeam : FootUsPage
    {
        public CalendarTeam()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        public override void Show()
        {
            _matchCalendar.Init(Identifier.Instance.IdWorld, Identifier.Instance.IdTeam, true);
            _matchCalendar.MatchCalendarView.FilterDataGrid(Identifier.Instance.TypeLeague, Identifier.Instance.Season, Identifier.Instance.IdTeam, (uint)Identifier.Instance.Day);
            base.Show();
        }
    }
}
