/*
 * Code-behind for a page that sets up and shows the _gamePlanLight element around the base Show.
 * It shows a TASK_DONE_BY_IA message box when Identifier.Instance.HandleGameplan is false, and
 * sends each playbook click to DoTransition.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Client.Utils;

namespace Client.Pages.GamePlan
{
    public partial class GamePlan : FootUsPage
    {
        public GamePlan()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        public override void Show()
        {
            // Init runs before base.Show and the element's own Show runs after it, so the element
            // is prepared first and revealed last.
            _gamePlanLight.Init();
            base.Show();
            _gamePlanLight.Show();
            if (!Identifier.Instance.HandleGameplan)
            {
                CurrentPage.ShowMessageBox("TASK_DONE_BY_IA", true);
            }
        }

        /// <summary>
        /// The playbooks are the page's Transition1 and Transition2 (Page registers them).
        /// </summary>
        private void OnPlaybookOffensiveClick(object sender, RoutedEventArgs e)
        {
            DoTransition(TransitionType.Transition1);
        }

        private void OnPlaybookDefensiveClick(object sender, RoutedEventArgs e)
        {
            DoTransition(TransitionType.Transition2);
        }
    }
}
