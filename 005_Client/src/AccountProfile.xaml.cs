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
    public partial class AccountProfile : FootUsPage
    {
        public AccountProfileView View
        {
            get { return Resources["AccountProfileViewDS"] as AccountProfileView; }
        }

        public AccountProfile()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        public override void Show()
        {
            ShopView.Instance.UpdateMoney();
            View.LoadAccount();
            View.LoadCharacters();
            base.Show();
        }

        private void OnModifyCharacter(object sender, RoutedEventArgs e)
        {
            Modify(((sender as Button).DataContext as AccountCharacterRow).Manager, false);
        }

        private void OnModifyTeam(object sender, RoutedEventArgs e)
        {
            Modify(((sender as Button).DataContext as AccountCharacterRow).Manager, true);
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
            View.LoadCharacters();
        }
    }
}
