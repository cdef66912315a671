using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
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
    public class TrainingResult : FootUsPage
    {
        public TrainingView View { get; private set; }

        public TrainingResult()
        {
            View = new TrainingView();
            DataContext = View;

            DataGrid results = new DataGrid { IsReadOnly = true, AutoGenerateColumns = false };
            results.Columns.Add(new DataGridTextColumn { Header = new LocalizedString("PLAYER"), Binding = new Binding("Name") });
            results.Columns.Add(new DataGridTextColumn { Header = new LocalizedString("PROGRESSION"), Binding = new Binding("Progression.LocalizedValue") });
            results.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("LastTrainingResults"));

            Button autoMatch = new Button { Content = new LocalizedString("AUTOMATIC_MATCH"), Margin = new Thickness(5) };
            autoMatch.Click += OnAutoMatch;
            Button playMatch = new Button { Content = new LocalizedString("INTERACTIVE_MATCH"), Margin = new Thickness(5) };
            playMatch.Click += OnPlayMatch;
            StackPanel choice = new StackPanel { Orientation = Orientation.Horizontal };
            choice.Children.Add(autoMatch);
            choice.Children.Add(playMatch);

            DockPanel layoutRoot = new DockPanel();
            DockPanel.SetDock(choice, Dock.Bottom);
            layoutRoot.Children.Add(choice);
            layoutRoot.Children.Add(results);
            Content = layoutRoot;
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
