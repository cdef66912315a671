using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using Client.DataView;
using SLReplay;

namespace Client
{
    /// <summary>
    /// The list of a match's plays whose replay can be watched (replay.xaml), over ReplayListView;
    /// choosing a play raises SelectedGameChanged with it.
    /// </summary>
    public class ReplayList : UserControl
    {
        public class SelectedGameChangedEventArgs : EventArgs
        {
            public GameReplay GameReplay { get; set; }
        }

        private readonly ListBox _list = new ListBox();

        public event EventHandler<SelectedGameChangedEventArgs> SelectedGameChanged;

        public ReplayListView View { get; private set; }

        public ReplayList()
        {
            View = new ReplayListView();
            DataContext = View;
            _list.SelectionChanged += (sender, e) => { if (_list.SelectedIndex >= 0 && _list.SelectedIndex != View.SelectedIndex) SelectedIndex = _list.SelectedIndex; };
            Content = _list;
        }

        public MatchReplay MatchReplay
        {
            get { return View.CurrentReplay; }
            set { View.CurrentReplay = value; UpdateInterface(); }
        }

        public int SelectedIndex
        {
            get { return View.SelectedIndex; }
            set
            {
                View.SelectedIndex = value;
                List<GameReplay> games = View.MatchContent;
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
