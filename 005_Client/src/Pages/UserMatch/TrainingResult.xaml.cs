using System.Windows;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.UserMatch
{
    /// <summary>
    /// The training match result page (Page.xaml pageTrainingResult), shown at hour 23 of a match
    /// day: the team's last training results, and the player's choice of match. The choice is
    /// handed to the scheduler loop of Page through SchedulerState (AUTOMATCH sends PlayMatch,
    /// PLAYMATCH sends PlayTeam) and opens the matching match page.
    /// </summary>
    public partial class TrainingResult : FootUsPage
    {
        public TrainingView View
        {
            get { return Resources["TrainingViewDS"] as TrainingView; }
        }

        public TrainingResult()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        public override void Show()
        {
            View.Init();
            base.Show();
        }

        private void OnAutoMatch(object sender, RoutedEventArgs e)
        {
            Application.Current.Properties["SchedulerState"] = SchedulerState.AUTOMATCH;
            DoTransition(TransitionType.AutoMatch);
        }

        private void OnPlayMatch(object sender, RoutedEventArgs e)
        {
            Application.Current.Properties["SchedulerState"] = SchedulerState.PLAYMATCH;
            DoTransition(TransitionType.MatchInteractif);
        }
    }
}
