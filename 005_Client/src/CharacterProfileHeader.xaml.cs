/*
 * Code-behind for the character profile header strip, which stays hidden until Show fills it from
 * the current profile and from the values held in Identifier. The first instance created becomes
 * the static Instance. Each instance also registers itself as
 * Identifier.Instance.CharacterProfileHeader, so the two can point to different objects if more
 * than one is created. The arrow button switches the strip between the "Hide" and "Unhide" visual
 * states, and c_minimaze records which state comes next.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using DataBaseLite;
using Client.Utils;
using System.Globalization;
using Client.DataView;

namespace Client
{
    public partial class CharacterProfileHeader : UserControl
    {
        #region Instance (2) 

        static CharacterProfileHeader()
        {
        }
        #endregion Instance

        #region Static (2) 

        // Public Static Properties (1 of 2) 

        public static CharacterProfileHeader Instance { get { return m_Instance; } }
        static CharacterProfileHeader m_Instance;

        #endregion Static

        #region others

        /// <summary>
        /// Taken from the control's resources on every read; null if "SalariesViewDS" is missing or
        /// of another type.
        /// </summary>
        public SalariesView salariesView {get{return this.Resources["SalariesViewDS"] as SalariesView;}}
        
        /// <summary>
        /// Starts true, so the first arrow click plays "Hide" and later clicks alternate.
        /// </summary>
        private bool c_minimaze = true;

        #endregion others

        #region Constructors (1) 

        public CharacterProfileHeader()
        {
            // Only the first constructed header is kept in Instance; later ones do not replace it.
            if (m_Instance == null)
            {
                m_Instance = this;
            }

            InitializeComponent();

            this.Opacity = 1;

            // Laid out but hidden until Show is called.
            this.Visibility = Visibility.Hidden;

            Identifier.Instance.CharacterProfileHeader = this;
        }

        #endregion Constructors 

        #region Methods (4) 

        // Public Methods (2) 

        public void Show(CharacterProfile _currentProfile)
        {
            this.Visibility = Visibility.Visible; //afficher le profile header

            CharacterResumeView _ProfileView = this.Resources["CharacterResumeViewDS"] as CharacterResumeView;
            // Assumes a non-null profile with a View; a null here throws before anything else is
            // filled in.
            _ProfileView.Avatar = _currentProfile.View.ManagerImage;
            // Lowercases first because ToTitleCase leaves words in all capitals as they are; for
            // example "bIG bLUE" becomes "big blue" and then "Big Blue".
            ProfileName.Text = CultureInfo.InvariantCulture.TextInfo.ToTitleCase(Identifier.Instance.CharacterName.ToLower());
            // The same "City TeamName" string in capitals goes both to the visible text block and
            // to the resume view.
            TeamName.Text = (Identifier.Instance.City + " " + Identifier.Instance.TeamName).ToUpper();
            _ProfileView.TeamName = (Identifier.Instance.City + " " + Identifier.Instance.TeamName).ToUpper();
            // The summary is reset before the player list is refreshed each time the header is
            // shown.
            salariesView.BuyMoney = new Utils.LocalizedString("PAGE_SALARIES_BUY_MONEY_SUMMARY", false);
            salariesView.UpdatePlayerList();
        }

        // Private Methods (2) 

        private void BtnArrow_MouseEnter(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "MouseOver", true);
        }

        private void BtnArrow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (c_minimaze)
            {
                c_minimaze = false;
                VisualStateManager.GoToState(this, "Hide", true);
            }
            else
            {
                c_minimaze = true;
                VisualStateManager.GoToState(this, "Unhide", true);
            }
        }

        #endregion Methods 

   


    }
}
