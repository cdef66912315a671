using System.Windows.Controls;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.Standing
{
    /// <summary>
    /// The standings page (Page.xaml pageStanding), over StandingView.
    /// </summary>
    public class Standing : FootUsPage
    {
        public StandingView View { get; private set; }

        public Standing()
        {
            View = new StandingView();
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
