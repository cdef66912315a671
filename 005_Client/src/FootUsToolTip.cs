using System.Windows.Controls;
using System.Windows.Data;
using Client.Utils.Abstract;

namespace Client
{
    /// <summary>The text a FootUsToolTip shows.</summary>
    public class FootUsToolTipView : AbstractNotityPropertyChanged
    {
        private string _text;

        public string Text
        {
            get { return _text; }
            set { _text = value; RaisePropertyChanged("Text"); }
        }
    }

    /// <summary>
    /// The game's tooltip box (App.xaml template, PlayerSummary): its text, over FootUsToolTipView.
    /// </summary>
    public class FootUsToolTip : UserControl
    {
        public FootUsToolTipView View { get; private set; }

        public FootUsToolTip()
        {
            View = new FootUsToolTipView();
            DataContext = View;
            TextBlock text = new TextBlock();
            text.SetBinding(TextBlock.TextProperty, new Binding("Text"));
            Content = text;
        }
    }
}
