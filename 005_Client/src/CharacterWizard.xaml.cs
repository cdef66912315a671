/*
 * Runs a wizard that creates a character: the user picks a type from the characterType list,
 * spreads a pool of points over four characteristics, can import an avatar image, and then types a
 * name. All of this state lives in the CharacterCreationView held in the control's resources under
 * "CharacterCreationViewDS". Each handler looks that view up again and writes into it, and
 * GetManager and GetManagerImage read it back. Progress is shown by visual states: choosing a type
 * goes to "CharacterSelected", spending the last point goes to "CharacterName", and editing the
 * name goes to "Validation". The validation button checks the name, copies it into the view and
 * raises CharacterValidation with that view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Collections.Generic;
using Server.Sql;
using Client.DataView;
using Client.Utils;
using System.Windows.Markup;
using Server.Sql.Object;
using LocalizationLib;

namespace Client
{
    public partial class CharacterWizard : UserControl
    {
        #region Events

        /// <summary>
        /// Floor for each characteristic: the minus buttons do nothing once a value is at 10, so a
        /// point can only return to the pool from a value above it.
        /// </summary>
        private int _minCharac = 10;
        private CharacterCreationView characView = new CharacterCreationView();

        /// <summary>
        /// Wraps the LocalizedControl.ControlContentProperty dependency property; the constructor
        /// loads it with the control's own Content.
        /// </summary>
        public object ControlContent
        {
            get { return GetValue(LocalizedControl.ControlContentProperty); }
            set { SetValue(LocalizedControl.ControlContentProperty, value); }
        }

        /// <summary>
        /// Carries the creation view to CharacterValidation listeners, with the chosen type,
        /// characteristics, name and image already written into it.
        /// </summary>
        public class CharacterValidationEventArgs : EventArgs
        {
            public CharacterCreationView CharacterView { get; private set; }
            public CharacterValidationEventArgs(CharacterCreationView view) : base() { this.CharacterView = view; }
        }

        public delegate void CharacterValidationEventHandler(Object sender, CharacterValidationEventArgs e);
        /// <summary>
        /// Backing delegate for CharacterValidation. CharacterValidationClick reads it directly,
        /// and RaiseCharacterValidation also reads it, so both see the same subscriber list.
        /// </summary>
        private CharacterValidationEventHandler _characterValidation;

        public event CharacterValidationEventHandler CharacterValidation
        {
            // Delegate.Combine with a null first argument returns the added handler, so the first
            // subscriber simply becomes the field's value.
            add { _characterValidation = (CharacterValidationEventHandler)System.Delegate.Combine(_characterValidation, value); }
            remove { _characterValidation = (CharacterValidationEventHandler)System.Delegate.Remove(_characterValidation, value); }
        }


        protected void RaiseCharacterValidation()
        {

            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot leave a null delegate to invoke.
            CharacterValidationEventHandler copy = _characterValidation;

            CharacterCreationView CharacView = this.Resources["CharacterCreationViewDS"] as CharacterCreationView;
            if (copy != null)
            {
                copy(this, new CharacterValidationEventArgs(CharacView));
            }

        }

        /// <summary>
        /// Builds the SqlManager from the view through ToSqlManager. Returns null when the resource
        /// is missing or is not a CharacterCreationView.
        /// </summary>
        public Server.Sql.Object.SqlManager GetManager()
        {
            CharacterCreationView CharacView = this.Resources["CharacterCreationViewDS"] as CharacterCreationView;
            if (CharacView != null)
                return CharacView.ToSqlManager();
            return null;
        }
        #endregion

        /// <summary>
        /// Wraps the imported avatar bytes in a SqlImage with Id 0. Returns null when there is no
        /// view or no image, or when the image is the one ImageManager.GetGmImage returns, so that
        /// default picture is never sent as the avatar.
        /// </summary>
        public SqlImage GetManagerImage()
        {
            CharacterCreationView CharacView = this.Resources["CharacterCreationViewDS"] as CharacterCreationView;
            if (CharacView != null && CharacView.ManagerImage != null && CharacView.ManagerImage != ImageManager.GetGmImage())
                return new SqlImage() { Id = 0, Data = CharacView.ImageBuffer };
            return null;
        }
        #region Constructor

        public CharacterWizard()
        {
            // Must run first: it builds the content and the resources that every later lookup of
            // "CharacterCreationViewDS" depends on.
            InitializeComponent();
            SetValue(LocalizedControl.ControlContentProperty, Content);


            Loaded += new RoutedEventHandler(Wizard_Loaded);


            CharacterCreationView CharacView = this.Resources["CharacterCreationViewDS"] as CharacterCreationView;

        }

        #endregion
        #region Branchement partant des pages
        private void Wizard_Loaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion
        #region States
        /// <summary>
        /// Enters the same "LoadedVisualState" that UserControl_Loaded uses, with animated
        /// transitions.
        /// </summary>
        public void Show()
        {
            VisualStateManager.GoToState(this, "LoadedVisualState", true);
        }


        /// <summary>
        /// Clearing the selection can raise SelectionChanged, which moves to "CharacterSelected".
        /// Going to "NoCharacterSelected" last, without transitions, makes that the state that
        /// wins. Init resets the view's own values.
        /// </summary>
        public void Clear()
        {
            CharacterCreationView CharacView = this.Resources["CharacterCreationViewDS"] as CharacterCreationView;
            characterType.SelectedIndex = -1;
            if (CharacView != null)
                CharacView.Init();

            VisualStateManager.GoToState(this, "NoCharacterSelected", false);
        }
        #endregion



        #region helper


        /// <summary>
        /// check that the string, spaces removed, has at least 3 characters and only word characters
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        bool CheckString(string text)
        {
            // Only plain spaces are removed. For example, "Al Bo" becomes "AlBo" and passes the
            // length test, while "A b" becomes "Ab" and fails it.
            string check = text.Replace(" ", "");

            if (check.Length < 3)
                return false;

            // \W matches any character that is not a letter, digit or underscore, so "Jo-e" or
            // "Zoé!" is rejected on its first such character.
            if (System.Text.RegularExpressions.Regex.IsMatch(check, @"\W"))
                return false;

            return true;
        }
        /// <summary>
        /// Shows the "ERROR_MANAGER_NAME" message and stops validation when characterName fails
        /// CheckString.
        /// </summary>
        private bool CheckDataManager()
        {
            if (!CheckString(characterName.Text))
            {
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_MANAGER_NAME", true);
                return false;
            }
            return true;
        }



        #endregion

        /// <summary>
        /// Also called from CharacterValidationClick, so the name shown in the box is always copied
        /// into the view before listeners receive it.
        /// </summary>
        private void validationName_Click(object sender, RoutedEventArgs e)
        {

            VisualStateManager.GoToState(this, "Validation", true);

            CharacterCreationView CharacView = this.Resources["CharacterCreationViewDS"] as CharacterCreationView;
            if (CharacView != null)
                CharacView.CharacterName = characterName.Text;
        }






        private void backClick(object sender, RoutedEventArgs e)
        {
            FootUsPage.CurrentPage.DoTransition(FootUsPage.TransitionType.Home);
        }



        /// <summary>
        /// Moves to "CharacterSelected" on every selection change. When nothing is selected, or the
        /// item is not a DisplayParameter&lt;TypeManager&gt;, the view keeps its previous
        /// CharacterType.
        /// </summary>
        private void OnCharacterTypeSelectionChange(object sender, SelectionChangedEventArgs e)
        {
            VisualStateManager.GoToState(this, "CharacterSelected", true);
            CharacterCreationView CharacView = this.Resources["CharacterCreationViewDS"] as CharacterCreationView;
            if (CharacView != null)
            {
                DisplayParameter<TypeManager> DP = characterType.SelectedItem as DisplayParameter<TypeManager>;
                if (DP != null)
                    CharacView.CharacterType = DP.Value;
            }
        }

        #region Avatar

        /// <summary>
        /// On success, keeps both the displayable source and the raw buffer; GetManagerImage later
        /// sends the buffer. A size failure shows "ERROR_SIZE_IMAGE", and any other result is
        /// ignored without a message.
        /// </summary>
        private void OnUploadAvatar(object sender, RoutedEventArgs e)
        {

            Utils.ImageManager ib = new Utils.ImageManager(16384);
            Utils.ImageManager.Loading res = ib.ImportImageFile();
            switch (res)
            {
                case Utils.ImageManager.Loading.Successed:
                    CharacterCreationView CharacView = this.Resources["CharacterCreationViewDS"] as CharacterCreationView;
                    CharacView.ManagerImage = ib.GetImageSource();
                    CharacView.ImageBuffer = ib.Buffer;
                    break;
                case Utils.ImageManager.Loading.InvalidImageSize:
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_SIZE_IMAGE", true);
                    break;
                default:
                    break;
            }
        }



        #endregion

        #region Points / Charac buttons


        /// <summary>
        /// When the pool is empty, the wizard first steps back from the name stage to
        /// "CharacterSelected", because freeing a point reopens allocation. The state still changes
        /// when Char1 is already at the floor and nothing is freed. For example, Char1 12 with
        /// Points 0 becomes Char1 11 with Points 1.
        /// </summary>
        private void Char1MoinsClick(object sender, RoutedEventArgs e)
        {
            CharacterCreationView CharacView = this.Resources["CharacterCreationViewDS"] as CharacterCreationView;
            if (CharacView != null)
            {
                if (CharacView.Points == 0)
                    VisualStateManager.GoToState(this, "CharacterSelected", true);

                if (CharacView.Char1 > _minCharac)
                {
                    CharacView.Char1--;
                    CharacView.Points++;
                }
            }
        }
        /// <summary>
        /// Same rule as Char1MoinsClick, applied to Char2.
        /// </summary>
        private void Char2MoinsClick(object sender, RoutedEventArgs e)
        {
            CharacterCreationView CharacView = this.Resources["CharacterCreationViewDS"] as CharacterCreationView;
            if (CharacView != null)
            {
                if (CharacView.Points == 0)
                    VisualStateManager.GoToState(this, "CharacterSelected", true);

                if (CharacView.Char2 > _minCharac)
                {
                    CharacView.Char2--;
                    CharacView.Points++;
                }
            }
        }
        /// <summary>
        /// Same rule as Char1MoinsClick, applied to Char3.
        /// </summary>
        private void Char3MoinsClick(object sender, RoutedEventArgs e)
        {
            CharacterCreationView CharacView = this.Resources["CharacterCreationViewDS"] as CharacterCreationView;
            if (CharacView != null)
            {
                if (CharacView.Points == 0)
                    VisualStateManager.GoToState(this, "CharacterSelected", true);

                if (CharacView.Char3 > _minCharac)
                {
                    CharacView.Char3--;
                    CharacView.Points++;
                }
            }
        }
        /// <summary>
        /// Same rule as Char1MoinsClick, applied to Char4.
        /// </summary>
        private void Char4MoinsClick(object sender, RoutedEventArgs e)
        {
            CharacterCreationView CharacView = this.Resources["CharacterCreationViewDS"] as CharacterCreationView;
            if (CharacView != null)
            {
                if (CharacView.Points == 0)
                    VisualStateManager.GoToState(this, "CharacterSelected", true);

                if (CharacView.Char4 > _minCharac)
                {
                    CharacView.Char4--;
                    CharacView.Points++;
                }
            }
        }

        /// <summary>
        /// Moves one point from the pool into Char1, so Char1 plus Points stays constant. When the
        /// pool is empty afterwards, or was already empty, the wizard moves on to "CharacterName".
        /// For example, Char1 10 with Points 1 becomes Char1 11 with Points 0 and shows the name
        /// step.
        /// </summary>
        private void Char1PlusClick(object sender, RoutedEventArgs e)
        {
            CharacterCreationView CharacView = this.Resources["CharacterCreationViewDS"] as CharacterCreationView;
            if (CharacView != null)
            {
                if (CharacView.Points > 0)
                {
                    CharacView.Char1++;
                    CharacView.Points--;
                }

                if (CharacView.Points == 0)
                    VisualStateManager.GoToState(this, "CharacterName", true);
            }
        }
        /// <summary>
        /// Same rule as Char1PlusClick, applied to Char2.
        /// </summary>
        private void Char2PlusClick(object sender, RoutedEventArgs e)
        {
            CharacterCreationView CharacView = this.Resources["CharacterCreationViewDS"] as CharacterCreationView;
            if (CharacView != null)
            {
                if (CharacView.Points > 0)
                {
                    CharacView.Char2++;
                    CharacView.Points--;
                }

                if (CharacView.Points == 0)
                    VisualStateManager.GoToState(this, "CharacterName", true);
            }
        }
        /// <summary>
        /// Same rule as Char1PlusClick, applied to Char3.
        /// </summary>
        private void Char3PlusClick(object sender, RoutedEventArgs e)
        {
            CharacterCreationView CharacView = this.Resources["CharacterCreationViewDS"] as CharacterCreationView;
            if (CharacView != null)
            {
                if (CharacView.Points > 0)
                {
                    CharacView.Char3++;
                    CharacView.Points--;
                }

                if (CharacView.Points == 0)
                    VisualStateManager.GoToState(this, "CharacterName", true);
            }
        }
        /// <summary>
        /// Same rule as Char1PlusClick, applied to Char4.
        /// </summary>
        private void Char4PlusClick(object sender, RoutedEventArgs e)
        {
            CharacterCreationView CharacView = this.Resources["CharacterCreationViewDS"] as CharacterCreationView;
            if (CharacView != null)
            {
                if (CharacView.Points > 0)
                {
                    CharacView.Char4++;
                    CharacView.Points--;
                }

                if (CharacView.Points == 0)
                    VisualStateManager.GoToState(this, "CharacterName", true);
            }
        }


        /// <summary>
        /// Any edit to the name returns the wizard to "Validation", whatever step it was showing.
        /// </summary>
        private void characterName_TextChanged(object sender, TextChangedEventArgs e)
        {
            VisualStateManager.GoToState(this, "Validation", true);
        }

     



        /// <summary>
        /// An invalid name stops here with a message, so listeners are called only with a name that
        /// passed CheckString.
        /// </summary>
        private void CharacterValidationClick(object sender, RoutedEventArgs e)
        {


            if (!CheckDataManager())
            {
                return;
            }
            // The typed name goes into the view, which GetManager turns into the manager saved.
            validationName_Click(sender, e);

            // The handler list is read and invoked directly, and nothing is called when no one has
            // subscribed.
            if (_characterValidation != null)
            {
                CharacterCreationView CharacView = this.Resources["CharacterCreationViewDS"] as CharacterCreationView;

                _characterValidation(this, new CharacterValidationEventArgs(CharacView));
            }
        }

      
        #endregion

       
        /// <summary>
        /// Moves the selection up by one and clamps it at the first item. With nothing selected, -1
        /// - 1 = -2 clamps to 0, so the first type gets selected.
        /// </summary>
        private void Up_Click(object sender, RoutedEventArgs e)
        {
            if (characterType.Items.Count > 0)
            {
                int idx = characterType.SelectedIndex - 1;
                if (idx < 0)
                    idx = 0;

                characterType.SelectedIndex = idx;
            }
        }
        /// <summary>
        /// Moves the selection down by one and clamps it at the last item. With nothing selected,
        /// -1 + 1 = 0 selects the first type. A list with a single item is left unchanged.
        /// </summary>
        private void Down_Click(object sender, RoutedEventArgs e)
        {
            if (characterType.Items.Count > 1)
            {
                int idx = characterType.SelectedIndex + 1;
                if (idx >= characterType.Items.Count)
                    idx = characterType.Items.Count - 1;

                characterType.SelectedIndex = idx;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

            // Only switches the visual state; no data in the view changes.
            VisualStateManager.GoToState(this, "ButtonNext", true);

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            VisualStateManager.GoToState(this, "LoadedVisualState", true);
        }

        /// <summary>
        /// Each of the four info bars has a pair of states: entering plays "InfoBarNN" and leaving
        /// plays "InfoBarNN_Out".
        /// </summary>
        private void Grid_Bar_MouseEnter(object sender, MouseEventArgs e)
        {

            VisualStateManager.GoToState(this, "InfoBar01", true);
        }

        private void Grid_Bar_MouseLeave(object sender, MouseEventArgs e)
        {


            VisualStateManager.GoToState(this, "InfoBar01_Out", true);
        }

        private void _02_MouseEnter(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "InfoBar02", true);
        }

        private void _02_MouseLeave(object sender, MouseEventArgs e)
        {


            VisualStateManager.GoToState(this, "InfoBar02_Out", true);
        }

        private void _03_MouseEnter(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "InfoBar03", true);
        }

        private void _03_MouseLeave(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "InfoBar03_Out", true);
        }

        private void _04_MouseEnter(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "InfoBar04", true);
        }

        private void _04_MouseLeave(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "InfoBar04_Out", true);
        }
    }
}
