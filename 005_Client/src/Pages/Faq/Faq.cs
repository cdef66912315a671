using System.Windows.Controls;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.Faq
{
    /// <summary>
    /// The FAQ page (Page.xaml pageFaq), listing FaqView's questions.
    /// </summary>
    public class Faq : FootUsPage
    {
        public FaqView View { get; private set; }

        public Faq()
        {
            View = new FaqView();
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
