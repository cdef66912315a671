using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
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
    public class CalendarInfo : FootUsPage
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
            StackPanel layoutRoot = new StackPanel { DataContext = this };
            foreach (string path in new[] { "StatMatch.TypeMatch", "StatMatch.Week", "StatMatch.TypeStatus", "StatMatch.ScoreLocal", "StatMatch.ScoreVisitor" })
            {
                TextBlock text = new TextBlock { Margin = new Thickness(5) };
                text.SetBinding(TextBlock.TextProperty, new Binding(path));
                layoutRoot.Children.Add(text);
            }
            Button details = new Button { Content = new LocalizedString("MATCH_DETAILS"), Margin = new Thickness(5) };
            details.Click += (sender, e) => DoTransition(TransitionType.Transition1, MatchDetails.SqlStatMatchProperty, StatMatch);
            Button replay = new Button { Content = new LocalizedString("SEE_MATCH"), Margin = new Thickness(5) };
            replay.Click += (sender, e) => DoTransition(TransitionType.Transition2, Replay.SqlStatMatchProperty, StatMatch);
            layoutRoot.Children.Add(details);
            layoutRoot.Children.Add(replay);
            Content = layoutRoot;
        }
    }
}
