using System.Windows.Controls;

namespace Client.DataView
{
    /// <summary>
    /// A training session box of the training page (TrainingView.RegisterBoxes), over TrainingBoxView.
    /// </summary>
    public class TrainingBox : UserControl
    {
        public TrainingBoxView View { get; private set; }

        public TrainingBox()
        {
            View = new TrainingBoxView();
            DataContext = View;
        }
    }
}
