using System.Windows;
using System.Windows.Controls;
using Client.Pages.Match;
using Client.Utils;

namespace Client
{
    /// <summary>
    /// The league's schedule page (Page.xaml pageCalendarLeague): the matches of the current week;
    /// the chosen one opens its details (Transition1, MatchDetails) or its replay (Transition2, Replay).
    /// </summary>
    public class CalendarLeague : FootUsPage
    {
        private readonly MatchCalendar _matchCalendar = new MatchCalendar();

        public CalendarLeague()
        {
            Button details = new Button { Content = new LocalizedString("MATCH_DETAILS"), Margin = new Thickness(5) };
            details.Click += (sender, e) => DoTransition(TransitionType.Transition1, MatchDetails.SqlStatMatchProperty, SelectedMatch());
            Button replay = new Button { Content = new LocalizedString("SEE_MATCH"), Margin = new Thickness(5) };
            replay.Click += (sender, e) => DoTransition(TransitionType.Transition2, Replay.SqlStatMatchProperty, SelectedMatch());
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal };
            buttons.Children.Add(details);
            buttons.Children.Add(replay);
            DockPanel layoutRoot = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            layoutRoot.Children.Add(buttons);
            layoutRoot.Children.Add(_matchCalendar);
            Content = layoutRoot;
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
