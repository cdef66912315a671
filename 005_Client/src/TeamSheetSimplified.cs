using System.Windows.Controls;
using Client.Utils;
using Client.Utils.Abstract;

namespace Client
{
    /// <summary>
    /// A team's season statistics or last match, from TeamSheetSimplifiedView (Team page, DialBox).
    /// </summary>
    public class TeamSheetSimplified : UserControl
    {
        public TeamSheetSimplifiedView View { get; private set; }

        public TeamSheetSimplified()
        {
            View = new TeamSheetSimplifiedView();
            DataContext = View;
        }

        public ulong IdTeam
        {
            get { return View.IdTeam; }
            set { View.IdTeam = value; }
        }

        public ulong IdTeamOpponent
        {
            get { return View.IdTeamOpponent; }
            set { View.IdTeamOpponent = value; }
        }

        public void OnShow(bool bUseLastMatch)
        {
            View.OnShow(bUseLastMatch);
        }
    }
}
