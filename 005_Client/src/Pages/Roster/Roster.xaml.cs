/*
 * Drives a roster page: a data grid of players plus tab buttons that switch between a contract
 * layout (status, contract end, experience, job and transfer-offer columns) and a characteristic
 * layout, and that filter rows by position group for the roster picked by TypeRoster (1 offensive,
 * 2 defensive, 3 special). Init must run first, because it appends the contract and job columns
 * that every other handler shows or hides. Show then labels the tabs, starts the team selector,
 * asks the shop for roster purchases and ends on the depth tab. Column layout rests on shared
 * state: showAllTeam, set by Init and by OnTeamSelected from the team's owner, and the header
 * names cached in the grid's Tag. Row data, filters and order changes all go through the
 * RosterView kept in the page resources.
 */
using System;
using static Client.DialBox;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Input;
using Client.Utils;
using Server.Sql;
using System.ComponentModel;
using Server.Sql.Object;
using Server.Sql.Join;
using Client.DataView;
using LocalizationLib;

namespace Client.Pages.Roster
{
	public partial class Roster : FootUsPage
	{
		/// <summary>
		/// The view is looked up by resource key on every access rather than stored; the as-cast
		/// yields null if the key is missing or holds another type, and every handler below
		/// dereferences it without a check.
		/// </summary>
		public RosterView View
		{
			get
			{
				return this.Resources["RosterViewDS"] as RosterView;
			}
		}

		public Roster()
		{
			// Must come first: the named elements (_teamSelector, _rosterGrid, the tab buttons)
			// and the RosterViewDS resource are created from the XAML here, so View and
			// _teamSelector are not usable before this call.
			this.InitializeComponent();

            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
			// One TransfertAccept dialog serves every offer click; PlayerOffer_PlayerOfferClick
			// sets its player and callback again before each display.
			TransfertAcceptWindow = new TransfertAccept();
            // Both the page view and the team selector's view feed the same handler, which reads
            // View.DisplayConstraint whichever object raised the event.
            View.PropertyChanged += View_PropertyChanged;
            _teamSelector.DataView.PropertyChanged += View_PropertyChanged;
        }
        /// <summary>
        /// These five columns are created only by Init and stay null until it runs, so any handler
        /// that sets their Visibility (Show, OnTeamSelected, the tab clicks, View_PropertyChanged)
        /// needs Init to have been called first.
        /// </summary>
        private DataGridTemplateColumn transfertColumn;
        private DataGridTemplateColumn jobColumn;
        private DataGridTextColumn contractEndColumn;
        private DataGridTextColumn expColumn;
        private DataGridTextColumn statusColumn;
        /// <summary>
        /// When true, layout switches leave the transfer and job columns alone. Init sets it from
        /// its argument; OnTeamSelected overwrites it with whether the chosen team has no owner.
        /// </summary>
        private bool showAllTeam = false;

        /// <summary>
        /// A toggle rather than a record of the layout on screen: SwitchDisplay reads it to pick
        /// the next layout, and both SwitchDisplay and View_PropertyChanged flip it, so every
        /// DisplayConstraint change also swaps what the next SwitchDisplay click shows.
        /// </summary>
        private bool caracDisplayed = false;
        /// <summary>
        /// Guards column creation so that calling Init again does not append a second set of
        /// status, contract, experience, job and transfer columns.
        /// </summary>
        private bool columnAdded = false;
        /// <summary>
        /// Reacts to DisplayConstraint changes from the view or the team selector. WithOutCharacteristic
        /// and WithAllChar both show the contract, experience and status columns and hide the
        /// characteristic ones. Any other value shows the characteristics instead. The transfer and
        /// job columns change only for a team with an owner.
        /// </summary>
        private void View_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any other view property are ignored.
            if (e.PropertyName == "DisplayConstraint")
            {
                if (View.DisplayConstraint == RosterView.RosterDisplayType.WithOutCharacteristic)
                {
                    ChangeCaracColumnsVisibility(Visibility.Collapsed);
                    contractEndColumn.Visibility = Visibility.Visible;
                    expColumn.Visibility = Visibility.Visible;
                    statusColumn.Visibility = Visibility.Visible;
                    if (!showAllTeam)
                    {
                        transfertColumn.Visibility = Visibility.Visible;
                        jobColumn.Visibility = Visibility.Visible;
                    }
                    
                }
                else if (View.DisplayConstraint == RosterView.RosterDisplayType.WithAllChar)
                {
                    ChangeCaracColumnsVisibility(Visibility.Collapsed);
                    contractEndColumn.Visibility = Visibility.Visible;
                    expColumn.Visibility = Visibility.Visible;
                    statusColumn.Visibility = Visibility.Visible;
                    if (!showAllTeam)
                    {
                        transfertColumn.Visibility = Visibility.Visible;
                        jobColumn.Visibility = Visibility.Visible;
                    }
                    
                }
                else
                {
                    if (!showAllTeam)
                    {
                        transfertColumn.Visibility = Visibility.Collapsed;
                        jobColumn.Visibility = Visibility.Collapsed;
                    }          
                    contractEndColumn.Visibility = Visibility.Collapsed;
                    expColumn.Visibility = Visibility.Collapsed;
                    statusColumn.Visibility = Visibility.Collapsed;
                    ChangeCaracColumnsVisibility(Visibility.Visible);
                }
                // The grid is localized again after every visibility change.
                LocalizationLib.Localization.LocalizeTraversal(_rosterGrid);
                // Flipped on every DisplayConstraint change whatever value arrived; two changes to
                // NumericCharacteristic in a row therefore leave it where it started.
                caracDisplayed = !caracDisplayed;
            }
        }

