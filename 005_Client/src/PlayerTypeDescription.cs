using System.Windows.Controls;

namespace Client
{
    /// <summary>
    /// A position's name and description in the draft, over PlayerTypeDescriptionView.
    /// </summary>
    public class PlayerTypeDescription : UserControl
    {
        public PlayerTypeDescriptionView View { get; private set; }

        public PlayerTypeDescription()
        {
            View = new PlayerTypeDescriptionView();
            DataContext = View;
        }
    }
}
