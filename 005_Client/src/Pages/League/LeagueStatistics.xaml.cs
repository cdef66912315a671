/*
 * Displays league statistics through a LeagueStatisticsView taken from the page resources. The
 * constructor subscribes to the view's property changes and its full-stat completion callback.
 * When a team is selected, its Id is forwarded to the team-versus-opponent control. On completion,
 * the page switches between the stats grid and the no-stats label. Setting TeamToShowID pushes the
 * value into the view as its default team id. Show enables requests on both the view and the
 * opponent control, sets the current season, and then initializes the view.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Client.Utils;
using Client.DataView;
using Server.Sql;
using LocalizationLib;

namespace Client.Pages.League
{
    public partial class LeagueStatistics : FootUsPage
    {
        public LeagueStatisticsView View
        {
            get
            {
                // Because it uses "as", this returns null when the resource is missing or of
                // another type.
                return Resources["LeagueStatisticsViewDS"] as LeagueStatisticsView;
            }
        }

        public object TeamToShowID
        {
            get { return GetValue(TeamToShowIDProperty); }
            set { SetValue(TeamToShowIDProperty, value); }
        }

        // Using a DependencyProperty as the backing store for TeamToShowID.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TeamToShowIDProperty =
            DependencyProperty.Register("TeamToShowID", typeof(object), typeof(LeagueStatistics), new PropertyMetadata(null, (s, e) => OnTeamToShowIDChanged(s, e)));

        private static void OnTeamToShowIDChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            LeagueStatistics leagueStatistics = o as LeagueStatistics;
            if (leagueStatistics != null)
            {
                // The new value is cast to uint, so TeamToShowID must hold a boxed uint; null or
                // any other type makes this cast throw.
                leagueStatistics.View.IDTeamDefault = (uint)e.NewValue;
            }
        }

        public LeagueStatistics()
        {
            // Required to initialize variables
            InitializeComponent();

            View.PropertyChanged += new PropertyChangedEventHandler(View_PropertyChanged);
            View.OnFullStatComplete += new LeagueStatisticsView.CallbackComplete(OnFullStatComplete);
            // Sets the content of the page
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
        }

        public void OnFullStatComplete()
        {
            CommonView.HideOrShowOn<UserControl>(View.StatCategories, m_StatsGrid, m_NoStatsLabel);
        }

        void View_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // When the selection becomes null, nothing is updated, so the opponent control keeps
            // its previous team id.
            if (e.PropertyName == "SelectedTeam" && View.SelectedTeam != null)
            {
                _statTeamVsopponent.IdTeam = View.SelectedTeam.Id;
            }
        }

        /// <summary>
        /// Called when displaying the page
        /// </summary>
        public override void Show()
        {
            _statTeamVsopponent.AreRequestActivated = true;
            // The opponents table is of the current season, as the players' statistics below.
            _statTeamVsopponent.SelectedSeason = Client.Utils.Identifier.Instance.Season;
            View.AreRequestActivated = true;
            View.Init();
            base.Show();
        }
    }
}
