/*
 * Code-behind for the draft players page, which shows a grid of draftable players next to a player
 * search. Grid events feed two shared objects. Adding or removing a player goes through
 * DraftSharedView.Instance, with a callback into the page's DraftPlayerListView that reloads the
 * list. Scouting events are handed straight to that view. Show resets the filters and views in a
 * set order before reloading both lists, and the three sub-menu buttons move between the draft
 * pages through CurrentPage transitions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Resources;
using Client;
using Client.DataView;
using Client.Pages.Draft;
using Client.Utils;
using DataBaseLite;
using LocalizationLib;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Join;

namespace Client.Pages.Draft
{
    public partial class DraftPlayerList : FootUsPage
    {
        /// <summary>
        /// Both views are instances declared as resources in the page's XAML and looked up by key
        /// on each access; a missing key yields null.
        /// </summary>
        public DraftPlayerListView draftPlayerListView
        {
            get
            {
                return Resources["DraftPlayerListViewDS"] as DraftPlayerListView;
            }
        }

        public SearchPlayersView searchPlayerView
        {
            get
            {
                return Resources["SearchPlayersViewDS"] as SearchPlayersView;
            }
        }

        public DraftSharedView DraftSharedView
        {
            get
            {
                return DraftSharedView.Instance;
            }
        }

        public DraftPlayerList()
        {
            InitializeComponent();

            VisualStateManager.GoToState(Players, "SubSubMenuButtonSelected", true);

            SetValue(LocalizedControl.ControlContentProperty, Content);
            // The grid's select, add and remove events are handled by the page, while the two
            // scout events go to the view itself, which updates the scout list and reloads.
            m_playerGrid.OnPlayerSelected += new Client.PlayerCaracGrid.OnPlayerSelectedEventHandler(m_playerGrid_OnPlayerSelected);
            this.m_playerGrid.OnPlayerAdded += new Client.PlayerCaracGrid.OnPlayerAddedEventHandler(this.m_playerGrid_OnPlayerAdded);
            this.m_playerGrid.OnPlayerRemoved += new Client.PlayerCaracGrid.OnPlayerRemovedEventHandler(this.m_playerGrid_OnPlayerRemoved);
            this.m_playerGrid.OnPlayerScouted += draftPlayerListView.m_playerGrid_OnPlayerScouted;
            this.m_playerGrid.OnPlayerRemovedFromScout += draftPlayerListView.m_playerGrid_OnPlayerRemovedFromScout;

            Loaded += new RoutedEventHandler(DraftPlayerList_Loaded);
        }

        void DraftPlayerList_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Events without a player are ignored; the summary is opened with true as its second
        /// argument, as in the row click handler.
        /// </summary>
        private void m_playerGrid_OnPlayerSelected(object sender, PlayerCaracGrid.OnPlayerSelectedEventArgs e)
        {
            if (e.Player != null)
            {
                CurrentPage.ShowPlayerSummary(e.Player.Id, true);
            }
        }

        void m_playerGrid_OnPlayerAdded(object sender, PlayerCaracGrid.OnPlayerAddedEventArgs e, object btnShortList)
        {
            if (e.Player != null)
            {
                // The player is passed as SqlPlayerJoin, and on completion the view's callback
                // reloads the draft list.
                DraftSharedView.Instance.AddToDraftlist(e.Player as SqlPlayerJoin, draftPlayerListView._AddToDraftlistCompleted);
            }
        }

        void m_playerGrid_OnPlayerRemoved(object sender, PlayerCaracGrid.OnPlayerRemovedEventArgs e)
        {
            if (e.Player != null)
            {
                DraftSharedView.Instance.RemoveFromShortlist(e.Player as SqlPlayerJoin, draftPlayerListView._RemoveFromDraftListCompleted);
            }
        }
        
        /// <summary>
        /// Order matters here: the view's Init resets the position filter before the combo is moved
        /// to its first item, and both lists are reloaded only after base.Show and the switch to
        /// DraftLoaded. A filter reset reloads only when it changes the value, so LoadDraftPlayer
        /// is called at the end to reload in every case.
        /// </summary>
        public override void Show()
        {
            VisualStateManager.GoToState(this, "Normal", true);
            // The shared draft data (the team's draft list and its players) is read on each visit.
            DraftSharedView.Init();
            draftPlayerListView.Init();
            // The position combo shows the filter Init reset: None, its first item.
            ComboPlayerType.SelectedIndex = 0;
            searchPlayerView.PageShowed = true;
            // The search panel is limited to high school players on this page.
            searchPlayerView.CurrentLeague = TypeLeague.HIGH_SCHOOL;
            searchPlayerView.Init();
            VisualStateManager.GoToState(Players, "SubSubMenuButtonSelected", true);

            base.Show();
            m_ComboPlayerMatchup.SelectedIndex = 0;
            VisualStateManager.GoToState(this, "DraftLoaded", true);
            searchPlayerView.UpdatePlayerList();
            draftPlayerListView.LoadDraftPlayer();
        }

        public void GotoRecap()
        {
            CurrentPage.DoTransition(TransitionType.Transition1);
        }

        private void OnSelectionChanged(object sender, MouseButtonEventArgs e)
        {
            // Opens the summary of the clicked row, then clears the grid's selection; the view's
            // DraftablePlayersChanged flag is reset after any click, whether a row was selected or
            // not.
            if ((sender as DataGrid).SelectedItem != null)
            {
                SqlPlayerJoin lPlayer = (sender as DataGrid).SelectedItem as SqlPlayerJoin;

                CurrentPage.ShowPlayerSummary(lPlayer.Id, true);
                (sender as DataGrid).SelectedItem = null;
            }

            draftPlayerListView.DraftablePlayersChanged = false;
        }

        private void OnShortListPlayer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores selection changes while the page is hidden, such as when Show sets the
            // index, and the choice cleared while DraftSharedView.Init reloads the combo's list.
            if (Visibility == System.Windows.Visibility.Visible && DraftSharedView.Instance.ComparePlayer != null)
            {
                searchPlayerView.SelectPlayerMatchupWithID(DraftSharedView.Instance.ComparePlayer.Value);
            }
        }
        
        private void OnDropDownOpened(object sender, EventArgs e)
        {
            DraftSharedView.OnChangeMode();
        }

        private void OnSaveDraft(object sender, RoutedEventArgs e)
        {
            // The grid content exported as text, written by SaveManager to a file named
            // DraftList.txt.
            string lSaveContent = m_playerGrid.ExportContent();
            SaveManager.SaveToFile("DraftList.txt", lSaveContent);
        }

        /// <summary>
        /// The three sub-menu handlers switch between the players, teams and rounds draft pages;
        /// this players page marks its own button selected in the constructor and again in Show.
        /// </summary>
        private void Players_Click(object sender, RoutedEventArgs e)
        {
            CurrentPage.DoTransition(TransitionType.DraftPlayers);
        }

        private void Teams_Click(object sender, RoutedEventArgs e)
        {
            CurrentPage.DoTransition(TransitionType.DraftTeams);
        }

        private void Rounds_Click(object sender, RoutedEventArgs e)
        {
            CurrentPage.DoTransition(TransitionType.DraftRounds);
        }

        private void SelectPlayerType_Changed(object sender, SelectionChangedEventArgs e)
        {
            var lComboBox = sender as ComboBox;
            // The combo's items are ParameterLocalized; the item's value becomes a UInt64 in a new
            // DisplayField. The view reloads only if that value differs from the current filter,
            // so picking the same position again does nothing.
            if (lComboBox.SelectedItem != null)
            {
                ParameterLocalized lItem = (ParameterLocalized)lComboBox.SelectedItem;
                draftPlayerListView.SelectedPlayerType = new DisplayField(Convert.ToUInt64(lItem.Value),lItem.Display.ToString());
            }
        }
    }
}
