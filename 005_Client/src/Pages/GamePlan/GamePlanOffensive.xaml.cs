/*
 * Offensive game plan page. Before the page is shown, the shared game plan control is initialised
 * with the offense type. When the player does not handle game plans, the localized TASK_DONE_BY_IA
 * message is then shown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using Client.Utils;
using Server.Sql;

namespace Client.Pages.GamePlan
{
    /// <summary>
    /// Interaction logic for GamePlanOffensive.xaml
    /// </summary>
    public partial class GamePlanOffensive : FootUsPage
    {

        #region Constructor
        public GamePlanOffensive()
            : base()
        {
            InitializeComponent();
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
        }

        #endregion

        #region Methods

        public override void Show()
        {
            _gamePlanGeneric.Init(TypeGamePlan.OFFENSE);
            base.Show();

            // This check runs after base.Show on every Show, so the message appears each time the
            // page opens while HandleGameplan is false.
            if (Identifier.Instance.HandleGameplan == false)
                CurrentPage.ShowMessageBox("TASK_DONE_BY_IA", true);
        }
        #endregion

    }
}
