using System.Windows.Controls;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.Training
{
    /// <summary>
    /// The training page (Page.xaml pageTraining): its TrainingView loads the team's training on show.
    /// </summary>
    public class Training : FootUsPage
    {
        public TrainingView View { get; private set; }

        public Training()
        {
            View = new TrainingView();
            DataContext = View;
            Content = new Grid();
        }

        public override void Show()
        {
            View.Init();
            base.Show();
        }
    }
}
