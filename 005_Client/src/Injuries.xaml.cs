using System.Windows;
using System.Windows.Controls;
using Client.Utils;

namespace Client
{
    /// <summary>
    /// The injuries list of the user's team (InjuriesTeam, Team, Trans_InjuriesMyTeam) or of the
    /// whole league (InjuriesLeague, Trans_InjuriesAllTeam): the players InjuriesView loads, active
    /// ones first, then those given time off. In the team's list each row has the action button
    /// InjuriesView.MovePlayer answers (rest, force to play); the league's list only shows.
    /// </summary>
    public partial class Injuries : UserControl
    {
        public InjuriesView InjuriesView
        {
            get { return Resources["InjuriesViewDS"] as InjuriesView; }
        }

        private bool _allTeams;

        public Injuries()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        /// <summary>
        /// With allTeams the list is the league's injured players (SelectedTeam 0); otherwise the
        /// user's team.
        /// </summary>
        public void Init(bool allTeams)
        {
            _allTeams = allTeams;
            InjuriesView.SelectedTeam = allTeams ? 0 : Identifier.Instance.IdTeam;
            Visibility action = allTeams ? Visibility.Collapsed : Visibility.Visible;
            _activeAction.Visibility = action;
            _timeOffAction.Visibility = action;
        }

        /// <summary>Loads the list Init chose, the user's team taken as it is now.</summary>
        public void Load()
        {
            Init(_allTeams);
            InjuriesView.LoadPlayerInjury();
        }

        /// <summary>The action button of a row moves its player (after a confirmation).</summary>
        private void OnActionClick(object sender, RoutedEventArgs e)
        {
            DataGridRow row = ItemsControl.ContainerFromElement((DataGrid)sender, e.OriginalSource as DependencyObject) as DataGridRow;
            PlayerInjury player = row == null ? null : row.Item as PlayerInjury;
            if (!_allTeams && player != null && player.Action < InjuryAction.Action.TIME_OFF)
                InjuriesView.MovePlayer(player);
        }
    }
}
