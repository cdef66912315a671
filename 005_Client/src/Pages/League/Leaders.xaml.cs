/*
 * Runs the league leaders page, switching between a teams panel and a players panel with one
 * button. Show lets the view run its requests and initialize before the page appears. The player
 * leaders' completion event then chooses between the stats list and the no-stats label.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Client.DataView;

namespace Client.Pages.League
{
    public partial class Leaders : FootUsPage
    {
        /// <summary>
        /// True while the teams panel and its title are visible; each click inverts it together
        /// with both visibility pairs.
        /// </summary>
        bool _teamsDisplaySelected;

        public LeadersView View { get { return this.Resources["LeadersViewDS"] as LeadersView; } }

        public Leaders()
        {
            InitializeComponent();
            // Subscribed in the constructor, so every completion reported after this page is
            // created reaches OnLeadersInitied.
            PlayerLeaderView.OnSelectLeaderPlayersCompleted += OnLeadersInitied;
            //initialize localize content
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
        }

        public void OnLeadersInitied(bool hasValues)
        {
            CommonView.HideOrShowOn(hasValues, m_StatsList, m_NoStatsLabel);
        }

        public override void Show()
        {
            View.AreRequestActivated = true;
            this.View.Init();
            base.Show();
            // Set after showing, so the next click switches to the players pair.
            _teamsDisplaySelected = true;
        }

        void OnSwitchTeamsPlayersClick(object sender, RoutedEventArgs e)
        {
            //display players
            if (_teamsDisplaySelected)
            {
                _teamsDisplay.Visibility = Visibility.Collapsed;
                _teamsTitle.Visibility = Visibility.Collapsed;

                _playersDisplay.Visibility = Visibility.Visible;
                _playersTitle.Visibility = Visibility.Visible;

                _teamsDisplaySelected = false;
            }
            else
            {
                //display teams
                _teamsDisplay.Visibility = Visibility.Visible;
                _teamsTitle.Visibility = Visibility.Visible;

                _playersDisplay.Visibility = Visibility.Collapsed;
                _playersTitle.Visibility = Visibility.Collapsed;

                _teamsDisplaySelected = true;
            }

        }
    }
}
