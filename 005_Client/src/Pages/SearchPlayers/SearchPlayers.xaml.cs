/*
 * Runs a player search page with two modes, free agents and transferables, each in its own grid,
 * plus a matchup grid. All three grids send add, remove and select events to the same handlers,
 * which update the short list through the view's PlayerRowList or open the player summary. Show
 * subscribes to the shop's purchase event, checks the search-pack purchase, starts the view and
 * DraftSharedView, and then opens free-agent mode. The b_freeAgents flag is the shared state: the
 * two switch buttons set it, and both view callbacks read it to pick the grid and headers to show.
 * A purchase goes from OnBuySlots to OnPurchaseCompleted, which subscribes and checks again, and
 * then to GotPurchase, which hands the result to the view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using Client.DataView;
using Client.Utils;
using Client.Pages.Draft;
using Server.Sql.Object;
using Server.Sql.Filter;
using Server.Sql.Join;
using Server.Sql;
using DataBaseLite;

namespace Client.Pages.SearchPlayers
{
    public partial class SearchPlayers : FootUsPage
    {
        /// <summary>
        /// Resolves the view by its resource key; the "as" cast gives null if the resource is
        /// missing or of another type.
        /// </summary>
        public SearchPlayersView View
        {
            get { return Resources["SearchPlayersViewDS"] as SearchPlayersView; }
        }

        private SelectPlayer selectPlayer = new SelectPlayer();

        public SearchPlayers()
        {
            InitializeComponent();
            // Passes the page content to the localization library's attached ControlContent
            // property.
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);

            // All three grids share the same three handlers, so adding, removing or selecting a
            // player behaves the same whichever grid raised it.
            m_freeAgentsGrid.OnPlayerAdded += OnPlayerAdded;
            m_freeAgentsGrid.OnPlayerRemoved += OnPlayerRemoved;
            m_freeAgentsGrid.OnPlayerSelected += OnPlayerSelected;

			m_transferPlayerGrid.OnPlayerAdded += OnPlayerAdded;
			m_transferPlayerGrid.OnPlayerRemoved += OnPlayerRemoved;
			m_transferPlayerGrid.OnPlayerSelected += OnPlayerSelected;

            m_matchupGrid.OnPlayerAdded += OnPlayerAdded;
            m_matchupGrid.OnPlayerRemoved += OnPlayerRemoved;
            m_matchupGrid.OnPlayerSelected += OnPlayerSelected;
        }

        public override void Show()
        {
            // The handler is attached before CheckPurchase so the result can reach GotPurchase,
            // which detaches itself after one result.
            ShopView.Instance.GotPurchase += GotPurchase;
            ShopView.Instance.CheckPurchase(Identifier.Instance.IdManager, TypePurchase.BuySearchPlayerPack);
            _buyItem.TextTitle = LocalizationLib.Localization.FormatString(ShopView.Instance.GetPurchaseSummary(TypePurchase.BuySearchPlayerPack));
            _buyItem.View.Price = ShopView.Instance.GetPurchasePrice(TypePurchase.BuySearchPlayerPack);
            // The days-left text is built from the BUY_DAYS_LEFT key, with $DAYS tied to the view
            // and its ScoutsDayLeft property.
            _buyItem.View.TextDaysLeft = new LocalizedFormatedString("BUY_DAYS_LEFT", "$DAYS", View, "ScoutsDayLeft");

            View.PageShowed = true;
            // League is fixed to PRO here, and ComboLeague_SelectionChanged sets it back to PRO as
            // well.
            View.CurrentLeague = TypeLeague.PRO;
            // Both completion handlers check b_freeAgents, so a callback for either list only
            // redraws the mode that is current.
            View.OnGetFreeAgentsComplete += OnGetFreeAgents;
            View.OnGetTransferableComplete += OnGetTransferable;
            View.Init();
            // The matchup combo lists the team's players, which DraftSharedView reads.
            DraftSharedView.Instance.Init();
            base.Show();

            // Show always opens in free-agent mode, and the direct call below sets that layout
            // without waiting for the view's callback.
            b_freeAgents = true;

            // Resets the matchup combo to its first entry each time the page is shown.
            m_ComboPlayerMatchup.SelectedIndex = 0;
            OnGetFreeAgents();
        }

        /// <summary>
        /// True for free-agent mode, false for transferables; set by Show and the two switch
        /// buttons.
        /// </summary>
        private bool b_freeAgents = false;

        /// <summary>
        /// In free-agent mode this shows the free-agent headers and grid; in transferable mode it
        /// only restores the transferable layout, showing that grid without checking View.Players2.
        /// </summary>
        public void OnGetFreeAgents()
        {
            if (b_freeAgents)
            {
                VisualStateManager.GoToState(_freeAgentsButton, "SubSubMenuButtonSelected", true);
                VisualStateManager.GoToState(_transferablesButton, "SubSubMenuButtonUnselected", true);
                _freeAgentsHeaderText.Visibility = Visibility.Visible;
                _TransferablesHeaderText.Visibility = Visibility.Hidden;
                _playerTypeGrid.Visibility = Visibility.Visible;
                _playerTypeGrid2.Visibility = Visibility.Hidden;

                // Whether the grid or the empty label shows is left to CommonView.HideOrShowOn,
                // based on View.Players.
                CommonView.HideOrShowOn(View.Players, m_freeAgentsGrid, m_NoFreeLabel);

                // Both transferable elements are hidden so only free-agent content remains on
                // screen.
                m_transferPlayerGrid.Visibility = Visibility.Hidden;
                m_noTransferableLabel.Visibility = Visibility.Hidden;
            }
            else
            {
                VisualStateManager.GoToState(_freeAgentsButton, "SubSubMenuButtonUnselected", true);
                VisualStateManager.GoToState(_transferablesButton, "SubSubMenuButtonSelected", true);
                _freeAgentsHeaderText.Visibility = Visibility.Hidden;
                _TransferablesHeaderText.Visibility = Visibility.Visible;
                _playerTypeGrid.Visibility = Visibility.Hidden;
                _playerTypeGrid2.Visibility = Visibility.Visible;

                m_freeAgentsGrid.Visibility = Visibility.Hidden;

                m_transferPlayerGrid.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Mirrors OnGetFreeAgents: in transferable mode the grid or empty label follows
        /// View.Players2, otherwise the free-agent grid is made visible without checking
        /// View.Players.
        /// </summary>
        public void OnGetTransferable()
        {
            if (!b_freeAgents)
            {
                VisualStateManager.GoToState(_freeAgentsButton, "SubSubMenuButtonUnselected", true);
                VisualStateManager.GoToState(_transferablesButton, "SubSubMenuButtonSelected", true);
                _freeAgentsHeaderText.Visibility = Visibility.Hidden;
                _TransferablesHeaderText.Visibility = Visibility.Visible;
                _playerTypeGrid.Visibility = Visibility.Hidden;
                _playerTypeGrid2.Visibility = Visibility.Visible;

                m_freeAgentsGrid.Visibility = Visibility.Hidden;
                m_NoFreeLabel.Visibility = Visibility.Hidden;

                CommonView.HideOrShowOn(View.Players2, m_transferPlayerGrid, m_noTransferableLabel);
            }
            else
            {
                VisualStateManager.GoToState(_freeAgentsButton, "SubSubMenuButtonSelected", true);
                VisualStateManager.GoToState(_transferablesButton, "SubSubMenuButtonUnselected", true);
                _freeAgentsHeaderText.Visibility = Visibility.Visible;
                _TransferablesHeaderText.Visibility = Visibility.Hidden;
                _playerTypeGrid.Visibility = Visibility.Visible;
                _playerTypeGrid2.Visibility = Visibility.Hidden;

                m_freeAgentsGrid.Visibility = Visibility.Visible;
                m_transferPlayerGrid.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Detaches first, so each subscription handles one purchase result; Show and
        /// OnPurchaseCompleted each attach again before calling CheckPurchase.
        /// </summary>
        void GotPurchase(SqlPurchase purchase)
        {
            ShopView.Instance.GotPurchase -= GotPurchase;
            View.GotPurchase(purchase);
            View.AddNumericChoice();
        }
        
        #region player selection

        /// <summary>
        /// ExitPlayerSummary is the callback, so the short-list state of that player is refreshed
        /// when the summary closes.
        /// </summary>
        private void OnPlayerSelected(object sender, PlayerCaracGrid.OnPlayerSelectedEventArgs e)
        {
            // Launch player summary
            if (e.Player != null)
            {
                CurrentPage.ShowPlayerSummary(e.Player.Id, ExitPlayerSummary, true);
            }
        }

        /// <summary>
        /// Finds the row whose Player equals the event's player using ==; if no row matches, only
        /// the player's IsInShortList flag is cleared.
        /// </summary>
        private void OnPlayerRemoved(object sender, PlayerCaracGrid.OnPlayerRemovedEventArgs e)
        {
            // Remove player from ShortList
            if (e.Player != null)
            {
				PlayerRow playerRow = View.PlayerRowList.FirstOrDefault(row => row.Player == e.Player);
				if (playerRow != null)
				{
					playerRow.RemoveFromShortList(e.Player.Id);
				}
				e.Player.IsInShortList = false;
            }
        }

        /// <summary>
        /// Same lookup as OnPlayerRemoved; without a matching row only IsInShortList is set.
        /// </summary>
        private void OnPlayerAdded(object sender, PlayerCaracGrid.OnPlayerAddedEventArgs e, object btnShortList)
        {
            // Add player to ShortList
            if (e.Player != null)
            {
				PlayerRow playerRow = View.PlayerRowList.FirstOrDefault(row => row.Player == e.Player);
				if (playerRow != null)
				{
					playerRow.AddToShortList(e.Player.Id);
				}
				e.Player.IsInShortList = true;
            }
        }

        /// <summary>
        /// After the summary opens, the selection is cleared so a later click on the same row
        /// counts as a new selection.
        /// </summary>
        private void OnSelectionChanged(object sender, MouseButtonEventArgs e)
        {
            if ((sender as DataGrid).SelectedItem != null)
            {
                PlayerRow row = (sender as DataGrid).SelectedItem as PlayerRow;
                if (row != null && row.Player != null)
                {
                    CurrentPage.ShowPlayerSummary(row.Player.Id, ExitPlayerSummary, true);
                }
                (sender as DataGrid).SelectedItem = null;
            }
        }

        /// <summary>
        /// Refreshes the short-list state of the returned player only, by its Id.
        /// </summary>
        public void ExitPlayerSummary(bool updateAllPlayer, SqlPlayerJoin player)
        {
            View.UpdateOnePlayerShortList(player.Id);
        }

        #endregion

        #region Buttons function

        /// <summary>
        /// Current rows are cleared before reloading, and the league is set to PRO whatever the
        /// combo shows.
        /// </summary>
        private void ComboLeague_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (View.PlayerRowList != null)
                View.PlayerRowList.Clear();
            View.CurrentLeague = TypeLeague.PRO;
            View.UpdatePlayerList();
        }

        /// <summary>
        /// The list reloads only when a player type is selected; SelectedIndex -1 leaves the list
        /// empty after the clear.
        /// </summary>
        private void ComboPlayerType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (View.PlayerRowList != null)
                View.PlayerRowList.Clear();
            if (ComboPlayerType != null && ComboPlayerType.SelectedIndex != -1)
                View.UpdatePlayerList();
        }

        /// <summary>
        /// A status change only clears the rows and does not reload them.
        /// </summary>
        private void ComboPlayerStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (View.PlayerRowList != null)
                View.PlayerRowList.Clear();
        }

        /// <summary>
        /// Exports only the free-agent grid to Research.txt, whichever mode is showing.
        /// </summary>
        private void OnSaveClick(object sender, RoutedEventArgs e)
        {
            string strPlayers = m_freeAgentsGrid.ExportContent();
            SaveManager.SaveToFile("Research.txt", strPlayers);
        }

        #endregion

		
        /////////////////////////////////////////////////////////////////////
        // Common ShortList management

        #region ShortList
        private void ShortListRemovePlayer_ClickAdd(object sender, RoutedEventArgs e)
        {
            // The clicked button's DataContext is the row it sits in; a context that is not a
            // PlayerRow is ignored.
            PlayerRow playerRow = ((sender as Button).DataContext) as PlayerRow;

            if (playerRow != null)
            {
                playerRow.AddToShortList(playerRow.Player.Id);
            }
        }

        /// <summary>
        /// Removes the player from the scout list first, then from the row's short list.
        /// </summary>
        private void ShortListRemovePlayer_ClickRemove(object sender, RoutedEventArgs e)
        {
            PlayerRow playerRow = ((sender as Button).DataContext) as PlayerRow;

            if (playerRow != null)
            {
                ScoutListCommon.Instance.RemoveFromScout(playerRow.Player.Id);
                playerRow.RemoveFromShortList(playerRow.Player.Id);
            }
        }
        #endregion

        #region ShortList player

        /// <summary>
        /// Colors a grade letter: A green, B dark gray, C light gray, D orange, E red; any other
        /// text keeps its current foreground.
        /// </summary>
        private void OnContentPresenterLoaded(object sender, RoutedEventArgs e)
        {
            ContentPresenter p = sender as ContentPresenter;
            if (p != null)
            {
                TextBlock tb = p.Content as TextBlock;
                if (tb != null)
                {
                    switch (tb.Text)
                    {
                        case "A":
                            tb.Foreground = new SolidColorBrush(Colors.Green);
                            break;
                        case "B":
                            tb.Foreground = new SolidColorBrush(Colors.DarkGray);
                            break;
                        case "C":
                            tb.Foreground = new SolidColorBrush(Colors.LightGray);
                            break;
                        case "D":
                            tb.Foreground = new SolidColorBrush(Colors.Orange);
                            break;
                        case "E":
                            tb.Foreground = new SolidColorBrush(Colors.Red);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Same as ShortListRemovePlayer_ClickAdd, adding the row's player to the short list.
        /// </summary>
        private void ScoutListRemovePlayer_ClickAdd(object sender, RoutedEventArgs e)
        {
            PlayerRow playerRow = ((sender as Button).DataContext) as PlayerRow;

            if (playerRow != null)
            {
                playerRow.AddToShortList(playerRow.Player.Id);
            }
        }

        /// <summary>
        /// The loading indicator wraps the whole removal: server delete by player, team and world,
        /// then the cached short list, the scout list and the view.
        /// </summary>
        private void ScoutListRemovePlayer_ClickRemove(object sender, RoutedEventArgs e)
        {
            LoadingManager.Instance.StartWaiting();

            ShortListRow playerRow = ((sender as Button).DataContext) as ShortListRow;

            if (playerRow != null)
            {
                SqlFilterTeamShortList filterDelete = new SqlFilterTeamShortList();
                filterDelete.IdPlayer = playerRow.Player.Id;
                filterDelete.IdTeam = Identifier.Instance.IdTeam;
                RemoveFromShortList selectTeamShortList = new RemoveFromShortList();
                selectTeamShortList.DoWork(filterDelete, Identifier.Instance.IdWorld);
                // A null ShortList is skipped, so only the server, scout list and view get
                // updated.
                if (ShortListCommon.Instance.ShortList != null)
                    ShortListCommon.Instance.ShortList.Remove(playerRow.Player.Id);
                ScoutListCommon.Instance.RemoveFromScout(playerRow.Player.Id);
                View.RemoveFromShortList(playerRow.Player.Id);
            }
            LoadingManager.Instance.StopWaiting();
        }

        private void OnSelectionChangedShortList(object sender, SelectionChangedEventArgs e)
        {
            // Only clicks on columns with display index below 9 open the summary; unlike
            // OnSelectionChanged, the selection is not cleared afterwards.
            if ((sender as DataGrid).SelectedItem != null && (sender as DataGrid).CurrentColumn.DisplayIndex < 9)
            {
                ShortListRow row = ((DataGrid)sender).SelectedItem as ShortListRow;
                if (row != null)
                {
                    CurrentPage.ShowPlayerSummary(row.Player.Id, ExitPlayerSummary, true);
                } 
            }
        }
        #endregion

        /// <summary>
        /// OnPurchaseCompleted is passed as the callback so that, after buying, the purchase is
        /// checked again and reaches the view through GotPurchase.
        /// </summary>
        private void OnBuySlots(object sender, RoutedEventArgs e)
        {
            ShopView.Instance.Buy(Identifier.Instance.IdManager, TypePurchase.BuySearchPlayerPack, this, OnPurchaseCompleted);
        }

        void OnPurchaseCompleted()
        {
            ShopView.Instance.GotPurchase += GotPurchase;
            ShopView.Instance.CheckPurchase(Identifier.Instance.IdManager, TypePurchase.BuySearchPlayerPack);
        }

        /// <summary>
        /// Overload with no arguments, which the event handler below calls; ComparePlayer is null
        /// while DraftSharedView.Init reloads the combo's list.
        /// </summary>
        private void OnShortListPlayer_SelectionChanged()
        {
            // Value is read only after the null check, so nothing happens while no compare player
            // is set.
            if (DraftSharedView.Instance.ComparePlayer != null)
                View.SelectPlayerMatchupWithID(DraftSharedView.Instance.ComparePlayer.Value);
        }

        private void SwitchFreeAgentsMode(object sender, RoutedEventArgs e)
        {
            // The flag is set before the call because OnGetFreeAgents branches on it.
            b_freeAgents = true;
            OnGetFreeAgents();
        }

        private void SwitchTransferablesMode(object sender, RoutedEventArgs e)
        {
            // The flag is set before the call because OnGetTransferable branches on it.
            b_freeAgents = false;
            OnGetTransferable();
        }

        private void OnShortListPlayer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Acts only while visible, so selection changes during setup are skipped.
            if (this.Visibility == Visibility.Visible)
                OnShortListPlayer_SelectionChanged();
        }
    }
}
