using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Server.Sql.Object;

namespace Client
{
    /// <summary>
    /// The dialog layer above the pages (Page.xaml): one box at a time, a message with its
    /// buttons, a player summary, a team sheet or a custom DialUserControl. FootUsPage disables
    /// itself while a box is open and gets its cancel delegate back when the box closes.
    /// </summary>
    public class DialBox : UserControl
    {
        public enum Buttons { OK, YesNo }

        public delegate void DialBoxChoice();
        public delegate void ExitPlayerSummary(bool isBackPageToBeReloaded, Server.Sql.Join.SqlPlayerJoin player);

        private readonly Grid _layer = new Grid();
        private UIElement _currentBox;

        public DialBox()
        {
            _layer.Background = new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0));
            Content = _layer;
            Visibility = Visibility.Hidden;
        }

        public void MessageBox(string text, Buttons buttons, DialBoxChoice ok, DialBoxChoice cancel)
        {
            MessageBox(text, buttons, ok, null, cancel);
        }

        /// <summary>
        /// The text is a localization key. OK (or Yes) closes the box and calls ok; with YesNo,
        /// No calls ok2 when given. Either way cancel follows, so the page is enabled again.
        /// </summary>
        public void MessageBox(string text, Buttons buttons, DialBoxChoice ok, DialBoxChoice ok2, DialBoxChoice cancel)
        {
            StackPanel panel = new StackPanel { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Background = Brushes.White };
            panel.Children.Add(new TextBlock { Text = LocalizationLib.Localization.FormatString(text), Margin = new Thickness(8), TextWrapping = TextWrapping.Wrap, MaxWidth = 400 });
            StackPanel row = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
            row.Children.Add(ChoiceButton(buttons == Buttons.OK ? "OK" : "YES", ok, cancel));
            if (buttons == Buttons.YesNo)
                row.Children.Add(ChoiceButton("NO", ok2, cancel));
            panel.Children.Add(row);
            Open(panel);
        }

        public void PlayerSummary(ulong idPlayer, DialBoxChoice cancel)
        {
            PlayerSummary(idPlayer, cancel, null);
        }

        public void PlayerSummary(ulong idPlayer, DialBoxChoice cancel, ExitPlayerSummary exit)
        {
            PlayerSummary summary = new PlayerSummary();
            summary.Cancel = Closing(cancel);
            summary.ExitCallBack = exit;
            summary.CurrentPlayerId = idPlayer;
            Open(summary);
        }

        public void TeamSheet(ulong idTeam, DialBoxChoice cancel)
        {
            TeamSheetSimplified sheet = new TeamSheetSimplified();
            StackPanel panel = new StackPanel { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Background = Brushes.White };
            panel.Children.Add(sheet);
            panel.Children.Add(ChoiceButton("OK", null, cancel));
            Open(panel);
            sheet.View.OnShow(false);
            sheet.View.IdTeam = idTeam;
        }

        public void SetCurrentBox(DialUserControl box, DialBoxChoice cancel)
        {
            box.Cancel = Closing(cancel);
            Open(box);
        }

        public void Hide()
        {
            _layer.Children.Clear();
            _currentBox = null;
            Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// True while a box is still open, so the page stays disabled.
        /// </summary>
        public bool FocusOnDialbox()
        {
            return _currentBox != null;
        }

        private void Open(UIElement box)
        {
            _layer.Children.Clear();
            _layer.Children.Add(box);
            _currentBox = box;
            Visibility = Visibility.Visible;
        }

        private DialBoxChoice Closing(DialBoxChoice choice)
        {
            return delegate
            {
                Hide();
                if (choice != null)
                    choice();
            };
        }

        private Button ChoiceButton(string key, DialBoxChoice choice, DialBoxChoice cancel)
        {
            Button button = new Button { Content = LocalizationLib.Localization.FormatString(key), Margin = new Thickness(8), MinWidth = 80 };
            DialBoxChoice close = Closing(choice);
            button.Click += delegate
            {
                close();
                if (cancel != null && cancel != choice)
                    cancel();
            };
            return button;
        }
    }
}
