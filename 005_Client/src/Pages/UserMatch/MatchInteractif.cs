using System.Windows.Controls;
using Client.Utils;
using Client.Utils.Abstract;

namespace Client.Pages.UserMatch
{
    /// <summary>
    /// The interactive match page (Page.xaml pageMatchInteractif).
    /// </summary>
    public class MatchInteractif : FootUsPage
    {
        public GameEventText m_GameEventText0 = new GameEventText();
        public GameEventText m_GameEventText1 = new GameEventText();
        public GameEventText m_GameEventText2 = new GameEventText();
        public GameEventText m_GameEventText3 = new GameEventText();
        public GameEventText m_GameEventText4 = new GameEventText();

        public MatchInteractif()
        {
            Grid layoutRoot = new Grid();
            foreach (GameEventText text in new[] { m_GameEventText0, m_GameEventText1, m_GameEventText2, m_GameEventText3, m_GameEventText4 })
                layoutRoot.Children.Add(text);
            Content = layoutRoot;
        }
    }
}
