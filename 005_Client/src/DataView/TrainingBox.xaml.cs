using System.Windows;
using System.Windows.Controls;

namespace Client.DataView
{
    /// <summary>
    /// A training session box of the training page (TrainingView.RegisterBoxes), over TrainingBoxView:
    /// five rows of session, training type and target (a game target opens the game selector),
    /// the chosen training's effects, and a button that saves the box's trainings.
    /// </summary>
    public partial class TrainingBox : UserControl
    {
        public TrainingBoxView View
        {
            get { return Resources["TrainingBoxViewDS"] as TrainingBoxView; }
        }

        public TrainingBox()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        private void OnSave(object sender, RoutedEventArgs e)
        {
            View.RegisterTraining();
        }

        /// <summary>
        /// The target list of a row (its Tag is the row's index) opens the game selector for a game
        /// training.
        /// </summary>
        private void OnOpenDropDown(object sender, System.EventArgs e)
        {
            TrainingComboBox choices = (TrainingComboBox)sender;
            View.OpenGameSelector(int.Parse((string)choices.Tag), choices);
        }
    }
}