        /// <summary>
        /// Prepares the grid for one mode: ShowAllTeam true hides the _numbers panel and keeps
        /// layout switches off the job and transfer columns. Columns are built on the first call
        /// only; the characteristic columns are hidden and the view is reset on every call.
        /// </summary>
        public void Init(bool ShowAllTeam)
		{
            showAllTeam = ShowAllTeam;
            // The three text columns are appended after whatever columns the XAML declares, in the
            // order status, contract end, experience; ChangeCaracColumnsVisibility later matches
            // columns by this position.
            if (!columnAdded)
            {
                statusColumn = new DataGridTextColumn();
                statusColumn.Header = "Status";
                // Binding paths are resolved by name on each row object at run time; a path that
                // does not exist on the row gives an empty cell, not an exception.
                statusColumn.Binding = new Binding("StatusString");

                _rosterGrid.Columns.Add(statusColumn);


                contractEndColumn = new DataGridTextColumn();
                
                contractEndColumn.Header = "CONTRACT_END";
                contractEndColumn.Binding = new Binding("EndContract");

                _rosterGrid.Columns.Add(contractEndColumn);

                expColumn = new DataGridTextColumn();
                expColumn.Header = "EXP";
                // A nested path: the experience text comes from the Player object the row holds,
                // not from the row itself.
                expColumn.Binding = new Binding("Player.StringExperience");

                _rosterGrid.Columns.Add(expColumn);

            }
            

            if (showAllTeam)
            {
                _teamSelector.Visibility = Visibility.Visible;
            }
			else
            {
                _teamSelector.Visibility = Visibility.Visible;
            }

            // Job and transfer columns are built only on the first call, whatever ShowAllTeam
            // is, since every other method sets their Visibility (OnTeamSelected for an owned
            // team even on the all-teams page).
            if (!columnAdded)
            {
                jobColumn = new DataGridTemplateColumn();
                jobColumn.Header = "JOB_CHOICE";
                jobColumn.CellTemplate = (DataTemplate)this.Resources["JobChoiceTemplate"];
                // THIS IS REALLY AWFUL od DATAGRID but i have no choice :(
                jobColumn.SortMemberPath = "JobSelected.IdPlayerType";

                _rosterGrid.Columns.Add(jobColumn); 

                // Sorted through its SortMemberPath by the number of offers in the row's Offers
                // collection, so rows with no offers come first in ascending order.
                transfertColumn = new DataGridTemplateColumn();
                transfertColumn.Header = "Transfert offer";
                transfertColumn.CellTemplate = (DataTemplate)this.Resources["TransfertOfferTemplate"];
                // THIS IS REALLY AWFUL od DATAGRID but i have no choice :(
                transfertColumn.SortMemberPath = "Offers.Count";

                _rosterGrid.Columns.Add(transfertColumn);
            }
             
            
            // Set only after both creation blocks ran, so a single first call builds all five
            // columns.
            if (!columnAdded)
            {
                columnAdded = true;
            }
            // Hides the characteristic columns. On the first call ever it also caches every column
            // header in the grid's Tag, which now includes the five columns just appended.
            InitCaracColumns();
            if(showAllTeam)
            {
                // The _numbers panel shows only when a single team is listed.
                _numbers.Visibility = Visibility.Collapsed;
            }
            else
            {
                _numbers.Visibility = Visibility.Visible;
            }
            _lastIdPlayerType = 1;
            // The view is reset last, after the columns exist, so a DisplayConstraint change
            // raised during it finds the column fields set.
            View.Init();
		}

        /// <summary>
        /// Registered under the name TypeRoster with default 1. Show, OnTeamSelected and the tab
        /// clicks read 1 as offensive, 2 as defensive and 3 as special; any other value skips all
        /// their switch statements.
        /// </summary>
        public static readonly DependencyProperty RosterProperty = DependencyProperty.Register("TypeRoster", typeof(int), typeof(Roster), new PropertyMetadata(1));

