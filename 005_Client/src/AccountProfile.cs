using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Client.DataView;
using Client.PageControls;
using Client.Utils;
using DataBaseLite;
using Localization = LocalizationLib.Localization;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Join;
using Server.Sql.Object;

namespace Client
{
    /// <summary>
    /// The account profile page (Page.xaml accountProfile, MyAccount's Profile): the account's
    /// login, e-mail and cyans (GetAccountCyans), and its characters (GetDataCharacterContainer),
    /// each with "modify character" and "modify team": bought through ShopView (ModifyCharacter,
    /// ModifyTeam), the change is made in PopupModifyProfile, paid, then saved through
    /// UpdateManager or UpdateTeam.
    /// </summary>
    public class AccountProfile : FootUsPage
    {
        private readonly TextBlock _account = new TextBlock();
        private readonly StackPanel _characters = new StackPanel();

        public AccountProfile()
        {
            DataContext = ShopView.Instance;
            TextBlock money = new TextBlock();
            money.SetBinding(TextBlock.TextProperty, new Binding("MoneyLeft.LocalizedValue"));
            StackPanel panel = new StackPanel();
            panel.Children.Add(_account);
            panel.Children.Add(money);
            panel.Children.Add(_characters);
            Content = new ScrollViewer { Content = panel };
        }

        public override void Show()
        {
            ShopView.Instance.UpdateMoney();

            GetAccountCyans account = new GetAccountCyans();
            account.Completed += (sender, e) =>
            {
                if (DBError.CheckDBResult(e, this) && DBError.CheckDBResult(e.Result) && e.Result.Data.Count > 0)
                {
                    SqlAccount sqlAccount = e.Result.Data.Values.First();
                    _account.Text = sqlAccount.Login + " (" + sqlAccount.Email + ")";
                }
            };
            account.DoWork(new SqlFilterAccount { Id = Identifier.Instance.IdAccount }, this);

            LoadCharacters();
            base.Show();
        }

        private void LoadCharacters()
        {
            GetDataCharacterContainer characters = new GetDataCharacterContainer();
            characters.Completed += (sender, e) =>
            {
                _characters.Children.Clear();
                if (!DBError.CheckDBResult(e, this) || e.Result == null || e.Result.DicFullManager == null)
                    return;
                foreach (SqlFullManager manager in e.Result.DicFullManager.Data.Values)
                {
                    SqlFullManager character = manager;
                    StackPanel row = new StackPanel { Orientation = Orientation.Horizontal };
                    row.Children.Add(new TextBlock { Text = character.Name + " - " + character.TeamName, Margin = new Thickness(4) });
                    Button modifyCharacter = new Button { Content = Localization.FormatString("POPUP_MODIFY_PROFILE"), Margin = new Thickness(4) };
                    modifyCharacter.Click += (s, a) => Modify(character, false);
                    Button modifyTeam = new Button { Content = Localization.FormatString("POPUP_MODIFY_TEAM"), Margin = new Thickness(4) };
                    modifyTeam.Click += (s, a) => Modify(character, true);
                    row.Children.Add(modifyCharacter);
                    row.Children.Add(modifyTeam);
                    _characters.Children.Add(row);
                }
            };
            characters.DoWork(Identifier.Instance.IdAccount, this);
        }

        /// <summary>
        /// The purchase is confirmed first; the change is then made in the popup and paid when
        /// it is validated.
        /// </summary>
        private void Modify(SqlFullManager manager, bool bModifyTeam)
        {
            uint world = (uint)(manager.IdWorld ?? 0);
            CharacterProfile profile = new CharacterProfile();
            profile.View.Manager = manager;
            profile.View.ManagerName = manager.Name;
            ShopView.Instance.Buy(manager.Id, bModifyTeam ? TypePurchase.eModifyTeam : TypePurchase.eModifyCharacter, this,
                () => Save(profile, bModifyTeam),
                () =>
                {
                    PopupModifyProfile popup = new PopupModifyProfile();
                    popup.Init(profile, bModifyTeam, changed => ShopView.Instance.DoEffectivePurchase((uint)manager.Id, world), null);
                    ShowDialBoxCustom(popup, true);
                },
                world);
        }

        /// <summary>Saves the paid change the popup wrote into the profile.</summary>
        private void Save(CharacterProfile profile, bool bModifyTeam)
        {
            SqlFullManager manager = profile.View.Manager;
            if (bModifyTeam)
            {
                UpdateTeam update = new UpdateTeam();
                update.Completed += (sender, e) => Saved(e.Error, e.Result);
                update.DoWork(new SqlTeam(manager.IdTeam ?? 0) { Name = manager.TeamName, City = manager.City, ColorPrimary = manager.PrimaryColor, ColorSecondary = manager.SecondaryColor, IdWorld = manager.IdWorld }, true, this);
            }
            else
            {
                UpdateManager update = new UpdateManager();
                update.Completed += (sender, e) => Saved(e.Error, e.Result);
                SqlManager changed = new SqlManager { Name = profile.View.ManagerName, IdWorld = manager.IdWorld };
                changed.Id = manager.Id;
                update.DoWork(changed, true, this);
            }
        }

        private void Saved(System.Exception error, Server.Tool.StatusInfo result)
        {
            if (error != null || !result.Status)
                ShowMessageBox(error == null ? result.Message : "ERROR_COM", true);
            LoadCharacters();
        }
    }
}
