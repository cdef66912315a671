/*
 * A dialog that edits either a team (name, city, two colors, avatar) or a manager (name, avatar)
 * of a CharacterProfile. Init must run first: it picks the mode, subscribes the caller's rename
 * and avatar callbacks, and copies the current values into the CharacterResumeView resource that
 * the XAML binds to. The color and avatar buttons update only the view. The profile itself changes
 * only when BtnYes_Click passes validation; it then raises the rename callback, drops both
 * callbacks and invokes the stored cancel choice.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Client.Utils;
using LocalizationLib;
using Localization = LocalizationLib.Localization;
using SLReplay;
using Client.DataView;
using System.Text.RegularExpressions;


namespace Client.PageControls
{
    public partial class PopupModifyProfile : DialUserControl
    {
        private CharacterProfile _character;
        private bool _bModifyTeam = false;

        /// <summary>
        /// The view is fetched from the control's resources on each access. The as cast yields null
        /// if the key holds another type, so every View use depends on the XAML defining
        /// CharacterResumeViewDS.
        /// </summary>
        public CharacterResumeView View
        {
            get
            {
                return Resources["CharacterResumeViewDS"] as CharacterResumeView;
            }
        }

        public delegate void ChangeProfileHandler(CharacterProfile profile);

        private event ChangeProfileHandler RenameProfile;
        private event ChangeProfileHandler BeginUploadAvatar;

        /// <summary>
        /// This property is write-only: assigning replaces any previously stored handler rather
        /// than adding to it. The handler runs only after a successful confirm.
        /// </summary>
        public override DialBox.DialBoxChoice Cancel
        {
            set
            {
                _cancel = value;
            }
        }

        private event DialBox.DialBoxChoice _cancel;

        public PopupModifyProfile()
            :base()
        {
            InitializeComponent();
            this.SetValue(LocalizedControl.ControlContentProperty, this.Content);
        }

        public void Init(CharacterProfile character, bool bModifyTeam, ChangeProfileHandler renameDelegate, ChangeProfileHandler uploadAvatarDelegate)
        {
            _bModifyTeam = bModifyTeam;
            //delegates for callbacks 
            RenameProfile += renameDelegate;
            // Handlers are added with +=, so calling Init again before a confirm stacks a second
            // copy of each callback until BtnYes_Click resets both events to null.
            BeginUploadAvatar += uploadAvatarDelegate;

            _character = character;

            //determine if this is a modification of Manager or team
            _colorPicker.Visibility = Visibility.Visible;
            if (_bModifyTeam)
            {
                _colorPicker.Visibility = Visibility.Visible;
                _colorGrid.Visibility = Visibility.Visible;
                _teamTown.Visibility = Visibility.Visible;
                TextModifyProfile.Text = Localization.FormatString("POPUP_MODIFY_TEAM");
                View.Name = character.View.TeamName;
                View.CityName = character.View.Manager.City;
                View.Avatar = character.View.TeamImage;
                primaryColor.Background = ImageManager.GetBrush(character.View.Manager.PrimaryColor);
                secondaryColor.Background = ImageManager.GetBrush(character.View.Manager.SecondaryColor);
            }
            else
            {
                _colorPicker.Visibility = Visibility.Hidden;
                _colorGrid.Visibility = Visibility.Hidden;
                _teamTown.Visibility = Visibility.Hidden;
                TextModifyProfile.Text = Localization.FormatString("POPUP_MODIFY_PROFILE");
                View.Name = character.View.ManagerName;
                View.Avatar = character.View.ManagerImage;
            }
        }

        /// <summary>
        /// Rejects text shorter than 3 characters, then removes spaces and rejects any remaining
        /// non-word character. The length test runs before spaces are removed, so "A B" passes as
        /// "AB", while "St-Ex" fails on the hyphen.
        /// </summary>
        private bool CheckString(string text)
        {
            if (text.Length < 3)
                return false;
            text = text.Replace(" ", "");
            return !Regex.IsMatch(text, @"\W");
        }
        /// <summary>
        /// Stops at the first bad field, so only one error message is shown even when both name and
        /// city are invalid.
        /// </summary>
        private bool CheckDataTeam()
        {
            if (!CheckString(View.Name))
            {
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_TEAM_NAME",true);
                return false;
            }
            if (!CheckString(View.CityName))
            {
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_CITY_NAME",true);
                return false;
            }
            return true;
        }
        private bool CheckDataManager()
        {
            if (!CheckString(View.Name))
            {
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_MANAGER_NAME",true);
                return false;
            }
            return true;
        }

        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            //apply modification

            if (_bModifyTeam)
            {
                // On a failed check the method returns before touching the profile or the
                // callbacks, so the dialog stays open for another try.
                if (!CheckDataTeam())
                    return;
                _character.View.TeamName = View.Name;
                _character.View.Manager.City = View.CityName;
                // Each color is written twice: once converted by ImageManager onto the manager,
                // and once as Color.ToString() text, such as "#FFFF0000", onto the view.
                _character.View.Manager.PrimaryColor = ImageManager.ConvertColor(primaryColor.Background as SolidColorBrush);
                _character.View.Manager.SecondaryColor = ImageManager.ConvertColor(secondaryColor.Background as SolidColorBrush);
                _character.View.PrimaryColor = (primaryColor.Background as SolidColorBrush).Color.ToString();
                _character.View.SecondaryColor = (secondaryColor.Background as SolidColorBrush).Color.ToString();
            }
            else
            {
                if (!CheckDataManager())
                    return;
                _character.View.ManagerName = View.Name;
            }
            if (RenameProfile != null)
                RenameProfile(_character);

            // Clearing the events after the callback stops a later Init on this instance from
            // firing the same handlers twice.
            RenameProfile = null;
            BeginUploadAvatar = null;

            if(_cancel != null)
                _cancel();
        }

        private void OnUploadAvatar(object sender, RoutedEventArgs e)
        {
            if (BeginUploadAvatar != null)
            {
                // The avatar callback runs synchronously. The view then re-reads the image from
                // the profile, so whatever the callback stored shows at once.
                BeginUploadAvatar(_character);
                CharacterResumeView view = Resources["CharacterResumeViewDS"] as CharacterResumeView;
                if (_bModifyTeam)
                    view.Avatar = _character.View.TeamImage;
                else
                    view.Avatar = _character.View.ManagerImage;
            }
        }

        /// <summary>
        /// Picker colors go only to the button backgrounds; they reach the profile when
        /// BtnYes_Click reads those backgrounds back.
        /// </summary>
        private void ChangeSecondary(object sender, RoutedEventArgs e)
        {
            secondaryColor.Background = new SolidColorBrush(_colorPicker.GetColor());
        }

        private void ChangePrimaryColor(object sender, RoutedEventArgs e)
        {
            primaryColor.Background = new SolidColorBrush(_colorPicker.GetColor());
        }
    }
}
