using System;
using System.Windows;
using System.Windows.Controls;
using Server.Sql;

namespace Client
{
    /// <summary>
    /// One team's statistics row of the league statistics (StatTeamsView), over TeamSheetView.
    /// Clicking a stat's header asks for the teams to be ordered on it.
    /// </summary>
    public class TeamSheet : UserControl
    {
        public class StatHeaderClickedEventArgs : EventArgs
        {
            public int StatIndex { get; set; }
            public bool IsDefense { get; set; }
        }

        public class TypeStatSwitchEventArgs : EventArgs
        {
            public bool IsOffense { get; set; }
        }

        public delegate void StatHeaderClickedEventHandler(object sender, StatHeaderClickedEventArgs e);
        public delegate void TypeStatSwitchEventHandler(object sender, TypeStatSwitchEventArgs e);

        public static readonly DependencyProperty SelectedSeasonProperty = DependencyProperty.Register(
            "SelectedSeason", typeof(uint?), typeof(TeamSheet), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedTypeMatchProperty = DependencyProperty.Register(
            "SelectedTypeMatch", typeof(TypeMatch), typeof(TeamSheet), new PropertyMetadata(TypeMatch.Undefined));

        private readonly Button _exit = new Button { Content = "X" };
        private bool _isOffenseStatDisplayed = true;

        public event StatHeaderClickedEventHandler StatHeaderClicked;
        public event TypeStatSwitchEventHandler TypeStatSwitch;

        public TeamSheetView View { get; private set; }
        public ulong IdTeam { get; set; }
        public bool IsFullStat { get; set; }

        public bool IsOffenseStatDisplayed
        {
            get { return _isOffenseStatDisplayed; }
            set { _isOffenseStatDisplayed = value; }
        }

        public TeamSheet()
        {
            View = new TeamSheetView();
            DataContext = View;
            Content = _exit;
        }

        public void SetExitVisibility(Visibility visibility)
        {
            _exit.Visibility = visibility;
        }

        /// <summary>Asks for the teams to be ordered on a stat of the offence or of the defence.</summary>
        public void OnStatHeaderClicked(int statIndex, bool isDefense)
        {
            if (StatHeaderClicked != null)
                StatHeaderClicked(this, new StatHeaderClickedEventArgs { StatIndex = statIndex, IsDefense = isDefense });
        }

        /// <summary>Shows the offence's or the defence's stats on every sheet.</summary>
        public void OnTypeStatSwitch(bool isOffense)
        {
            if (TypeStatSwitch != null)
                TypeStatSwitch(this, new TypeStatSwitchEventArgs { IsOffense = isOffense });
        }
    }
}
