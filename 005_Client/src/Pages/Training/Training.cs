using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.Training
{
    /// <summary>
    /// The training page (Page.xaml pageTraining): its TrainingView loads the team's training on
    /// show. The head coach's box and the other one plan the sessions (TrainingView.RegisterBoxes),
    /// under the planned totals and the last training results.
    /// </summary>
    public class Training : FootUsPage
    {
        public TrainingView View { get; private set; }

        private readonly TrainingBox _trainingBoxHC = new TrainingBox();
        private readonly TrainingBox _trainingBoxUndef = new TrainingBox();
        private readonly TrainingGameSelector _gameSelector = new TrainingGameSelector { Visibility = Visibility.Collapsed };
        private bool _boxesInitialized;

        public Training()
        {
            View = new TrainingView();
            DataContext = View;
            View.RegisterBoxes(_trainingBoxHC, _trainingBoxUndef, _gameSelector);
            TextBlock totals = new TextBlock();
            totals.SetBinding(TextBlock.TextProperty, new Binding("DrillsInfosLabel.LocalizedValue"));
            DataGrid results = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true };
            results.Columns.Add(new DataGridTextColumn { Binding = new Binding("Name") });
            results.Columns.Add(new DataGridTextColumn { Binding = new Binding("Progression.LocalizedValue") });
            results.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("LastTrainingResults"));
            StackPanel panel = new StackPanel();
            panel.Children.Add(totals);
            panel.Children.Add(_trainingBoxHC);
            panel.Children.Add(_trainingBoxUndef);
            panel.Children.Add(results);
            Grid grid = new Grid();
            grid.Children.Add(new ScrollViewer { Content = panel });
            grid.Children.Add(_gameSelector);
            Content = grid;
        }

        public override void Show()
        {
            // The first show starts with the game selector, whose end starts View.Init.
            if (_boxesInitialized)
                View.Init();
            else
            {
                _boxesInitialized = true;
                View.InitBoxes();
            }
            base.Show();
        }
    }
}
