using System.Windows.Controls;

namespace Client.Pages.ClubStatististic
{
    /// <summary>
    /// The team against opponents statistics table (club_statistics.xaml), over StatTeamVsOpponentView.
    /// </summary>
    public class StatTeamVsOpponent : UserControl
    {
        public StatTeamVsOpponentView View { get; private set; }

        public StatTeamVsOpponent()
        {
            View = new StatTeamVsOpponentView();
            DataContext = View;
        }

        public ulong IdTeam
        {
            get { return View.IdTeam; }
            set { View.IdTeam = value; }
        }

        public bool AreRequestActivated
        {
            get { return View.AreRequestActivated; }
            set { View.AreRequestActivated = value; }
        }
    }
}
