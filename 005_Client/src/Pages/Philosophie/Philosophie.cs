using System.Windows.Controls;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.Philosophie
{
    /// <summary>
    /// The team philosophy page (Page.xaml pagePhilosophie), over PhilosophieView.
    /// </summary>
    public class Philosophie : FootUsPage
    {
        public PhilosophieView View { get; private set; }

        public Philosophie()
        {
            View = new PhilosophieView();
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
