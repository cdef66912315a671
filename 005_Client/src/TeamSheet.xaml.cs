/*
 * Shows one team's statistics and hands the owner the choices made on them. The owner re-orders
 * and switches its sheets, not this control. IsOffenseStatDisplayed sets its own flag and shows
 * one of the two stat panels. A stat button's click finds the stat in the limited list of the side
 * shown and raises StatHeaderClicked with that index. The offence and defence buttons raise
 * TypeStatSwitch.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Server.Sql;
using Server.Sql.Object;

namespace Client
{
    /// <summary>
    /// One team's statistics row of the league statistics (StatTeamsView), over TeamSheetView.
    /// Clicking a stat's header asks for the teams to be ordered on it.
    /// </summary>
    public partial class TeamSheet : UserControl
    {
        /// <summary>
        /// StatIndex is a position in OffStatLimited or DefStatLimited, and IsDefense says which of
        /// the two lists.
        /// </summary>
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

        /// <summary>
        /// With no value set, the season is null and the match type is TypeMatch.Undefined.
        /// </summary>
        public static readonly DependencyProperty SelectedSeasonProperty = DependencyProperty.Register(
            "SelectedSeason", typeof(uint?), typeof(TeamSheet), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedTypeMatchProperty = DependencyProperty.Register(
            "SelectedTypeMatch", typeof(TypeMatch), typeof(TeamSheet), new PropertyMetadata(TypeMatch.Undefined));

        /// <summary>
        /// OnStatClicked reads this flag to pick the list it searches, so it must stay in step with
        /// the visible panel.
        /// </summary>
        private bool _isOffenseStatDisplayed = true;

        public event StatHeaderClickedEventHandler StatHeaderClicked;
        public event TypeStatSwitchEventHandler TypeStatSwitch;

        public TeamSheetView View
        {
            get { return Resources["TeamSheetViewDS"] as TeamSheetView; }
        }

        public ulong IdTeam { get; set; }
        public bool IsFullStat { get; set; }

        public bool IsOffenseStatDisplayed
        {
            get { return _isOffenseStatDisplayed; }
            set
            {
                _isOffenseStatDisplayed = value;
                // Exactly one of the two panels is visible after each set.
                _offStats.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                _defStats.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public TeamSheet()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        public void SetExitVisibility(Visibility visibility)
        {
            _exit.Visibility = visibility;
        }

        /// <summary>Asks for the teams to be ordered on a stat of the offence or of the defence.</summary>
        public void OnStatHeaderClicked(int statIndex, bool isDefense)
        {
            // With no subscriber the click does nothing.
            if (StatHeaderClicked != null)
                StatHeaderClicked(this, new StatHeaderClickedEventArgs { StatIndex = statIndex, IsDefense = isDefense });
        }

        /// <summary>Shows the offence's or the defence's stats on every sheet.</summary>
        public void OnTypeStatSwitch(bool isOffense)
        {
            if (TypeStatSwitch != null)
                TypeStatSwitch(this, new TypeStatSwitchEventArgs { IsOffense = isOffense });
        }

        /// <summary>A stat's button: the teams are ordered on that stat of the side shown.</summary>
        private void OnStatClicked(object sender, RoutedEventArgs e)
        {
            PropertieDescriptorWithRank stat = ((FrameworkElement)sender).DataContext as PropertieDescriptorWithRank;
            // Example: the offence is shown and the third stat of OffStatLimited is clicked, so
            // StatIndex is 2 and IsDefense is false. A stat not in the list gives -1.
            List<PropertieDescriptorWithRank> stats = _isOffenseStatDisplayed ? View.StatAgrTeam.OffStatLimited : View.StatAgrTeam.DefStatLimited;
            OnStatHeaderClicked(stats.IndexOf(stat), !_isOffenseStatDisplayed);
        }

        private void OnTypeStatClicked(object sender, RoutedEventArgs e)
        {
            // The offence button asks for the offence, and any other sender asks for the defence.
            OnTypeStatSwitch(sender == _offense);
        }
    }
}
