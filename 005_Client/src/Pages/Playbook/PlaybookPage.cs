using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Client.DataView;
using Server.Sql;
using Server.Sql.FullObject;

namespace Client.Pages.Playbook
{
    /// <summary>
    /// A playbook page (PlaybookOffensive, PlaybookDefensive): the games of one group, as
    /// PlaybookCommon loads them, and the one picked drawn on a PlaybookDisplay.
    /// </summary>
    public class PlaybookPage : FootUsPage
    {
        private readonly TypeGameGroup _group;
        private readonly ListBox _games = new ListBox { DisplayMemberPath = "Name", MinWidth = 200 };
        private readonly PlaybookDisplay _display = new PlaybookDisplay();

        public PlaybookPage(TypeGameGroup group)
        {
            _group = group;
            _display.Init(group);
            _games.SelectionChanged += (sender, e) =>
            {
                SqlFullGame game = _games.SelectedItem as SqlFullGame;
                if (game != null)
                    _display.UpdateDisplayGame(game);
            };
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(new ScrollViewer { Content = _games });
            panel.Children.Add(_display);
            Content = panel;
        }

        public override void Show()
        {
            PlaybookCommon.Instance.GetDictionaryFullGame(dic => _games.ItemsSource = dic.Data.Values.OrderBy(game => game.Name).ToList(), _group);
            base.Show();
        }
    }
}
