/*
 * Code-behind for a team mail panel: a list of received mails, a rich-text editor that switches
 * between a read-only view and a write mode, and a growing row of team selectors that supplies the
 * recipients. Selecting a mail calls ReadOnlyMode, while Write, Reply and Forward call WriteMode.
 * Sending joins the chosen team names with semicolons and Base64-encodes the serialized editor
 * text before handing both to MailView.SendMail. Deleting sends an asynchronous request through
 * one shared DeleteMail instance and removes the mail from MailView at once; the completion
 * handler reports failures only for requests tagged with this control. Stored bodies are read back
 * by Base64 decoding, with a plain-text fallback.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Client.DataView;
using System.IO;

namespace Client
{
    public partial class Mail : UserControl
    {
        /// <summary>
        /// Looked up in the control's resources on every access; yields null if the MailViewDS
        /// resource is missing or is not a MailView.
        /// </summary>
        public MailView MailView { get { return this.Resources["MailViewDS"] as MailView; } }

        /// <summary>
        /// One request object serves every delete: its Completed handler is attached once in the
        /// constructor, and DoWork passes this control as user state so DeleteMailCompleted can
        /// skip requests carrying other state.
        /// </summary>
        private DataBaseLite.DeleteMail                                     deleteMail                  = new DataBaseLite.DeleteMail();

        public Mail()
        {
            InitializeComponent();
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
            deleteMail.Completed                                                            +=new EventHandler<DataBaseLite.DeleteMailCompletedEventArgs>(DeleteMailCompleted);
        }

        private void OnSendMail(object sender, RoutedEventArgs e)
        {

            String To = "";
            Boolean first = true;

            // The first ComboBox adds its selected team whatever its index; later boxes add theirs
            // only when the index is not 0, since choosing index 0 in those boxes removes them.
            // Names are joined with semicolons, so Lions then Tigers gives Lions;Tigers.
            foreach(var children in StackTeamSelector.Children)
            {
                var comboBox = children as ComboBox;
                if (comboBox != null)
                {

                    Server.Sql.Object.SqlTeam team = comboBox.SelectedItem as Server.Sql.Object.SqlTeam;
                    if (team != null)
                    {
                        if (first || comboBox.SelectedIndex != 0)
                        {
                            if (first)
                                To += team.Name;
                            else
                                To += ";" + team.Name;
                        }
                    }
                    // first is cleared after the first ComboBox even when that box has no selected
                    // team.
                    first = false;

                }
            }
            // The extra selectors are dropped before the To check, so the recipient row resets
            // even when nothing is sent; removing OnNewTeamSelected before adding it avoids a
            // second subscription when it was still attached.
            while(StackTeamSelector.Children.Count > 1)
            {
                StackTeamSelector.Children.RemoveAt(1);
            }
            TeamSelector.SelectionChanged -= OnNewTeamSelected;
            TeamSelector.SelectionChanged += OnNewTeamSelected;

            string Subject = this.Subject.Text;
            if (To.Length > 0 )
            {
                MemoryStream mem = new MemoryStream();
                RichTextEdit.Snapshot snap = this.MailEditor.QueryText();

                snap.Serialize(false, mem);
                // GetBuffer can return more bytes than were written, so only mem.Length bytes are
                // encoded.
                string r = Convert.ToBase64String(mem.GetBuffer(), 0, (int)mem.Length);

                MailView.SendMail(To, Subject, r);
                this.Send.Visibility = Visibility.Collapsed;

                // After sending, the panel goes back to viewing the mail still selected in the
                // list, or with -1 to the empty read-only state.
                UnitMail mail = _maillist.SelectedItem as UnitMail;
                if (mail != null)
                {
                    ReadOnlyMode(mail.index);
                }
                else
                {
                    ReadOnlyMode(-1);
                }

            }                

   
        }

        /// <summary>
        /// An out-of-range index leaves the header fields and editor as they were and only hides
        /// Reply and Forward. In every case the editor and fields become read-only, formatting,
        /// paste, undo and redo are disabled, copying stays allowed, and Send gives way to Write.
        /// </summary>
        private void ReadOnlyMode(int index)
        {
            if (index >=0 && index < MailView.MailList.Count)
            {
                To.Text = MailView.MailList[index].To;
                From.Text = MailView.MailList[index].From;
                Subject.Text = MailView.MailList[index].Subject;

                this.To.Visibility = Visibility.Visible;
                StackTeamSelector.Visibility = Visibility.Collapsed;

                // Selecting everything and removing it empties the editor before the stored body
                // is inserted.
                MailEditor.SelectAll();
                MailEditor.RemoveSelection();


                if (MailView.MailList[index].Body.Length > 0)
                {
                    try
                    {
                        // Bodies written by OnSendMail are Base64 of a serialized editor snapshot,
                        // so they are decoded and deserialized back into the editor.
                        MemoryStream mem = new MemoryStream(Convert.FromBase64String(MailView.MailList[index].Body));
                        MailEditor.InsertDeserialization(false, mem);
                    }
                    catch (Exception)
                    {
                        // If the body is not Base64, or the decoded bytes cannot be deserialized,
                        // the stored body string is shown as plain text.
                        MailEditor.InsertString(MailView.MailList[index].Body);
                    }

                }

                this.Reply.Visibility = Visibility.Visible;
                this.Forward.Visibility = Visibility.Visible;
            }
            else
            {
                Reply.Visibility = Visibility.Collapsed;
                Forward.Visibility = Visibility.Collapsed;
            }
                MailEditor.IsReadOnly = true;
                From.IsReadOnly = true;
                Subject.IsReadOnly = true;
                To.IsReadOnly = true;

                Italic.IsEnabled = false;
                Bold.IsEnabled = false;
                Underlined.IsEnabled = false;
                Copy.IsEnabled = true;
                Paste.IsEnabled = false;
                Undo.IsEnabled = false;
                Redo.IsEnabled = false;

                Send.Visibility = Visibility.Collapsed;
                Write.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Null entries are counted too, so the result matches positions in TeamsList, which is the
        /// selector's ItemsSource. The first match wins on duplicate names, and -1 comes back when
        /// no team has that name.
        /// </summary>
        private int GetTeamIndex(String To)
        {
            int result = 0;
            foreach (Server.Sql.Object.SqlTeam data in MailView.TeamsList)
            {
                if (data != null)
                {
                    if (data.Name == To)
                        return result;
                }
                result ++;

            }
            return -1;
        }

        private void WriteMode(String To, string Subject, String  Intro, string  Body)
        {
            this.TeamSelector.ItemsSource = MailView.TeamsList;
            this.TeamSelector.DisplayMemberPath = "Name";

            if (To.Length > 0)
            {
                // An unknown name yields -1, which leaves the selector with no selection.
                this.TeamSelector.SelectedIndex = GetTeamIndex(To);
            }
            this.To.Text = To;

            // From shows the current team's name, looked up by its identifier; if the dictionary
            // has no entry, From keeps its earlier text.
            if (((Server.Sql.Object.SqlDictionary<Server.Sql.Object.SqlTeam>)MailView._sqlDictionaryTeam).Data.ContainsKey((ulong)Client.Utils.Identifier.Instance.IdTeam))
            {
                From.Text = ((Server.Sql.Object.SqlDictionary<Server.Sql.Object.SqlTeam>)MailView._sqlDictionaryTeam).Data[(ulong)Client.Utils.Identifier.Instance.IdTeam].Name;
            }
            this.Subject.Text = Subject;

            this.To.Visibility = Visibility.Collapsed;
            StackTeamSelector.Visibility = Visibility.Visible;

            MailEditor.SelectAll();
            MailEditor.RemoveSelection();


            // Body is non-empty only for replies and forwards. The quote goes below a separator
            // line with the intro in blue; then the colour is reset and the cursor moved to
            // position 0, so new text is typed above the quote. Intro is inserted only in this
            // case.
            if (Body.Length > 0)
            {
                MailEditor.InsertString("\n\n\n_______________________________________________________");
                MailEditor.InsertCtrlCode(ControlCode.Indent);
                MailEditor.FontForeground = Colors.Blue;
                MailEditor.InsertString(Intro);

                try
                {
                    MemoryStream mem = new MemoryStream(Convert.FromBase64String(Body));
                    MailEditor.InsertDeserialization(false, mem);
                }
                catch (Exception)
                {
                    // A body that is not Base64, or not readable once decoded, is quoted as
                    // plain text.
                    MailEditor.InsertString(Body);
                }

                MailEditor.FontForeground = Colors.Black;
                MailEditor.MoveCursor(0);
            }

            MailEditor.IsReadOnly = false;
            From.IsReadOnly = true;
            this.Subject.IsReadOnly = false;
            this.To.IsReadOnly = false;

            Italic.IsEnabled = true;
            Bold.IsEnabled = true;
            Underlined.IsEnabled = true;
            Copy.IsEnabled = true;
            Paste.IsEnabled = true;
            Undo.IsEnabled = true;
            Redo.IsEnabled = true;
            Send.Visibility = Visibility.Visible;

            Reply.Visibility = Visibility.Collapsed;
            Forward.Visibility = Visibility.Collapsed;
            
            Write.Visibility = Visibility.Visible;

            
        }

        /// <summary>
        /// Only rows that are UnitMail switch the view; clearing the selection leaves the current
        /// display in place.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender as DataGrid).SelectedItem != null)
            {
                var item = (sender as DataGrid).SelectedItem as UnitMail;
                if (item != null)
                {
                    ReadOnlyMode(item.index);
                }
            }
        }

        private void OnWriteNewMail(object sender, RoutedEventArgs e)
        {
            WriteMode("", "", "","");
        }

        private void OnReplyToMail(object sender, RoutedEventArgs e)
        {
            if (_maillist.SelectedItem != null)
            {
                UnitMail mail = _maillist.SelectedItem as UnitMail;
                String To = mail.From;
                String Subject = mail.Subject;

                // The prefix is added only when missing, so replying to a reply does not stack RE
                // : prefixes; forwarding treats TR : the same way.
                if (Subject.StartsWith("RE : ") == false)
                    Subject = "RE : " + Subject;

                String Intro = "From " + To + "\n";
                Intro += "Sent " + mail.Date.ToString() + "\n";

                WriteMode(To, Subject,Intro, mail.Body);
            }

        }

        private void OnRefreshClick(object sender, RoutedEventArgs e)
        {
            MailView.Show();
        }

        private void OnForwardMail(object sender, RoutedEventArgs e)
        {
            if (_maillist.SelectedItem != null)
            {
                UnitMail mail = _maillist.SelectedItem as UnitMail;
                String To = mail.From;
                String Subject = mail.Subject;

                if (Subject.StartsWith("TR : ") == false)
                    Subject = "TR : " + Subject;

                String Intro = "From " + To + "\n";
                Intro += "Sent " + mail.Date.ToString() + "\n";

                // A forward quotes the original sender in Intro but opens with no recipient.
                WriteMode("", Subject, Intro, mail.Body);
            }

        }

        private void OnDeleteMail(object sender, RoutedEventArgs e)
        {
            if (_maillist.SelectedItem != null)
            {
                UnitMail mail = _maillist.SelectedItem as UnitMail;

                // The request names the mail and the current team as recipient. The mail leaves
                // MailView straight away without waiting for the result, and the header fields are
                // cleared, while the editor contents stay.
                deleteMail.DoWork(new Server.Sql.Filter.SqlFilterMailRecipient { IdMail = mail.id, IdToTeam = (ulong)Client.Utils.Identifier.Instance.IdTeam }, this);
                MailView.DeleteMail(mail);
                To.Text = "";
                From.Text = "";
                Subject.Text = "";

            }
        }

        #region Events

        void DeleteMailCompleted(object sender, DataBaseLite.DeleteMailCompletedEventArgs e)
        {
            // Results of requests started with another user state are ignored. A transport error
            // shows a fixed text, and a completed call with Status false shows the server's
            // message.
            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    if (!e.Result.Status)
                        FootUsPage.CurrentPage.ShowMessageBox(e.Result.Message, true);
                }
                else
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_ACCESS_DENIED", true);
                }
            }
        }
        #endregion

        private void RichTextBoxSelection(object sender)
        {

            Italic.IsChecked                                            = (MailEditor.FontStyle == FontStyles.Italic);
            // Underline is a flag within TextAttributes, so it is tested by masking rather than by
            // equality.
            Underlined.IsChecked                                        = (MailEditor.TextAttributes & TextAttributes.Underline) != 0;
            Bold.IsChecked                                              = (MailEditor.FontWeight == FontWeights.Bold);
        }

        private void OnItalicOn(object sender, RoutedEventArgs e)
        {
            MailEditor.FontStyle                = FontStyles.Italic;
        }

        private void OnItalicOff(object sender, RoutedEventArgs e)
        {
            MailEditor.FontStyle                = FontStyles.Normal;
        }

        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            MailEditor.ClipboardCopy();
        }

        private void Paste_Click(object sender, RoutedEventArgs e)
        {
            MailEditor.ClipboardPaste();
        }

        private void Undo_Click(object sender, RoutedEventArgs e)
        {
            MailEditor.Undo();
        }

        private void Redo_Click(object sender, RoutedEventArgs e)
        {
            MailEditor.Redo();
        }

        private void OnBoldOn(object sender, RoutedEventArgs e)
        {
            MailEditor.FontWeight = FontWeights.Bold;
        }

        private void OnBoldOff(object sender, RoutedEventArgs e)
        {
            MailEditor.FontWeight = FontWeights.Normal;
        }

        private void OnUnderlinedOn(object sender, RoutedEventArgs e)
        {
            // Assigning replaces the whole attribute set, so any other flag is dropped both here
            // and when underline is turned off.
            MailEditor.TextAttributes                     = TextAttributes.Underline;
        }

        private void OnUnderlinedOff(object sender, RoutedEventArgs e)
        {
            MailEditor.TextAttributes                     = TextAttributes.None;
        }

        /// <summary>
        /// Appends a recipient selector filled from TeamsListWithNull. Its Tag holds its position
        /// in StackTeamSelector, read before Add, and both RemoveTeamSelector and the selection
        /// handler rely on it. The main selector's handler is detached, so changing its team again
        /// adds no further box; RemoveTeamSelector reattaches it once only the main selector is
        /// left.
        /// </summary>
        private void OnNewTeamSelected(object sender, SelectionChangedEventArgs e)
        {
            var comboBox                                        = new ComboBox();

            Style style                                         = (Style)Application.Current.Resources["General_ComboBox"];
            Style styleItem                                     = (Style)Application.Current.Resources["ComboBoxItemStyle1"];

            comboBox.Style                                      = style;
            comboBox.ItemContainerStyle                         = styleItem;
            comboBox.Tag                                        = StackTeamSelector.Children.Count;
            comboBox.Height                                     = this.TeamSelector.Height;
            comboBox.ItemsSource                                = MailView.TeamsListWithNull;
            comboBox.MinWidth                                   = 50;
            comboBox.DisplayMemberPath                          = "Name";
            comboBox.SelectionChanged                           += new SelectionChangedEventHandler(newTeamSelector_SelectionChanged);

            TeamSelector.SelectionChanged                       -= OnNewTeamSelected;
            StackTeamSelector.Children.Add(comboBox);
        }

        /// <summary>
        /// Removes the selector at index by shifting each later box's selection one place down and
        /// deleting the last box, so every Tag still matches its position. Example: main, A, B,
        /// empty with A cleared becomes main, B, empty. Assigning SelectedIndex can raise
        /// newTeamSelector_SelectionChanged on the shifted boxes. Index 0, the main selector, is
        /// never removed.
        /// </summary>
        private void RemoveTeamSelector(int index)
        {
            if (index > 0 && StackTeamSelector.Children.Count > index)
            {
                for (int i = index; i < StackTeamSelector.Children.Count - 1; i++)
                {
                    ComboBox ptr = (StackTeamSelector.Children[i] as ComboBox);
                    if (ptr != null)
                    {
                        ComboBox next = (StackTeamSelector.Children[i + 1] as ComboBox);
                        if (next != null)
                        {
                            ptr.SelectedIndex = next.SelectedIndex;
                        }
                    }
                }
                if (StackTeamSelector.Children.Count > 1)
                    StackTeamSelector.Children.RemoveAt(StackTeamSelector.Children.Count - 1);
            }
            if (StackTeamSelector.Children.Count == 1)
            {
                TeamSelector.SelectionChanged += OnNewTeamSelected;
            }
        }

        /// <summary>
        /// Choosing index 0 removes this box, and any other choice in the last box appends a new
        /// one, so a spare selector stays at the end for the next recipient.
        /// </summary>
        private void newTeamSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                if (comboBox.SelectedIndex == 0)
                {
                    // Tag was stored as a boxed int, which unboxes to int? here; a box without
                    // such a Tag is ignored.
                    int? index = comboBox.Tag as int?;
                    if (index != null)
                    {
                        RemoveTeamSelector((int)index);
                    }
                }
                else
                {
                    int? index = comboBox.Tag as int?;
                    if (index != null && ((int)index == StackTeamSelector.Children.Count - 1))
                    {
                        OnNewTeamSelected(sender, e);
                    }
                }
            }
                        

        }

    }
}
