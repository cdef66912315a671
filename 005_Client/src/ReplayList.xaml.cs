/*
 * Shows a replayed match's plays in a list and keeps the list's selection, the view's selected
 * index and its selected play in step. Picking a row and setting SelectedIndex from code both end
 * in the SelectedIndex setter. That setter updates the view and the list, then raises
 * SelectedGameChanged with the chosen play.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Client.DataView;
using SLReplay;

namespace Client
{
    /// <summary>
    /// The list of a match's plays whose replay can be watched (replay.xaml), over ReplayListView;
    /// choosing a play raises SelectedGameChanged with it.
    /// </summary>
    public partial class ReplayList : UserControl
    {
        public class SelectedGameChangedEventArgs : EventArgs
        {
            public GameReplay GameReplay { get; set; }
        }

        public event EventHandler<SelectedGameChangedEventArgs> SelectedGameChanged;

        public ReplayListView View
        {
            get { return Resources["ReplayListViewDS"] as ReplayListView; }
        }

        public ReplayList()
        {
            InitializeComponent();
        }

        private void OnListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection (-1) is ignored. An index the view already holds stops the loop
            // that starts when the setter writes _list.SelectedIndex back.
            if (_list.SelectedIndex >= 0 && _list.SelectedIndex != View.SelectedIndex)
                SelectedIndex = _list.SelectedIndex;
        }

        public MatchReplay MatchReplay
        {
            get { return View.CurrentReplay; }
            // The list is rebound after the new replay is stored, so it shows that replay's plays
            // with the view's selection.
            set { View.CurrentReplay = value; UpdateInterface(); }
        }

        public int SelectedIndex
        {
            get { return View.SelectedIndex; }
            set
            {
                View.SelectedIndex = value;
                List<GameReplay> games = View.MatchContent;
                // A missing list or an out-of-range index gives a null play; for example, index 4
                // with three plays. The event is still raised, with null.
                View.SelectedGame = games != null && value >= 0 && value < games.Count ? games[value] : null;
                _list.SelectedIndex = value;
                if (SelectedGameChanged != null)
                    SelectedGameChanged(this, new SelectedGameChangedEventArgs { GameReplay = View.SelectedGame });
            }
        }

        /// <summary>Lists the first quarter's plays.</summary>
        public void DisplayFirstQuarter()
        {
            _list.ItemsSource = View.Quarter1;
        }

        /// <summary>Lists the whole match and shows the selected play.</summary>
        public void UpdateInterface()
        {
            _list.ItemsSource = View.MatchContent;
            _list.SelectedIndex = View.SelectedIndex;
        }
    }
}
