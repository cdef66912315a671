/*
 * Code-behind for the draft short-list page. Construction binds a view held in the page's
 * resources to the two draft controls and subscribes to the shared draft singleton, so any draft
 * change switches between the short-list border and its "no short list" label. Each Show refreshes
 * the shared and local views, marks the Teams sub-menu button as selected and sets up the
 * draft-turn control for the current team. Row clicks open a player summary, the up and down
 * buttons reorder the list through the view, and the menu buttons and the team combo hand their
 * choice to page transitions or the view.
 */
namespace Client.Pages.Draft
{
    using DataView;
    using Utils;
    using System.Windows;
    using System.Windows.Controls;
    using Server.Sql.Join;
    using Server.Sql.Object;
    using LocalizationLib;

    public partial class DraftShortList : FootUsPage
    {
        public DraftShortListView View
        {
            // Reads the view from the page's resource dictionary under "DraftShortListViewDS"; the
            // "as" cast yields null if that entry is absent or of another type.
            get { return Resources["DraftShortListViewDS"] as DraftShortListView; }
        }

        public DraftSharedView DraftSharedView
        {
            get { return DraftSharedView.Instance; }
        }

        public DraftShortList()
        {
            InitializeComponent();

            // Must come after InitializeComponent, which creates the named draft controls and the
            // resources that View reads.
            View.Init(_normalDraft, _simpleDraft);

            // The singleton keeps a reference to this page for as long as the handler stays
            // attached.
            Client.Pages.Draft.DraftSharedView.Instance.OnDraftModified += OnDraftModified;

            SetValue(LocalizedControl.ControlContentProperty, Content);
        }

        public void OnDraftModified()
        {
            // Passes the shared short list's data to CommonView.HideOrShowOn, which picks whether
            // the border or the empty-list label is shown.
            CommonView.HideOrShowOn(DraftSharedView.Instance.ShortList.DataList,
                m_ShortListBorder, m_NoShortListLabel);
        }

        public override void Show()
        {
            // Runs on every Show, so shared draft state is reset each time the page appears, ahead
            // of the local view and base.Show.
            DraftSharedView.Init();
            View.Init();

            VisualStateManager.GoToState(Teams, "SubSubMenuButtonSelected", true);

            // Initializes the turn display with the team stored on the Identifier singleton.
            draftTurnNext.Init(Identifier.Instance.IdTeam);

            var _player = DraftSharedView.Instance.ComparePlayer;

            base.Show();
        }

        public void GotoRecap()
        {
            CurrentPage.DoTransition(TransitionType.Transition1);
        }

        private void OnSelectionChanged(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DataGrid _dataGrid = sender as DataGrid;

            if (_dataGrid.SelectedItem != null)
            {
                SqlPlayerJoin _player = _dataGrid.SelectedItem as SqlPlayerJoin;

                CurrentPage.ShowPlayerSummary(_player.Id, true);

                // Clearing the selection lets the same row be clicked again to reopen its summary.
                _dataGrid.SelectedItem = null;
            }
            // Reset even when no row was selected.
            View.ShortListChanged = false;
        }

        private void OnUpOrder(object sender, RoutedEventArgs e)
        {
            Button _button = sender as Button;
            // Each row's button carries that row's player as its DataContext.
            if(_button.DataContext != null)
            {
                SqlPlayerJoin _player = _button.DataContext as SqlPlayerJoin;
                View.SwapWithPrevious(_player);
            }
        }

        private void OnDownOrder(object sender, RoutedEventArgs e)
        {
            Button _button = sender as Button;
            if (_button.DataContext != null)
            {
                SqlPlayerJoin _player = _button.DataContext as SqlPlayerJoin;
                View.SwapWithNext(_player);
            }
        }

        private void OnShortListPlayer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Visibility == Visibility.Visible)
            {
                var _player = DraftSharedView.ComparePlayer;
            }
        }

        private void OnDropDownOpened(object sender, System.EventArgs e)
        {
            DraftSharedView.OnChangeMode();
        }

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

        private void ComboDraftTeam_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first added item is used; a cleared selection adds none and leaves the
            // view's team unchanged.
            if (e.AddedItems.Count > 0)
            {
                DisplayField tmp = (DisplayField)e.AddedItems[0];
                if (tmp != null)
                {
                    View.SelectTeam(tmp.Value);
                }
            }
        }

    }
}
