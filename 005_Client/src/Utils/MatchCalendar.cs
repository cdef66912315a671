using System.Windows.Controls;
using System.Windows.Data;
using Client.DataView;

namespace Client.Utils
{
    /// <summary>
    /// A calendar of matches (Score page), over MatchCalendarView: the week of the current day,
    /// the line chosen in it being the match to replay.
    /// </summary>
    public class MatchCalendar : UserControl
    {
        private readonly DataGrid _grid = new DataGrid { IsReadOnly = true };

        public MatchCalendarView MatchCalendarView { get; private set; }

        public MatchCalendar()
        {
            MatchCalendarView = new MatchCalendarView();
            DataContext = MatchCalendarView;
            _grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("ListMatchCalendarLine"));
            Content = _grid;
        }

        public MatchCalendarView.MatchCalendarLine MatchCalendarReplayLine
        {
            get { return _grid.SelectedItem as MatchCalendarView.MatchCalendarLine; }
        }

        public void Init(uint idWorld, uint idTeam, bool force)
        {
            MatchCalendarView.Init(idWorld, idTeam, force, Identifier.Instance.Season);
            MatchCalendarView.FilterDataGrid(Identifier.Instance.TypeLeague, Identifier.Instance.Season, 0, (uint)Identifier.Instance.Day);
        }
    }
}
