using System.Windows.Controls;
using System.Windows.Data;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.Faq
{
    /// <summary>
    /// The FAQ page (Page.xaml pageFaq), listing FaqView's questions: each FaqDisplay shows its
    /// answer under the question's button.
    /// </summary>
    public class Faq : FootUsPage
    {
        public FaqView View { get; private set; }

        public Faq()
        {
            View = new FaqView();
            DataContext = View;
            ItemsControl list = new ItemsControl();
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("FaqControls"));
            Content = new ScrollViewer { Content = list };
        }

        public override void Show()
        {
            View.Init();
            base.Show();
        }
    }
}