        public int TypeRoster
        {
            get { return (int)GetValue(RosterProperty); }
            set { SetValue(RosterProperty, value); }
        }
        private Image[] _imageArray;
        private int _lastIdPlayerType = 1;
        /// <summary>
        /// Brings the page on screen for the current TypeRoster. Order matters: the job panel is
        /// reset and labelled, the view refreshed, the team selector started, purchases checked,
        /// rows loaded, and Depth_Click runs last so the depth tab's columns and filter are what
        /// the user first sees.
        /// </summary>
        public void Show()
        {
            // Shows the placeholder hint until a job label is clicked.
            View.JobMainCharac = new LocalizedString("INFO_MAIN_CHARAC_SELECT", false);

            // default(Player_Type) is the enum's zero value; every job label is reset to
            // clickable, and only a member whose value is zero, if any, ends up marked as used.
            HighlightJob(default(Player_Type));
            VisualStateManager.GoToState(Depth, "SubSubMenuButtonSelected", true);
            // The view gets the roster type before its job list is refreshed below.
            View.TypeRoster = TypeRoster;

            // Each case relabels the first tabs and shows only the job markers for that side of
            // the ball; a value outside 1 to 3 leaves labels and markers as they were.
            switch (TypeRoster)
            {
                case 1: // offensive
                    Type1.Content = "QB";
                    Type2.Content = "RB ( HB / FB )";
                    Type3.Content = "C / G / T";
                    Type4.Content = "WR / TE";
                    _job_QB.Visibility = Visibility.Visible;
                    _job_HB.Visibility = Visibility.Visible;
                    _job_FB.Visibility = Visibility.Visible;
                    _job_C.Visibility = Visibility.Visible;
                    _job_G1.Visibility = Visibility.Visible;
                    _job_T1.Visibility = Visibility.Visible;
                    _job_WR1.Visibility = Visibility.Visible;
                    _job_TE.Visibility = Visibility.Visible;
                    _job_G2.Visibility = Visibility.Visible;
                    _job_T2.Visibility = Visibility.Visible;
                    _job_WR2.Visibility = Visibility.Visible;
                    _job_DT1.Visibility = Visibility.Collapsed;
                    _job_DT2.Visibility = Visibility.Collapsed;
                    _job_DE1.Visibility = Visibility.Collapsed;
                    _job_DE2.Visibility = Visibility.Collapsed;
                    _job_OLB.Visibility = Visibility.Collapsed;
                    _job_MLB1.Visibility = Visibility.Collapsed;
                    _job_MLB2.Visibility = Visibility.Collapsed;
                    _job_CB1.Visibility = Visibility.Collapsed;
                    _job_CB2.Visibility = Visibility.Collapsed;
                    _job_SS.Visibility = Visibility.Collapsed;
                    _job_FS.Visibility = Visibility.Collapsed;
                    _job_P.Visibility = Visibility.Collapsed;
                    _job_K.Visibility = Visibility.Collapsed;
                    break;
                case 2:
                    Type1.Content = "DT / DE";
                    Type2.Content = "MLB / OLB";
                    Type3.Content = "CB / SS / FS";
                    // Tabs are only collapsed here; nothing in this method makes Type3 or Type4
                    // visible again.
                    Type4.Visibility = Visibility.Collapsed;
                    _job_QB.Visibility = Visibility.Collapsed;
                    _job_HB.Visibility = Visibility.Collapsed;
                    _job_FB.Visibility = Visibility.Collapsed;
                    _job_C.Visibility = Visibility.Collapsed;
                    _job_G1.Visibility = Visibility.Collapsed;
                    _job_T1.Visibility = Visibility.Collapsed;
                    _job_WR1.Visibility = Visibility.Collapsed;
                    _job_TE.Visibility = Visibility.Collapsed;
                    _job_G2.Visibility = Visibility.Collapsed;
                    _job_T2.Visibility = Visibility.Collapsed;
                    _job_WR2.Visibility = Visibility.Collapsed;
                    _job_DT1.Visibility = Visibility.Visible;
                    _job_DT2.Visibility = Visibility.Visible;
                    _job_DE1.Visibility = Visibility.Visible;
                    _job_DE2.Visibility = Visibility.Visible;
                    _job_OLB.Visibility = Visibility.Visible;
                    _job_MLB1.Visibility = Visibility.Visible;
                    _job_MLB2.Visibility = Visibility.Visible;
                    _job_CB1.Visibility = Visibility.Visible;
                    _job_CB2.Visibility = Visibility.Visible;
                    _job_SS.Visibility = Visibility.Visible;
                    _job_FS.Visibility = Visibility.Visible;
                    _job_P.Visibility = Visibility.Collapsed;
                    _job_K.Visibility = Visibility.Collapsed;
                    break;
                case 3:
                    Type1.Content = "P";
                    Type2.Content = "K";
                    Type3.Visibility = Visibility.Collapsed;
                    Type4.Visibility = Visibility.Collapsed;
                    _job_QB.Visibility = Visibility.Collapsed;
                    _job_HB.Visibility = Visibility.Collapsed;
                    _job_FB.Visibility = Visibility.Collapsed;
                    _job_C.Visibility = Visibility.Collapsed;
                    _job_G1.Visibility = Visibility.Collapsed;
                    _job_T1.Visibility = Visibility.Collapsed;
                    _job_WR1.Visibility = Visibility.Collapsed;
                    _job_TE.Visibility = Visibility.Collapsed;
                    _job_G2.Visibility = Visibility.Collapsed;
                    _job_T2.Visibility = Visibility.Collapsed;
                    _job_WR2.Visibility = Visibility.Collapsed;
                    _job_DT1.Visibility = Visibility.Collapsed;
                    _job_DT2.Visibility = Visibility.Collapsed;
                    _job_DE1.Visibility = Visibility.Collapsed;
                    _job_DE2.Visibility = Visibility.Collapsed;
                    _job_OLB.Visibility = Visibility.Collapsed;
                    _job_MLB1.Visibility = Visibility.Collapsed;
                    _job_MLB2.Visibility = Visibility.Collapsed;
                    _job_CB1.Visibility = Visibility.Collapsed;
                    _job_CB2.Visibility = Visibility.Collapsed;
                    _job_SS.Visibility = Visibility.Collapsed;
                    _job_FS.Visibility = Visibility.Collapsed;
                    _job_P.Visibility = Visibility.Visible;
                    _job_K.Visibility = Visibility.Visible;
                    break;
            }

            // Refreshed after the markers change so the job list matches the roster type just set.
            View.RefreshJobsPlayersList();

            if (_teamSelector.Visibility == Visibility.Visible)
            {
                // A positive s_nextTeamToShow asks for a given team once: it is passed to the
                // selector and reset to -1, so the next Show falls back to the user's own team.
                if (RosterView.s_nextTeamToShow > 0)
                {
                    _teamSelector.Init(new TeamSelector.TeamSelected(OnTeamSelected),
                                                     Convert.ToUInt32(RosterView.s_nextTeamToShow));
                    RosterView.s_nextTeamToShow = -1;
                }
                else
                {
                    // Without a pending request the selector opens on the team held by
                    // Identifier.Instance.IdTeam; OnTeamSelected is the callback for any team
                    // picked.
                    _teamSelector.Init(new TeamSelector.TeamSelected(OnTeamSelected), Identifier.Instance.IdTeam);
                }
            }
            LocalizationLib.Localization.LocalizeTraversal(_rosterGrid);

            // init long term purchase
            ShopView.Instance.GotPurchase += this.GotPurchaseRoster;
            // The handler is attached before the check so a reply raised while CheckPurchase runs
            // is not missed; it removes itself once a matching reply arrives.
            ShopView.Instance.CheckPurchase(Identifier.Instance.IdManager, TypePurchase.eRoster);

            // Both handlers listen on the same shop event, so each one filters replies by purchase
            // type and ignores the other's.
            ShopView.Instance.GotPurchase += this.GotPurchaseCarac;
            ShopView.Instance.CheckPurchase(Identifier.Instance.IdManager, TypePurchase.eRosterCarac);

            View.UpdatePlayerList(null);

            // The Loaded visual state is entered only after the rows are requested.
            VisualStateManager.GoToState(this, "Loaded", true);
            ClearJobInfo();
            // Null sender and arguments are passed because Depth_Click reads neither.
            Depth_Click(null, null);
            // Makes WPF ask every command's CanExecute again, so command-bound buttons reflect the
            // state set up above.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Receives every purchase reply from the shop. Only one for the current account, the
        /// current manager and the eRoster type is used: its days left go to the view and the
        /// handler detaches, so later replies are ignored until Show or OnPurchaseCompleted
        /// attaches it again.
        /// </summary>
        private void GotPurchaseRoster(Server.Sql.Object.SqlPurchase purchase)
        {
            if (purchase != null &&
                (purchase.IdAccount == Identifier.Instance.IdAccount) &&
                (purchase.IdCharacter == Identifier.Instance.IdManager) &&
                (purchase.TypePurchase == TypePurchase.eRoster))
            {
                View.RosterDayLeft = ShopView.Instance.GetDaysLeft(purchase);
                ShopView.Instance.GotPurchase -= this.GotPurchaseRoster;
            }
        }

        /// <summary>
        /// Same filtering as GotPurchaseRoster for the eRosterCarac type; a match also adds the
        /// numeric choice to the view and sets the global DisplayCaracNumber flag before the
        /// handler detaches.
        /// </summary>
        private void GotPurchaseCarac(Server.Sql.Object.SqlPurchase purchase)
        {
            if (purchase != null &&
                (purchase.IdAccount == Identifier.Instance.IdAccount) &&
                (purchase.IdCharacter == Identifier.Instance.IdManager) &&
                (purchase.TypePurchase == TypePurchase.eRosterCarac))
            {
                View.RosterCaracDayLeft = ShopView.Instance.GetDaysLeft(purchase);
                View.AddNumericChoice();
                Identifier.Instance.DisplayCaracNumber = true;
                ShopView.Instance.GotPurchase -= this.GotPurchaseCarac;
            }
        }

        /// <summary>
        /// Callback from the team selector. An owner id of 0 switches to all-teams mode with
        /// characteristic columns only; any other owner restores the contract, job and transfer
        /// columns. Rows are reloaded only when the team id changes, and the depth tab is applied
        /// last.
        /// </summary>
        public void OnTeamSelected(SqlTeam team)
        {
            if (team.IdOwner == 0)
            {
                showAllTeam = true;
                // Set before the columns below, so the column settings here are applied after any
                // PropertyChanged handling this assignment triggers.
                View.DisplayConstraint = RosterView.RosterDisplayType.NumericCharacteristic;
                contractEndColumn.Visibility = Visibility.Collapsed;
                expColumn.Visibility = Visibility.Collapsed;
                statusColumn.Visibility = Visibility.Collapsed;
                transfertColumn.Visibility = Visibility.Collapsed;
                jobColumn.Visibility = Visibility.Collapsed;
                ChangeCaracColumnsVisibility(Visibility.Visible);
            }
            else
            {
                showAllTeam = false;
                ChangeCaracColumnsVisibility(Visibility.Collapsed);
                contractEndColumn.Visibility = Visibility.Visible;
                expColumn.Visibility = Visibility.Visible;
                statusColumn.Visibility = Visibility.Visible;
                transfertColumn.Visibility = Visibility.Visible;
                jobColumn.Visibility = Visibility.Visible;
            }
            // The filter follows the whole side of the ball, as in Depth_Click; a TypeRoster
            // outside 1 to 3 keeps the previous filter.
            switch (TypeRoster)
            {
                case 1:
                    View.FilterRowList(TypeGameGroup.OFFENSIVE);
                    break;
                case 2:
                    View.FilterRowList(TypeGameGroup.DEFENSIVE);
                    break;
                case 3:
                    View.FilterRowList(TypeGameGroup.SPECIAL);
                    break;
            }
            View.RefreshJobsPlayersList();
            // Picking the team already shown keeps its rows; otherwise the old rows are cleared
            // before IdTeam changes and the new team's players are requested.
            if (View.IdTeam != (UInt32)team.Id)
            {
                View.RosterRowList.Clear();
			    View.IdTeam = (UInt32)team.Id;
			    View.UpdatePlayerList(null);
		    }

            // Runs last, so the depth tab's column layout and filter replace what this method set
            // above.
            Depth_Click(null, null);

        }

		/// <summary>
		/// Mouse handler on the grid: opens the summary for the row under the selection, then
		/// clears the selection in either case so no row stays selected after the click.
		/// </summary>
		private void OnSelectionChanged(object sender, MouseButtonEventArgs e)
        {
            RosterRow row = (sender as DataGrid).SelectedItem as RosterRow;
            if (row != null)
            {
                // ExitPlayerSummary is passed as the callback that runs when the summary closes.
                FootUsPage.CurrentPage.ShowPlayerSummary(row.Player.Id, new ExitPlayerSummary(ExitPlayerSummary), true);
            }

            (sender as DataGrid).SelectedItem = null;
		}

        /// <summary>
        /// Called when a player summary closes: true reloads the whole list, false updates only the
        /// row for the given player.
        /// </summary>
        public void ExitPlayerSummary(bool updateAllPlayer, SqlPlayerJoin player)
        {
            if (updateAllPlayer)
                View.UpdatePlayerList(null);
            else
            {
                View.UpdateOnePlayer(player);
            }
        }

        /// <summary>
        /// Toggles between the contract layout and the characteristic layout based on
        /// caracDisplayed; in all-teams mode the job and transfer columns keep their visibility.
        /// </summary>
        public void SwitchDisplay(object sender, RoutedEventArgs e)
        {
            if (caracDisplayed)
            {
                ChangeCaracColumnsVisibility(Visibility.Collapsed);
                contractEndColumn.Visibility = Visibility.Visible;
                expColumn.Visibility = Visibility.Visible;
                statusColumn.Visibility = Visibility.Visible;
                if (!showAllTeam)
                {
                    transfertColumn.Visibility = Visibility.Visible;
                    jobColumn.Visibility = Visibility.Visible;
                }
                
            }
            else
            {
                
                if (!showAllTeam)
                {
                    transfertColumn.Visibility = Visibility.Collapsed;
                    jobColumn.Visibility = Visibility.Collapsed;
                }          
                contractEndColumn.Visibility = Visibility.Collapsed;
                expColumn.Visibility = Visibility.Collapsed;
                statusColumn.Visibility = Visibility.Collapsed;
                ChangeCaracColumnsVisibility(Visibility.Visible);
            }
            LocalizationLib.Localization.LocalizeTraversal(_rosterGrid);
            // The flag flips after the swap, so the next click shows the other layout.
            caracDisplayed = !caracDisplayed;

            // Clears any row selection left by the click.
            _rosterGrid.SelectedItem = null;
        }
        /// <summary>
        /// Called from Init; hiding the characteristic columns there also fills the header cache on
        /// the first run.
        /// </summary>
        private void InitCaracColumns()
        {
            ChangeCaracColumnsVisibility(Visibility.Collapsed);
        }

        /// <summary>
        /// Shows or hides every column whose cached header is one of fifteen characteristic keys.
        /// The headers are read from the grid once and kept in its Tag as a ListTag, so later calls
        /// match those first strings even if header text changes afterwards.
        /// </summary>
        private void ChangeCaracColumnsVisibility(Visibility visibility)
        {
            // The Tag must be null or a ListTag; anything else makes this cast throw.
            ListTag tag = (ListTag)_rosterGrid.Tag;
            if (tag == null)
            {
                _rosterGrid.Tag = new ListTag();
                tag = (ListTag)_rosterGrid.Tag;
                // Cached in column order; columns added after this first run are not in the list.
                foreach (DataGridColumn column in _rosterGrid.Columns)
                {
                    tag.stringList.Add(column.Header.ToString());
                }
            }

            // The position in the cached list is used as the column index. For a list of [Name,
            // ROSTER_SHORT_NAME_ACC, Status], only Columns[1] changes.
            UInt16 index = 0;
            foreach (string colName in tag.stringList)
            {
                if (colName == "ROSTER_SHORT_NAME_ACC" ||
                    colName == "ROSTER_SHORT_NAME_AG" ||
                    colName == "ROSTER_SHORT_NAME_JUM" ||
                    colName == "ROSTER_SHORT_NAME_STR" ||
                    colName == "ROSTER_SHORT_NAME_SP" ||
                    colName == "ROSTER_SHORT_NAME_ARM" ||
                    colName == "ROSTER_SHORT_NAME_HA" ||
                    colName == "ROSTER_SHORT_NAME_FO" ||
                    colName == "ROSTER_SHORT_NAME_KICK" ||
                    colName == "ROSTER_SHORT_NAME_CO" ||
                    colName == "ROSTER_SHORT_NAME_DIS" ||
                    colName == "ROSTER_SHORT_NAME_INT" ||
                    colName == "ROSTER_SHORT_NAME_MOR" ||
                    colName == "ROSTER_SHORT_NAME_PLAY" ||
                    colName == "ROSTER_SHORT_NAME_STA")
                {
                    _rosterGrid.Columns[index].Visibility = visibility;
                }
                index++;
            }
        }

        /// <summary>
        /// Handed to the transfer dialog so the list reloads after an offer is handled.
        /// </summary>
        public void CallbackUpdatePlayerList()
        {
            View.UpdatePlayerList(null);
        }

        /// <summary>
        /// The offer button lives in a cell template, so its DataContext is the row it belongs to;
        /// the shared dialog gets that row's player and the reload callback before it opens.
        /// </summary>
        private void PlayerOffer_PlayerOfferClick(object sender, RoutedEventArgs e)
        {
            RosterRow row = (sender as Button).DataContext as RosterRow;
            TransfertAcceptWindow.SetPlayer(row.Player);
            TransfertAcceptWindow.SetCallback(CallbackUpdatePlayerList);
            FootUsPage.CurrentPage.ShowDialBoxCustom(TransfertAcceptWindow, true);

        }

        private TransfertAccept TransfertAcceptWindow;
        
        private void OnSwitchClick(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The code treats a blackboard height of exactly 238 as expanded and collapses it; any
        /// other height, including an in-between one, leads to the expand branch. Margins are set
        /// here along with the visual state.
        /// </summary>
        private void OnSwitchBlackboardStateClick(object sender, RoutedEventArgs e)
        {
            if (this._blackboard.Height == 238)
            {
                VisualStateManager.GoToState(this, "Blackboard_Collapsed", true);
                _blackboardContent.Visibility = Visibility.Collapsed;
                PlayersListPanel.Margin = new Thickness(20, 0, 0, 0);
                _rosterGrid.Margin = new Thickness(16, 6, 0, 12);
            }
            else
            {
                VisualStateManager.GoToState(this, "Blackboard_Visible", true);
                _blackboardContent.Visibility = Visibility.Visible;
                PlayersListPanel.Margin = new Thickness(20, 10, 0, 0);
                _rosterGrid.Margin = new Thickness(16, 10, 0, 16);
            }
        }

        /// <summary>
        /// Starts the shop purchase for the roster option; OnPurchaseCompleted runs when it
        /// finishes.
        /// </summary>
        private void ButtonBuyRoster_Click(object sender, RoutedEventArgs e)
        {
            ShopView.Instance.Buy(Identifier.Instance.IdManager, TypePurchase.eRoster, FootUsPage.CurrentPage, OnPurchaseCompleted);
        }

        private void ButtonBuyRosterCarac_Click(object sender, RoutedEventArgs e)
        {
            ShopView.Instance.Buy(Identifier.Instance.IdManager, TypePurchase.eRosterCarac, FootUsPage.CurrentPage, OnPurchaseCaracCompleted);
        }

        /// <summary>
        /// The handler detached itself after its first match, so it is attached again before
        /// checking, letting the new days-left value reach the view.
        /// </summary>
        private void OnPurchaseCompleted()
        {
            ShopView.Instance.GotPurchase += this.GotPurchaseRoster;
            ShopView.Instance.CheckPurchase(Identifier.Instance.IdManager, TypePurchase.eRoster);
        }

        /// <summary>
        /// Same as OnPurchaseCompleted for the characteristic option, ending in GotPurchaseCarac.
        /// </summary>
        private void OnPurchaseCaracCompleted()
        {
            ShopView.Instance.GotPurchase += this.GotPurchaseCarac;
            ShopView.Instance.CheckPurchase(Identifier.Instance.IdManager, TypePurchase.eRosterCarac);
        }

        /// <summary>
        /// Writes the grid's exported text to Roster.txt through SaveManager.
        /// </summary>
        private void OnSaveClick(object sender, RoutedEventArgs e)
        {
            String text = SaveManager.ExportDataGrid(_rosterGrid);
            SaveManager.SaveToFile("Roster.txt", text);
        }

        /// <summary>
        /// Filters to the whole offensive group. Unlike the defensive and special handlers, this
        /// one also re-enters the Loaded visual state.
        /// </summary>
        private void Button_ClickOffensive(object sender, RoutedEventArgs e)
        {
            View.FilterRowList(TypeGameGroup.OFFENSIVE);
            View.RefreshJobsPlayersList();
            VisualStateManager.GoToState(this, "Offensive", true);
            VisualStateManager.GoToState(this, "Loaded", true);
            ClearJobInfo();
        }

        private void Button_ClickDefensive(object sender, RoutedEventArgs e)
        {
            View.FilterRowList(TypeGameGroup.DEFENSIVE);
            View.RefreshJobsPlayersList();
            VisualStateManager.GoToState(this, "Defensive", true);
            ClearJobInfo();
        }

        private void Button_ClickSpecial(object sender, RoutedEventArgs e)
        {
            View.FilterRowList(TypeGameGroup.SPECIAL);
            View.RefreshJobsPlayersList();
            VisualStateManager.GoToState(this, "Special", true);
            ClearJobInfo();
        }

        /// <summary>
        /// Puts the placeholder hint back in the job info area.
        /// </summary>
        private void ClearJobInfo()
        {
            View.JobMainCharac = new LocalizedString("INFO_MAIN_CHARAC_SELECT", false);
        }

        /// <summary>
        /// Resets all twenty-four job labels to the unused colour, a hand cursor and enabled, then
        /// marks the chosen job's labels with the used colour, an arrow cursor and disabled so the
        /// job on show cannot be clicked again. Jobs with two slots on the board (G, T, WR, DT, DE,
        /// MLB, CB) mark both labels.
        /// </summary>
        private void HighlightJob(Player_Type IdPlayerType)
        {
            // New brushes are built on every call; the used colour is a dark blue (28, 44, 78) and
            // the unused one an amber (255, 192, 0), both opaque.
            Color usedJob = new Color { R = 28, G = 44, B = 78, A = 255 };
            SolidColorBrush usedJobBrush = new SolidColorBrush(usedJob);
            Color notUsedJob = new Color { R = 255, G = 192, B = 0, A = 255 };
            SolidColorBrush notUsedJobBrush = new SolidColorBrush(notUsedJob);
            _jobName_QB.Foreground = notUsedJobBrush;
            _jobName_HB.Foreground = notUsedJobBrush;
            _jobName_FB.Foreground = notUsedJobBrush;
            _jobName_C.Foreground = notUsedJobBrush;
            _jobName_G1.Foreground = notUsedJobBrush;
            _jobName_T1.Foreground = notUsedJobBrush;
            _jobName_WR1.Foreground = notUsedJobBrush;
            _jobName_TE.Foreground = notUsedJobBrush;
            _jobName_G2.Foreground = notUsedJobBrush;
            _jobName_T2.Foreground = notUsedJobBrush;
            _jobName_WR2.Foreground = notUsedJobBrush;
            _jobName_DT1.Foreground = notUsedJobBrush;
            _jobName_DT2.Foreground = notUsedJobBrush;
            _jobName_DE1.Foreground = notUsedJobBrush;
            _jobName_DE2.Foreground = notUsedJobBrush;
            _jobName_OLB.Foreground = notUsedJobBrush;
            _jobName_MLB1.Foreground = notUsedJobBrush;
            _jobName_MLB2.Foreground = notUsedJobBrush;
            _jobName_CB1.Foreground = notUsedJobBrush;
            _jobName_CB2.Foreground = notUsedJobBrush;
            _jobName_SS.Foreground = notUsedJobBrush;
            _jobName_FS.Foreground = notUsedJobBrush;
            _jobName_P.Foreground = notUsedJobBrush;
            _jobName_K.Foreground = notUsedJobBrush;
            _jobName_QB.Cursor = Cursors.Hand;
            _jobName_HB.Cursor = Cursors.Hand;
            _jobName_FB.Cursor = Cursors.Hand;
            _jobName_C.Cursor = Cursors.Hand;
            _jobName_G1.Cursor = Cursors.Hand;
            _jobName_T1.Cursor = Cursors.Hand;
            _jobName_WR1.Cursor = Cursors.Hand;
            _jobName_TE.Cursor = Cursors.Hand;
            _jobName_G2.Cursor = Cursors.Hand;
            _jobName_T2.Cursor = Cursors.Hand;
            _jobName_WR2.Cursor = Cursors.Hand;
            _jobName_DT1.Cursor = Cursors.Hand;
            _jobName_DT2.Cursor = Cursors.Hand;
            _jobName_DE1.Cursor = Cursors.Hand;
            _jobName_DE2.Cursor = Cursors.Hand;
            _jobName_OLB.Cursor = Cursors.Hand;
            _jobName_MLB1.Cursor = Cursors.Hand;
            _jobName_MLB2.Cursor = Cursors.Hand;
            _jobName_CB1.Cursor = Cursors.Hand;
            _jobName_CB2.Cursor = Cursors.Hand;
            _jobName_SS.Cursor = Cursors.Hand;
            _jobName_FS.Cursor = Cursors.Hand;
            _jobName_P.Cursor = Cursors.Hand;
            _jobName_K.Cursor = Cursors.Hand;
            _jobName_QB.IsEnabled = true;
            _jobName_HB.IsEnabled = true;
            _jobName_FB.IsEnabled = true;
            _jobName_C.IsEnabled = true;
            _jobName_G1.IsEnabled = true;
            _jobName_T1.IsEnabled = true;
            _jobName_WR1.IsEnabled = true;
            _jobName_TE.IsEnabled = true;
            _jobName_G2.IsEnabled = true;
            _jobName_T2.IsEnabled = true;
            _jobName_WR2.IsEnabled = true;
            _jobName_DT1.IsEnabled = true;
            _jobName_DT2.IsEnabled = true;
            _jobName_DE1.IsEnabled = true;
            _jobName_DE2.IsEnabled = true;
            _jobName_OLB.IsEnabled = true;
            _jobName_MLB1.IsEnabled = true;
            _jobName_MLB2.IsEnabled = true;
            _jobName_CB1.IsEnabled = true;
            _jobName_CB2.IsEnabled = true;
            _jobName_SS.IsEnabled = true;
            _jobName_FS.IsEnabled = true;
            _jobName_P.IsEnabled = true;
            _jobName_K.IsEnabled = true;

            // A value with no case here leaves every label in its reset state.
            switch (IdPlayerType)
            {
                case Player_Type.C:
                    _jobName_C.Foreground = usedJobBrush;
                    _jobName_C.Cursor = Cursors.Arrow;
                    _jobName_C.IsEnabled = false;
                    break;
                case Player_Type.CB:
                    _jobName_CB1.Foreground = usedJobBrush;
                    _jobName_CB2.Foreground = usedJobBrush;
                    _jobName_CB1.Cursor = Cursors.Arrow;
                    _jobName_CB2.Cursor = Cursors.Arrow;
                    _jobName_CB1.IsEnabled = false;
                    _jobName_CB2.IsEnabled = false;
                    break;
                case Player_Type.DE:
                    _jobName_DE1.Foreground = usedJobBrush;
                    _jobName_DE2.Foreground = usedJobBrush;
                    _jobName_DE1.Cursor = Cursors.Arrow;
                    _jobName_DE2.Cursor = Cursors.Arrow;
                    _jobName_DE1.IsEnabled = false;
                    _jobName_DE2.IsEnabled = false;
                    break;
                case Player_Type.DT:
                    _jobName_DT1.Foreground = usedJobBrush;
                    _jobName_DT2.Foreground = usedJobBrush;
                    _jobName_DT1.Cursor = Cursors.Arrow;
                    _jobName_DT2.Cursor = Cursors.Arrow;
                    _jobName_DT1.IsEnabled = false;
                    _jobName_DT2.IsEnabled = false;
                    break;
                case Player_Type.FB:
                    _jobName_FB.Foreground = usedJobBrush;
                    _jobName_FB.Cursor = Cursors.Arrow;
                    _jobName_FB.IsEnabled = false;
                    break;
                case Player_Type.FS:
                    _jobName_FS.Foreground = usedJobBrush;
                    _jobName_FS.Cursor = Cursors.Arrow;
                    _jobName_FS.IsEnabled = false;
                    break;
                case Player_Type.G:
                    _jobName_G1.Foreground = usedJobBrush;
                    _jobName_G2.Foreground = usedJobBrush;
                    _jobName_G1.Cursor = Cursors.Arrow;
                    _jobName_G2.Cursor = Cursors.Arrow;
                    _jobName_G1.IsEnabled = false;
                    _jobName_G2.IsEnabled = false;
                    break;
                case Player_Type.HB:
                    _jobName_HB.Foreground = usedJobBrush;
                    _jobName_HB.Cursor = Cursors.Arrow;
                    _jobName_HB.IsEnabled = false;
                    break;
                case Player_Type.K:
                    _jobName_K.Foreground = usedJobBrush;
                    _jobName_K.Cursor = Cursors.Arrow;
                    _jobName_K.IsEnabled = false;
                    break;
                case Player_Type.MLB:
                    _jobName_MLB1.Foreground = usedJobBrush;
                    _jobName_MLB2.Foreground = usedJobBrush;
                    _jobName_MLB1.Cursor = Cursors.Arrow;
                    _jobName_MLB2.Cursor = Cursors.Arrow;
                    _jobName_MLB1.IsEnabled = false;
                    _jobName_MLB2.IsEnabled = false;
                    break;
                case Player_Type.OLB:
                    _jobName_OLB.Foreground = usedJobBrush;
                    _jobName_OLB.Cursor = Cursors.Arrow;
                    _jobName_OLB.IsEnabled = false;
                    break;
                case Player_Type.P:
                    _jobName_P.Foreground = usedJobBrush;
                    _jobName_P.Cursor = Cursors.Arrow;
                    _jobName_P.IsEnabled = false;
                    break;
                case Player_Type.QB:
                    _jobName_QB.Foreground = usedJobBrush;
                    _jobName_QB.Cursor = Cursors.Arrow;
                    _jobName_QB.IsEnabled = false;
                    break;
                case Player_Type.SS:
                    _jobName_SS.Foreground = usedJobBrush;
                    _jobName_SS.Cursor = Cursors.Arrow;
                    _jobName_SS.IsEnabled = false;
                    break;
                case Player_Type.T:
                    _jobName_T1.Foreground = usedJobBrush;
                    _jobName_T2.Foreground = usedJobBrush;
                    _jobName_T1.Cursor = Cursors.Arrow;
                    _jobName_T2.Cursor = Cursors.Arrow;
                    _jobName_T1.IsEnabled = false;
                    _jobName_T2.IsEnabled = false;
                    break;
                case Player_Type.TE:
                    _jobName_TE.Foreground = usedJobBrush;
                    _jobName_TE.Cursor = Cursors.Arrow;
                    _jobName_TE.IsEnabled = false;
                    break;
                case Player_Type.WR:
                    _jobName_WR1.Foreground = usedJobBrush;
                    _jobName_WR2.Foreground = usedJobBrush;
                    _jobName_WR1.Cursor = Cursors.Arrow;
                    _jobName_WR2.Cursor = Cursors.Arrow;
                    _jobName_WR1.IsEnabled = false;
                    _jobName_WR2.IsEnabled = false;
                    break;
            }
        }
        /// <summary>
        /// Each JobSelected handler follows this pattern: show the hint for that job, then mark its
        /// labels as used.
        /// </summary>
        private void JobSelected_QB(object sender, RoutedEventArgs e)
        {
            View.JobMainCharac = new LocalizedString("INFO_MAIN_CHARAC_QB", false);
            HighlightJob(Player_Type.QB);
        }

        private void JobSelected_HB(object sender, RoutedEventArgs e)
        {
            View.JobMainCharac = new LocalizedString("INFO_MAIN_CHARAC_HB", false);
            HighlightJob(Player_Type.HB);
        }

        private void JobSelected_FB(object sender, RoutedEventArgs e)
        {
            View.JobMainCharac = new LocalizedString("INFO_MAIN_CHARAC_FB", false);
            HighlightJob(Player_Type.FB);
        }

        private void JobSelected_C(object sender, RoutedEventArgs e)
        {
            View.JobMainCharac = new LocalizedString("INFO_MAIN_CHARAC_C", false);
            HighlightJob(Player_Type.C);
        }

        /// <summary>
        /// A G click disables both G1 and G2, because HighlightJob marks every label for the job.
        /// </summary>
        private void JobSelected_G(object sender, RoutedEventArgs e)
        {
            View.JobMainCharac = new LocalizedString("INFO_MAIN_CHARAC_G", false);
            HighlightJob(Player_Type.G);
        }

        private void JobSelected_T(object sender, RoutedEventArgs e)
        {
            View.JobMainCharac = new LocalizedString("INFO_MAIN_CHARAC_T", false);
            HighlightJob(Player_Type.T);
        }

        private void JobSelected_WR(object sender, RoutedEventArgs e)
        {
            View.JobMainCharac = new LocalizedString("INFO_MAIN_CHARAC_WR", false);
            HighlightJob(Player_Type.WR);
        }

        private void JobSelected_TE(object sender, RoutedEventArgs e)
        {
            View.JobMainCharac = new LocalizedString("INFO_MAIN_CHARAC_TE", false);
            HighlightJob(Player_Type.TE);
        }

        private void JobSelected_DT(object sender, RoutedEventArgs e)
        {
            View.JobMainCharac = new LocalizedString("INFO_MAIN_CHARAC_DT", false);
            HighlightJob(Player_Type.DT);
        }

        private void JobSelected_DE(object sender, RoutedEventArgs e)
        {
            View.JobMainCharac = new LocalizedString("INFO_MAIN_CHARAC_DE", false);
            HighlightJob(Player_Type.DE);
        }

        private void JobSelected_OLB(object sender, RoutedEventArgs e)
        {
            View.JobMainCharac = new LocalizedString("INFO_MAIN_CHARAC_OLB", false);
            HighlightJob(Player_Type.OLB);
        }

        private void JobSelected_MLB(object sender, RoutedEventArgs e)
        {
            View.JobMainCharac = new LocalizedString("INFO_MAIN_CHARAC_MLB", false);
            HighlightJob(Player_Type.MLB);
        }

        private void JobSelected_CB(object sender, RoutedEventArgs e)
        {
            View.JobMainCharac = new LocalizedString("INFO_MAIN_CHARAC_CB", false);
            HighlightJob(Player_Type.CB);
        }

        private void JobSelected_SS(object sender, RoutedEventArgs e)
        {
            View.JobMainCharac = new LocalizedString("INFO_MAIN_CHARAC_SS", false);
            HighlightJob(Player_Type.SS);
        }

        private void JobSelected_FS(object sender, RoutedEventArgs e)
        {
            View.JobMainCharac = new LocalizedString("INFO_MAIN_CHARAC_FS", false);
            HighlightJob(Player_Type.FS);
        }

        private void JobSelected_P(object sender, RoutedEventArgs e)
        {
            View.JobMainCharac = new LocalizedString("INFO_MAIN_CHARAC_P", false);
            HighlightJob(Player_Type.P);
        }

        private void JobSelected_K(object sender, RoutedEventArgs e)
        {
            View.JobMainCharac = new LocalizedString("INFO_MAIN_CHARAC_K", false);
            HighlightJob(Player_Type.K);
        }

        /// <summary>
        /// Order change from a job combo in a row. It is passed on only when one item replaced
        /// another, the combo has finished initializing, and the old and new entries have the same
        /// IdPlayer; the first fill of the combo has no removed item and is skipped.
        /// </summary>
        private void OnComboSelectionChange(object sender, SelectionChangedEventArgs e)
        {
            var comb = (JobCombo)sender;
            // The as-casts assume the combo holds SqlInfoPlayerOrder items; any other item type
            // gives null and the IdPlayer read throws.
            if (e.AddedItems.Count == 0 || e.RemovedItems.Count == 0 || !comb.initialized ||
                (e.AddedItems[0] as SqlInfoPlayerOrder).IdPlayer!=(e.RemovedItems[0] as SqlInfoPlayerOrder).IdPlayer)
            {
                return;
            }

            SqlInfoPlayerOrder newPlayerInfo = e.AddedItems[0] as SqlInfoPlayerOrder;
            SqlInfoPlayerOrder oldPlayerInfo = e.RemovedItems[0] as SqlInfoPlayerOrder;
            RosterRow row = comb.DataContext as RosterRow;

            // The row comes from the combo's DataContext, since the combo sits in a cell template.
            View.OrderChange(newPlayerInfo, oldPlayerInfo, row);

            // Clearing the selection and refreshing the job list follow the change so the panel
            // shows the new order.
            _rosterGrid.SelectedItem = null;
            View.RefreshJobsPlayersList();
        }

        /// <summary>
        /// Favourite change from a row combo. Unlike OnComboSelectionChange it does not check
        /// initialization or IdPlayer; any replacement of one item by another goes to
        /// FavoriteChange.
        /// </summary>
        private void OnComboFavoriteSelectionChange(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0 || e.RemovedItems.Count == 0)
                return;

            SqlInfoPlayerOrder newPlayerInfo = e.AddedItems[0] as SqlInfoPlayerOrder;
            SqlInfoPlayerOrder oldPlayerInfo = e.RemovedItems[0] as SqlInfoPlayerOrder;
            ComboBox combo = (ComboBox)sender;
            RosterRow row = combo.DataContext as RosterRow;

            View.FavoriteChange(newPlayerInfo, oldPlayerInfo, row);
            View.RefreshJobsPlayersList();
        }

        /// <summary>
        /// Puts all six tab buttons in the unselected state; every tab handler calls this before
        /// selecting its own button.
        /// </summary>
        private void ResetButtons()
        {
            VisualStateManager.GoToState(Depth, "SubSubMenuButtonUnselected", true);
            VisualStateManager.GoToState(Type1, "SubSubMenuButtonUnselected", true);
            VisualStateManager.GoToState(Type2, "SubSubMenuButtonUnselected", true);
            VisualStateManager.GoToState(Type3, "SubSubMenuButtonUnselected", true);
            VisualStateManager.GoToState(Type4, "SubSubMenuButtonUnselected", true);
            VisualStateManager.GoToState(Practice, "SubSubMenuButtonUnselected", true);
        }

        /// <summary>
        /// Depth tab: the contract columns for a single team, the characteristic columns in
        /// all-teams mode, then the WithAllChar constraint and a filter on the whole side of the
        /// ball.
        /// </summary>
        private void Depth_Click(object sender, RoutedEventArgs e)
        {
            ResetButtons();
            VisualStateManager.GoToState(Depth, "SubSubMenuButtonSelected", true);

            if (!showAllTeam)
            {
                contractEndColumn.Visibility = Visibility.Visible;
                expColumn.Visibility = Visibility.Visible;
                statusColumn.Visibility = Visibility.Visible;
                transfertColumn.Visibility = Visibility.Visible;
                jobColumn.Visibility = Visibility.Visible;
            }
            else
            {
                ChangeCaracColumnsVisibility(Visibility.Visible);
            }
            // If the view raises PropertyChanged for this, View_PropertyChanged runs here and
            // hides the characteristic columns.
            View.DisplayConstraint = RosterView.RosterDisplayType.WithAllChar;
            switch (TypeRoster)
            {
                case 1:
                    View.FilterRowList(TypeGameGroup.OFFENSIVE);
                    break;
                case 2:
                    View.FilterRowList(TypeGameGroup.DEFENSIVE);
                    break;
                case 3:
                    View.FilterRowList(TypeGameGroup.SPECIAL);
                    break;
            }
            View.RefreshJobsPlayersList();
            // The last step in both modes, so the characteristic columns end up visible whatever
            // the PropertyChanged handling above did.
            ChangeCaracColumnsVisibility(Visibility.Visible);

           
        }

        /// <summary>
        /// The first position tab. It filters QB, DTDE or P by TypeRoster and switches to the
        /// numeric characteristic layout.
        /// </summary>
        private void Type1_Click(object sender, RoutedEventArgs e)
        {
            ResetButtons();
            VisualStateManager.GoToState(Type1, "SubSubMenuButtonSelected", true);
            View.DisplayConstraint = RosterView.RosterDisplayType.NumericCharacteristic;
            // Only in single-team mode are the transfer and job columns hidden; in all-teams mode
            // they keep their visibility.
            if (!showAllTeam)
            {
                transfertColumn.Visibility = Visibility.Collapsed;
                jobColumn.Visibility = Visibility.Collapsed;
            } 
            contractEndColumn.Visibility = Visibility.Collapsed;
            expColumn.Visibility = Visibility.Collapsed;
            statusColumn.Visibility = Visibility.Collapsed;
            ChangeCaracColumnsVisibility(Visibility.Visible);
            switch (TypeRoster)
            {
                case 1:
                    View.FilterRowList(TypeGameGroup.QB);
                    break;
                case 2:
                    View.FilterRowList(TypeGameGroup.DTDE);
                    break;
                case 3:
                    View.FilterRowList(TypeGameGroup.P);
                    break;
            }
            View.RefreshJobsPlayersList();

            
        }

        /// <summary>
        /// Practice tab: 1 shows PRACTICE_OFF, 2 PRACTICE_DEF and 3 K.
        /// </summary>
        private void Practice_Click(object sender, RoutedEventArgs e)
        {
            ResetButtons();
            VisualStateManager.GoToState(Practice, "SubSubMenuButtonSelected", true);
            View.DisplayConstraint = RosterView.RosterDisplayType.NumericCharacteristic;
            if (!showAllTeam)
            {
                transfertColumn.Visibility = Visibility.Collapsed;
                jobColumn.Visibility = Visibility.Collapsed;
            }
            contractEndColumn.Visibility = Visibility.Collapsed;
            expColumn.Visibility = Visibility.Collapsed;
            statusColumn.Visibility = Visibility.Collapsed;
            // Shows the characteristic columns after the contract columns are hidden, as in the
            // other position tabs.
            ChangeCaracColumnsVisibility(Visibility.Visible);

            // For special teams this filter is K, the same one Type2_Click uses.
            switch (TypeRoster)
            {
                case 1:
                    View.FilterRowList(TypeGameGroup.PRACTICE_OFF);
                    break;
                case 2:
                    View.FilterRowList(TypeGameGroup.PRACTICE_DEF);
                    break;
                case 3:
                    View.FilterRowList(TypeGameGroup.K);
                    break;
            }
            View.RefreshJobsPlayersList();

        }

        /// <summary>
        /// Second position tab: RB for offense, MLB for defense and K for special teams, in the
        /// characteristic layout.
        /// </summary>
        private void Type2_Click(object sender, RoutedEventArgs e)
        {
            ResetButtons();
            VisualStateManager.GoToState(Type2, "SubSubMenuButtonSelected", true);
            View.DisplayConstraint = RosterView.RosterDisplayType.NumericCharacteristic;
            if (!showAllTeam)
            {
                transfertColumn.Visibility = Visibility.Collapsed;
                jobColumn.Visibility = Visibility.Collapsed;
            }
            contractEndColumn.Visibility = Visibility.Collapsed;
            expColumn.Visibility = Visibility.Collapsed;
            statusColumn.Visibility = Visibility.Collapsed;
            ChangeCaracColumnsVisibility(Visibility.Visible);
            switch (TypeRoster)
            {
                case 1:
                    View.FilterRowList(TypeGameGroup.RB);
                    break;
                case 2:
                    View.FilterRowList(TypeGameGroup.MLB);
                    break;
                case 3:
                    View.FilterRowList(TypeGameGroup.K);
                    break;
            }
            View.RefreshJobsPlayersList();
        }

        /// <summary>
        /// Third position tab: CGT for offense and CB for defense. A TypeRoster of 3 has no case,
        /// so the filter already in place stays.
        /// </summary>
        private void Type3_Click(object sender, RoutedEventArgs e)
        {
            ResetButtons();
            VisualStateManager.GoToState(Type3, "SubSubMenuButtonSelected", true);
            View.DisplayConstraint = RosterView.RosterDisplayType.NumericCharacteristic;
            if (!showAllTeam)
            {
                transfertColumn.Visibility = Visibility.Collapsed;
                jobColumn.Visibility = Visibility.Collapsed;
            } 
            contractEndColumn.Visibility = Visibility.Collapsed;
            expColumn.Visibility = Visibility.Collapsed;
            statusColumn.Visibility = Visibility.Collapsed;
            ChangeCaracColumnsVisibility(Visibility.Visible);
            switch (TypeRoster)
            {
                case 1:
                    View.FilterRowList(TypeGameGroup.CGT);
                    break;
                case 2:
                    View.FilterRowList(TypeGameGroup.CB);
                    break;
            }
            View.RefreshJobsPlayersList();
        }

        /// <summary>
        /// Fourth position tab: only the offensive roster has a filter (WRTE); other roster types
        /// keep the current filter while the layout still switches to characteristics.
        /// </summary>
        private void Type4_Click(object sender, RoutedEventArgs e)
        {
            ResetButtons();
            VisualStateManager.GoToState(Type4, "SubSubMenuButtonSelected", true);
            View.DisplayConstraint = RosterView.RosterDisplayType.NumericCharacteristic;
            if (!showAllTeam)
            {
                transfertColumn.Visibility = Visibility.Collapsed;
                jobColumn.Visibility = Visibility.Collapsed;
            }         
            contractEndColumn.Visibility = Visibility.Collapsed;
            expColumn.Visibility = Visibility.Collapsed;
            statusColumn.Visibility = Visibility.Collapsed;
            ChangeCaracColumnsVisibility(Visibility.Visible);
            switch (TypeRoster)
            {
                case 1:
                    View.FilterRowList(TypeGameGroup.WRTE);
                    break;
            }
            View.RefreshJobsPlayersList();
        }

    }
}
