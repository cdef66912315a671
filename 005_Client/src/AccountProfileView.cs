/*
 * Fills the account profile's bound text and character rows from two data-service calls. Each call
 * returns through a Completed handler that writes the properties the page binds to. AccountProfile
 * calls LoadAccount and LoadCharacters when it is shown, and calls LoadCharacters again after a
 * save.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Client.Utils;
using DataBaseLite;
using Server.Sql.Filter;
using Server.Sql.Join;
using Server.Sql.Object;

namespace Client
{
    /// <summary>A character as the profile lists it (the template reads properties).</summary>
    public class AccountCharacterRow
    {
        public SqlFullManager Manager { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// The account profile's data: the account's login and e-mail (GetAccountCyans) and its
    /// characters (GetDataCharacterContainer).
    /// </summary>
    public class AccountProfileView : Client.DataView.DataView
    {
        private string _account;

        public string Account
        {
            get { return _account; }
            // The private setter raises PropertyChanged, so the bound text changes when the
            // asynchronous reply arrives.
            private set { _account = value; RaisePropertyChanged("Account"); }
        }

        public ObservableCollection<AccountCharacterRow> Characters { get; private set; }

        public LocalizedString ModifyProfileText { get; private set; }
        public LocalizedString ModifyTeamText { get; private set; }

        public AccountProfileView()
        {
            Characters = new ObservableCollection<AccountCharacterRow>();
            ModifyProfileText = new LocalizedString("POPUP_MODIFY_PROFILE");
            ModifyTeamText = new LocalizedString("POPUP_MODIFY_TEAM");
        }

        public void LoadAccount()
        {
            GetAccountCyans account = new GetAccountCyans();
            account.Completed += (sender, e) =>
            {
                // Account is set only when both DBError checks pass and at least one row came
                // back; otherwise it keeps its previous value, which is null at first.
                if (DBError.CheckDBResult(e, this) && DBError.CheckDBResult(e.Result) && e.Result.Data.Count > 0)
                {
                    // With several rows, the first of the dictionary's values is taken.
                    SqlAccount sqlAccount = e.Result.Data.Values.First();
                    // Shown as "Login (Email)".
                    Account = sqlAccount.Login + " (" + sqlAccount.Email + ")";
                }
            };
            account.DoWork(new SqlFilterAccount { Id = Identifier.Instance.IdAccount }, this);
        }

        public void LoadCharacters()
        {
            GetDataCharacterContainer characters = new GetDataCharacterContainer();
            characters.Completed += (sender, e) =>
            {
                // The rows are cleared before any check, so a failed or empty reply leaves an
                // empty list rather than old rows.
                Characters.Clear();
                if (!DBError.CheckDBResult(e, this) || e.Result == null || e.Result.DicFullManager == null)
                    return;
                foreach (SqlFullManager manager in e.Result.DicFullManager.Data.Values)
                    Characters.Add(new AccountCharacterRow { Manager = manager, Text = manager.Name + " - " + manager.TeamName });
            };
            // The characters are those of the logged-in account; this view is passed as the user
            // state.
            characters.DoWork(Identifier.Instance.IdAccount, this);
        }
    }
}
