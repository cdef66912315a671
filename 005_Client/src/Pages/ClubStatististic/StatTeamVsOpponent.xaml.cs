using System.Windows.Controls;
using Server.Sql;

namespace Client.Pages.ClubStatististic
{
    /// <summary>
    /// The team against opponents statistics table (club_statistics.xaml), over StatTeamVsOpponentView:
    /// each statistic with the team's value and the opponents'. The team, season and match type
    /// set here each ask the view for the statistics again. Its titles and headers are the view's
    /// own localized strings, so the table is not handed to the localization.
    /// </summary>
    public partial class StatTeamVsOpponent : UserControl
    {
        public StatTeamVsOpponentView View { get { return this.Resources["StatTeamVsOpponentViewDS"] as StatTeamVsOpponentView; } }

        public StatTeamVsOpponent()
        {
            InitializeComponent();
        }

        public ulong IdTeam
        {
            get { return View.IdTeam; }
            set { View.IdTeam = value; }
        }

        public uint? SelectedSeason
        {
            get { return View.SelectedSeason; }
            set { View.SelectedSeason = value; }
        }

        public TypeMatch SelectedTypeMatch
        {
            get { return View.SelectedTypeMatch; }
            set { View.SelectedTypeMatch = value; }
        }

        public bool AreRequestActivated
        {
            get { return View.AreRequestActivated; }
            set { View.AreRequestActivated = value; }
        }
    }
}
