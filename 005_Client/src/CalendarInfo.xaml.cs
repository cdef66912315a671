using System.Windows;
using Client.Pages.Match;
using Client.Utils;
using Server.Sql.Object;

namespace Client
{
    /// <summary>
    /// The calendar information page (Page.xaml pageCalendarInfo): the match it is opened on (the
    /// team page's last or next match), with its details (Transition1, MatchDetails) and its
    /// replay (Transition2, Replay).
    /// </summary>
    public partial class CalendarInfo : FootUsPage
    {
        public static readonly DependencyProperty StatMatchProperty = DependencyProperty.Register(
            "StatMatch", typeof(SqlStatMatch), typeof(CalendarInfo), new PropertyMetadata(null));

        public SqlStatMatch StatMatch
        {
            get { return (SqlStatMatch)GetValue(StatMatchProperty); }
            set { SetValue(StatMatchProperty, value); }
        }

        public CalendarInfo()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        private void OnMatchDetails(object sender, RoutedEventArgs e)
        {
            DoTransition(TransitionType.Transition1, MatchDetails.SqlStatMatchProperty, StatMatch);
        }

        private void OnSeeMatch(object sender, RoutedEventArgs e)
        {
            DoTransition(TransitionType.Transition2, Replay.SqlStatMatchProperty, StatMatch);
        }
    }
}
