/*
 * Show first loads the team dictionary through TeamCommon. Its callback fills the team pick lists
 * and only then asks for the mails, because each mail row's sender and recipient names are looked
 * up in that dictionary. Sending turns the typed team names into ids before calling NewMail.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Client.Utils;
using Client.Utils.Abstract;
using DataBaseLite;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>
    /// View model of Mail: the team's mails, read through SelectMail, the teams they can be sent
    /// to, and sending through NewMail to the teams named in "A;B" (a refused send is said).
    /// </summary>
    public class MailView : DataView
    {
        public ObservableCollection<UnitMail> MailList { get; private set; }
        public List<SqlTeam> TeamsList { get; private set; }
        /// <summary>
        /// Starts with a null entry so that a picker can offer no team.
        /// </summary>
        public List<SqlTeam> TeamsListWithNull { get; private set; }
        /// <summary>
        /// Empty until TeamsCompleted replaces it with the dictionary TeamCommon returns.
        /// </summary>
        public SqlDictionaryTeam _sqlDictionaryTeam;

        public MailView()
        {
            MailList = new ObservableCollection<UnitMail>();
            TeamsList = new List<SqlTeam>();
            TeamsListWithNull = new List<SqlTeam> { null };
            _sqlDictionaryTeam = new SqlDictionaryTeam();
        }

        public void Show()
        {
            TeamCommon.Instance.GetDictionary(TeamsCompleted);
        }

        private void TeamsCompleted(SqlDictionaryTeam dic, object param)
        {
            _sqlDictionaryTeam = dic;
            TeamsList = dic.Data.Values.OrderBy(team => team.Name).ToList();
            // Both lists are rebuilt as new instances and announced, so bindings take the new
            // lists.
            TeamsListWithNull = new List<SqlTeam> { null };
            TeamsListWithNull.AddRange(TeamsList);
            RaisePropertyChanged("TeamsList");
            RaisePropertyChanged("TeamsListWithNull");

            SelectMail selectMail = new SelectMail();
            selectMail.Completed += SelectMailCompleted;
            // Asks for the current team's mails.
            selectMail.DoWork(new SqlFilterMail(Identifier.Instance.IdTeam));
        }

        private void SelectMailCompleted(object sender, SelectMailCompletedEventArgs e)
        {
            // The list is cleared first, so an error leaves it empty.
            MailList.Clear();
            if (e.Error != null || e.Result == null)
                return;
            // Newest first; a mail with no date sorts last and its row shows the current time.
            foreach (SqlMail mail in e.Result.Data.Values.OrderByDescending(m => m.Date))
            {
                SqlTeam from;
                // index is the row's position, 0 for the newest. From is empty when the sender id
                // is missing or not in the dictionary; To is always the current team's name.
                MailList.Add(new UnitMail
                {
                    index = MailList.Count,
                    id = mail.Id,
                    From = mail.IdFromTeam != null && _sqlDictionaryTeam.Data.TryGetValue(mail.IdFromTeam.Value, out from) ? from.Name : "",
                    To = _sqlDictionaryTeam.Data.ContainsKey(Identifier.Instance.IdTeam) ? _sqlDictionaryTeam.Data[Identifier.Instance.IdTeam].Name : "",
                    Subject = mail.Subject,
                    Date = mail.Date ?? DateTime.Now,
                    Body = mail.Mail ?? ""
                });
            }
        }

        public void SendMail(string to, string subject, string body)
        {
            // For example, "Lions;Bears" gives two names, each matched exactly against TeamsList
            // names; names with no match are left out of IdToTeams.
            string[] names = to.Split(';');
            SqlNewMail mail = new SqlNewMail
            {
                IdToTeams = new ObservableCollection<ulong>(TeamsList.Where(team => names.Contains(team.Name)).Select(team => team.Id)),
                Subject = subject,
                Mail = body,
                FromTeamId = Identifier.Instance.IdTeam
            };
            NewMail newMail = new NewMail();
            newMail.Completed += NewMailCompleted;
            newMail.DoWork(mail);
        }

        /// <summary>
        /// A send the data service refuses is said, as a refused delete is: its message is the
        /// text id followed by the team or mail id ("ERROR_INSERT_NEW_MAIL TEAMID = 4"), and the
        /// id alone is shown.
        /// </summary>
        private void NewMailCompleted(object sender, NewMailCompletedEventArgs e)
        {
            if (!e.Result.Status)
                FootUsPage.CurrentPage.ShowMessageBox(e.Result.Message.Split(' ')[0], true);
        }

        public void DeleteMail(UnitMail mail)
        {
            // The remaining rows are renumbered so that each index equals its position again.
            MailList.Remove(mail);
            for (int i = 0; i < MailList.Count; i++)
                MailList[i].index = i;
        }
    }
}
