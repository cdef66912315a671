/*
 * Shows the special game plan page. On display it first sets the shared _gamePlanGeneric control
 * to the SPECIAL plan type and then runs the base display logic. If the identified user does not
 * handle game plans, it then shows a message on the current page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Client.DataView;
using LocalizationLib;
using Server.Sql;
using Client.Utils;

namespace Client.Pages.GamePlan
{
    public partial class GamePlanSpecial : FootUsPage
    {
        public GamePlanSpecial()
        {
            // Required to initialize variables
            InitializeComponent();

            // Sets the content of the page
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
        }

        /// <summary>
        /// Called when displaying the page 
        /// </summary>
        public override void Show()
        {
            // Init is called before base.Show, so the control already holds the SPECIAL type when
            // the base display logic runs.
            _gamePlanGeneric.Init(Server.Sql.TypeGamePlan.SPECIAL);
            base.Show();
            if (!Client.Utils.Identifier.Instance.HandleGameplan)
            {
                FootUsPage.CurrentPage.ShowMessageBox("TASK_DONE_BY_IA", true);
            }
        }
    }
}
