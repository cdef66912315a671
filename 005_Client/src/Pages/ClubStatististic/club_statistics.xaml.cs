/*
 * Code-behind for a club statistics page that keeps the team-versus-opponent control on the same
 * season and team as the page's view. On each show, it initializes the view, enables requests on
 * both, then initializes the season selector and sets it to the current season.
 */
using System.Windows;
using System.Windows.Controls;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.ClubStatististic
{
    public partial class ClubStatistics : FootUsPage
    {
        #region Properties

        public ClubStatisticsView View
        {
            // Returns null if the resource is missing or not a ClubStatisticsView.
            get { return Resources["ClubStatisticsViewDS"] as ClubStatisticsView; }
        }

        #endregion // Properties
        
        #region Constructors

        public ClubStatistics()
        {
            InitializeComponent();
            // The team and season chosen for the players' statistics are the team table's too.
            View.PropertyChanged += (sender, e) =>
            {
                // Only these two property names are forwarded; other changes are ignored.
                if (e.PropertyName == "SelectedSeason")
                    _statTeamVsOpponent.SelectedSeason = View.SelectedSeason;
                else if (e.PropertyName == "TeamId")
                    _statTeamVsOpponent.IdTeam = View.TeamId;
            };
        }

        #endregion // Constructors

        #region Methods

        public override void Show()
        {
            View.Init();
            _statTeamVsOpponent.AreRequestActivated = true;
            View.AreRequestActivated = true;

            // Runs after requests are enabled, so the season set next happens with requests
            // already active.
            _seasonSelector.Init();
            _seasonSelector.SelectedSeason = (uint)Identifier.Instance.Season;

            base.Show();
        }

        #endregion // Methods
    }
}
