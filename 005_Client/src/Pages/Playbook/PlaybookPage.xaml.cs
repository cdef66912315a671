using System.Linq;
using System.Windows.Controls;
using Client.DataView;
using Server.Sql;
using Server.Sql.FullObject;

namespace Client.Pages.Playbook
{
    /// <summary>
    /// A playbook page (PlaybookOffensive, PlaybookDefensive): the games of one group, as
    /// PlaybookCommon loads them, and the one picked drawn on a PlaybookDisplay.
    /// </summary>
    public partial class PlaybookPage : FootUsPage
    {
        private readonly TypeGameGroup _group;

        public PlaybookPage(TypeGameGroup group)
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
            _group = group;
            _display.Init(group);
        }

        private void OnGameSelected(object sender, SelectionChangedEventArgs e)
        {
            SqlFullGame game = _games.SelectedItem as SqlFullGame;
            if (game != null)
                _display.UpdateDisplayGame(game);
        }

        public override void Show()
        {
            PlaybookCommon.Instance.GetDictionaryFullGame(dic => _games.ItemsSource = dic.Data.Values.OrderBy(game => game.Name).ToList(), _group);
            base.Show();
        }
    }
}
