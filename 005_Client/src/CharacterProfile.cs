using System.Windows.Controls;

namespace Client
{
    /// <summary>
    /// A manager profile (name, avatar, team) as the profile pages show it, over CharacterProfileView.
    /// </summary>
    public class CharacterProfile : UserControl
    {
        public CharacterProfileView View { get; private set; }

        public CharacterProfile()
        {
            View = new CharacterProfileView();
            DataContext = View;
        }
    }
}
