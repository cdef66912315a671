using System.Windows;
using System.Windows.Controls;
using Server.Sql.Object;
using Client.Utils;

namespace Client
{
    /// <summary>
    /// The message DialBox shows: its text and the texts of its buttons, as localized strings whose
    /// LocalizedValue the box binds, so they follow a language change.
    /// </summary>
    public class DialBoxView : Client.DataView.DataView
    {
        private LocalizedString _text;
        private LocalizedString _okText;
        private LocalizedString _noText;
        private Visibility _noVisibility = Visibility.Collapsed;

        public LocalizedString Text
        {
            get { return _text; }
            set { _text = value; RaisePropertyChanged("Text"); }
        }

        /// <summary>OK, or YES when the box asks yes or no.</summary>
        public LocalizedString OkText
        {
            get { return _okText; }
            set { _okText = value; RaisePropertyChanged("OkText"); }
        }

        public LocalizedString NoText
        {
            get { return _noText; }
            set { _noText = value; RaisePropertyChanged("NoText"); }
        }

        public Visibility NoVisibility
        {
            get { return _noVisibility; }
            set { _noVisibility = value; RaisePropertyChanged("NoVisibility"); }
        }
    }

    /// <summary>
    /// The dialog layer above the pages (Page.xaml): one box at a time, a message with its
    /// buttons, a player summary, a team sheet or a custom DialUserControl. FootUsPage disables
    /// itself while a box is open and gets its cancel delegate back when the box closes.
    /// </summary>
    public partial class DialBox : UserControl
    {
        public enum Buttons { OK, YesNo }

        public delegate void DialBoxChoice();
        public delegate void ExitPlayerSummary(bool isBackPageToBeReloaded, Server.Sql.Join.SqlPlayerJoin player);

        private UIElement _currentBox;
        // The choices of the message or team sheet shown: OK (or Yes), No, and the cancel that follows.
        private DialBoxChoice _ok;
        private DialBoxChoice _no;
        private DialBoxChoice _cancel;

        public DialBoxView View
        {
            get { return Resources["DialBoxViewDS"] as DialBoxView; }
        }

        public DialBox()
        {
            InitializeComponent();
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
            Clear();
            View.Text = new LocalizedString(text);
            View.OkText = new LocalizedString(buttons == Buttons.OK ? "OK" : "YES");
            View.NoText = new LocalizedString("NO");
            View.NoVisibility = buttons == Buttons.YesNo ? Visibility.Visible : Visibility.Collapsed;
            _ok = ok;
            _no = ok2;
            _cancel = cancel;
            Open(_message);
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
            Clear();
            _box.Content = summary;
            Open(_box);
        }

        public void TeamSheet(ulong idTeam, DialBoxChoice cancel)
        {
            TeamSheetSimplified sheet = new TeamSheetSimplified();
            Clear();
            View.OkText = new LocalizedString("OK");
            _cancel = cancel;
            _teamSheet.Content = sheet;
            Open(_teamSheetBox);
            sheet.View.OnShow(false);
            sheet.View.IdTeam = idTeam;
        }

        public void SetCurrentBox(DialUserControl box, DialBoxChoice cancel)
        {
            box.Cancel = Closing(cancel);
            Clear();
            _box.Content = box;
            Open(_box);
        }

        public void Hide()
        {
            Clear();
            Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// True while a box is still open, so the page stays disabled.
        /// </summary>
        public bool FocusOnDialbox()
        {
            return _currentBox != null;
        }

        private void Clear()
        {
            _message.Visibility = Visibility.Collapsed;
            _teamSheetBox.Visibility = Visibility.Collapsed;
            _teamSheet.Content = null;
            _box.Content = null;
            _ok = _no = _cancel = null;
            _currentBox = null;
        }

        private void Open(UIElement box)
        {
            box.Visibility = Visibility.Visible;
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

        /// <summary>
        /// Closes the box, then calls the choice and the cancel (once, when they are one).
        /// The choice may open another box, so the cancel is read before.
        /// </summary>
        private void Choose(DialBoxChoice choice)
        {
            DialBoxChoice cancel = _cancel;
            Hide();
            if (choice != null)
                choice();
            if (cancel != null && cancel != choice)
                cancel();
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            Choose(_ok);
        }

        private void OnNoClick(object sender, RoutedEventArgs e)
        {
            Choose(_no);
        }
    }
}
