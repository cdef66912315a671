/*
 * Shows a summary of one character. Init copies the character's name and decoded image into the
 * CharacterResumeView resource and puts the manager value in a text block. It then registers
 * string variables for the localizer and localizes the whole control tree. Mouse handlers move
 * both this control and the event sender into matching visual states. Init has to be called on an
 * already constructed control, because it reads the view from resources that InitializeComponent
 * loads.
 */
namespace Client {
    using Client.Utils;
    using LocalizationLib;
    using Localization = LocalizationLib.Localization;
    using Server.Sql.Join;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    
    
    public partial class CharacterResume : System.Windows.Controls.UserControl {
        public CharacterResume() {

            this.InitializeComponent();
            // This runs after InitializeComponent because Content is only filled once the markup
            // has loaded; the localizer attached property then holds that content.
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
        }

        public void Init(SqlFullManager character) {

            // The view is the instance declared in this control's resources, so setting its
            // properties updates whatever the markup binds to it.
            CharacterResumeView view = (this.Resources["CharacterResumeViewDS"] as CharacterResumeView);

            ImageManager img = new ImageManager();
            img.Buffer = character.ImageData;
            view.Name = character.Name;
            view.Avatar = img.GetImageSource();
            this.TypeManager.Text = character.Manager.ToString();
            LocalizationLib.Localization.SetStringVariable("$TEAM_NAME", character.TeamName);
            // One connection time gives two variables, a short date and a short time, both
            // formatted with the current culture.
            LocalizationLib.Localization.SetStringVariable("$DATE", ((DateTime)character.DateConnection).ToShortDateString());
            LocalizationLib.Localization.SetStringVariable("$HOUR", ((DateTime)character.DateConnection).ToShortTimeString());
            // Values with no data yet are registered as "--" so that their placeholders still get
            // replaced.
            LocalizationLib.Localization.SetStringVariable("$NB_YEAR", "--");
            LocalizationLib.Localization.SetStringVariable("$TALENTS", "--");
            LocalizationLib.Localization.SetStringVariable("$POPULARITY", "--");
            LocalizationLib.Localization.SetStringVariable("$ACHIEVEMENTS", "--");
            // This must come after every SetStringVariable call so that the localized texts in
            // this control use the values just registered.
            Localization.LocalizeTraversal(this);
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e) {
            VisualStateManager.GoToState(this, "MouseIn", true);
            // The sender is moved to the same state as this control, so a child control that
            // raised the event animates together with it.
            VisualStateManager.GoToState(sender as Control, "MouseIn", true);
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e) {
            VisualStateManager.GoToState(this, "MouseOut", true);
            VisualStateManager.GoToState(sender as Control, "MouseOut", true);
        }

        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            VisualStateManager.GoToState(this, "Pressed", true);
            VisualStateManager.GoToState(sender as Control, "Pressed", true);
        }
    }
}
