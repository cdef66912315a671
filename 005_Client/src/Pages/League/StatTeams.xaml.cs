/*
 * Code-behind for a league statistics page that takes its StatTeamsView from the StatTeamsViewDS
 * resource. Each time the view reports all stats received, the page shows either the stats list or
 * the no-stats label, depending on how many teams are in TeamsStatOrdered.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Client.DataView;
using Client.Utils;
using Server.Sql;

namespace Client.Pages.League
{
    public partial class StatTeams : FootUsPage
    {
        public StatTeamsView View { get { return Resources["StatTeamsViewDS"] as StatTeamsView; } }

        public StatTeams()
        {
            InitializeComponent();
            View.OnReceivedAll += OnFullCompleted;
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        public void OnFullCompleted()
        {
            CommonView.HideOrShowOn(View.TeamsStatOrdered.Count(), m_StatsList, m_NoStatsLabel);
        }

        public override void Show()
        {
            // The view skips its server requests while AreRequestActivated is false, so this is
            // set before the season selector is initialised and given a value.
            View.AreRequestActivated = true;

            _seasonSelector.Init();
            _seasonSelector.SelectedSeason = (UInt32)Identifier.Instance.Season;
            
            base.Show();
        }
    }
}
