using System.Windows.Controls;

namespace Client.Pages.Draft
{
    /// <summary>
    /// One turn of the simplified draft, over DraftSimpleTurnView.
    /// </summary>
    public class DraftSimpleTurn : UserControl
    {
        public DraftSimpleTurnView View { get; private set; }

        public DraftSimpleTurn()
        {
            View = new DraftSimpleTurnView();
            DataContext = View;
        }
    }
}
