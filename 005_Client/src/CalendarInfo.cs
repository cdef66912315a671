using System.Windows;
using Server.Sql.Object;

namespace Client
{
    /// <summary>
    /// The calendar information page (Page.xaml pageCalendarInfo): the match it is opened on.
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
    }
}
