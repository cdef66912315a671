/*
 * A DataGrid control for player characteristics. The Players and DisplayConstraint dependency
 * properties copy each new value into the PlayerCaracGridView stored in the control's resources.
 * Row buttons of type ShortListRemovePlayer raise add, remove, scout and unscout events carrying
 * their row's SqlPlayer. A row selection raises OnPlayerSelected once per newly selected player.
 * Only the Draft grid type shows the shortlist and scout columns. After auto-generation, mental
 * rating cells get a special style and those two columns are moved to the far end.
 */
using Client.DataView;
using LocalizationLib;
using Server.Sql.Object;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Client
{
    public partial class PlayerCaracGrid : UserControl
    {
        /// <summary>
        /// Only Draft changes behaviour here: it makes the shortlist and scout columns visible.
        /// </summary>
        public enum GridTypes
        {
            Recruit,
            Draft,
            Matchup
        }

        /// <summary>
        /// Starts as Recruit, the first enum member, until GridType is assigned.
        /// </summary>
        GridTypes _gridType;

        // Properties.
        public PlayerCaracGridView View
        {
            get
            {
                // The as-cast returns null if the resource key is missing or holds another type.
                return Resources["PlayerCaracGridViewDataSource"] as PlayerCaracGridView;
            }
        }

        public GridTypes GridType
        {
            get { return _gridType; }
            // The setter always reapplies column visibility, even when the value is unchanged.
            set { _gridType = value; OnUpdateType(); }
        }

        public static readonly DependencyProperty PlayersProperty = 
            DependencyProperty.Register("Players", typeof(ObservableCollection<SqlPlayer>), typeof(PlayerCaracGrid),
                new PropertyMetadata(new ObservableCollection<SqlPlayer>(), OnPlayersChanged));

        public ObservableCollection<SqlPlayer> Players
        {
            get { return (ObservableCollection<SqlPlayer>)GetValue(PlayersProperty); }
            set { SetValue(PlayersProperty, value); }
        }

        /// <summary>
        /// Runs only when Players actually changes. Until then, the view keeps its own initial
        /// collection rather than this property's default.
        /// </summary>
        private static void OnPlayersChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = o as PlayerCaracGrid;

            if (ctrl != null)
                ctrl.View.Players = (ObservableCollection<SqlPlayer>)e.NewValue;
        }


        public static readonly DependencyProperty DisplayConstraintProperty =
            DependencyProperty.Register("DisplayConstraint", typeof(PlayerCarac.DisplayType), typeof(PlayerCaracGrid),
                new PropertyMetadata(PlayerCarac.DisplayType.Letter, OnDisplayConstraintChanged));

        public PlayerCarac.DisplayType DisplayConstraint
        {
            get { return (PlayerCarac.DisplayType)GetValue(DisplayConstraintProperty); }
            set { SetValue(DisplayConstraintProperty, value); }
        }

        /// <summary>
        /// The Letter default is not pushed here, since the callback runs only on a change from the
        /// default.
        /// </summary>
        private static void OnDisplayConstraintChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = o as PlayerCaracGrid;

            if (ctrl != null)
                ctrl.View.DisplayConstraint = (PlayerCarac.DisplayType)e.NewValue;
        }


        public class OnPlayerSelectedEventArgs : RoutedEventArgs
        {
            public SqlPlayer Player { get; private set; }
            public OnPlayerSelectedEventArgs(SqlPlayer player)
            {
                Player = player;
            }
        }

        /// <summary>
        /// Handlers receive the SqlPlayer of the row the user selected.
        /// </summary>
        public delegate void OnPlayerSelectedEventHandler(object sender, OnPlayerSelectedEventArgs e);

        public event OnPlayerSelectedEventHandler OnPlayerSelected = null;

        protected void RaiseOnPlayerSelected(SqlPlayer player)
        {
            if (OnPlayerSelected != null)
                OnPlayerSelected(this, new OnPlayerSelectedEventArgs(player));
        }
        /// <summary>
        /// Holds the player last passed to OnPlayerSelected, so selecting the same player again
        /// raises nothing.
        /// </summary>
        SqlPlayer _lastSelectedPlayer = null;



        public class OnPlayerAddedEventArgs : RoutedEventArgs
        {
            public SqlPlayer Player { get; set; }
        }

        /// <summary>
        /// btnSender is the ShortListRemovePlayer that was clicked, which lets handlers act on that
        /// button.
        /// </summary>
        public delegate void OnPlayerAddedEventHandler(object sender, OnPlayerAddedEventArgs e, object btnSender);

        public event OnPlayerAddedEventHandler OnPlayerAdded = null;
        /// <summary>
        /// Scouting reuses the add delegate and args, so both events carry the player and the
        /// button.
        /// </summary>
        public event OnPlayerAddedEventHandler OnPlayerScouted = null;

        protected void RaiseOnPlayerAdded(SqlPlayer player, object btnSender)
        {
            if (OnPlayerAdded != null)
                OnPlayerAdded(this, new OnPlayerAddedEventArgs() { Player = player }, btnSender);
        }

        protected void RaiseOnPlayerScouted(SqlPlayer player, object btnSender)
        {
            if (OnPlayerScouted != null)
                OnPlayerScouted(this, new OnPlayerAddedEventArgs() { Player = player }, btnSender);
        }


        public class OnPlayerRemovedEventArgs : RoutedEventArgs
        {
            public SqlPlayer Player { get; set; }
        }

        public delegate void OnPlayerRemovedEventHandler(object sender, OnPlayerRemovedEventArgs e);

        public event OnPlayerRemovedEventHandler OnPlayerRemoved = null;
        /// <summary>
        /// Removal from the scout list reuses the removed delegate and args. Unlike the add events,
        /// it carries no button.
        /// </summary>
        public event OnPlayerRemovedEventHandler OnPlayerRemovedFromScout = null;

        protected void RaiseOnPlayerRemoved(SqlPlayer player)
        {
            if (OnPlayerRemoved != null)
                OnPlayerRemoved(this, new OnPlayerRemovedEventArgs() { Player = player });
        }

        protected void RaiseOnPlayerRemovedFromScout(SqlPlayer player)
        {
            if (OnPlayerRemovedFromScout != null)
                OnPlayerRemovedFromScout(this, new OnPlayerRemovedEventArgs() { Player = player });
        }


        public PlayerCaracGrid()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
            // Runs after InitializeComponent, because the column fields exist only then. With
            // _gridType still Recruit, both columns start collapsed.
            OnUpdateType();
        }

        private void OnPlayerAdd(object sender, RoutedEventArgs e)
        {
            // The cast throws if the handler is attached to anything other than a
            // ShortListRemovePlayer. A DataContext that is not a SqlPlayer raises nothing.
            ShortListRemovePlayer border = (ShortListRemovePlayer)sender;
            SqlPlayer player = border.DataContext as SqlPlayer;
            if (player != null)
                RaiseOnPlayerAdded(player, sender);
        }

        private void OnPlayerRemove(object sender, RoutedEventArgs e)
        {
            ShortListRemovePlayer border = (ShortListRemovePlayer)sender;
            SqlPlayer player = border.DataContext as SqlPlayer;
            if (player != null)
                RaiseOnPlayerRemoved(player);
        }


        private void OnScoutPlayer(object sender, RoutedEventArgs e)
        {
            ShortListRemovePlayer border = (ShortListRemovePlayer)sender;
            SqlPlayer player = border.DataContext as SqlPlayer;
            if (player != null)
                RaiseOnPlayerScouted(player, sender);
        }

        private void OnPlayerScoutRemoved(object sender, RoutedEventArgs e)
        {
            ShortListRemovePlayer border = (ShortListRemovePlayer)sender;
            SqlPlayer player = border.DataContext as SqlPlayer;
            if (player != null)
                RaiseOnPlayerRemovedFromScout(player);
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection counts only when no column is current or the current column sits below
            // display index 20. Clicks in the shortlist and scout columns, moved to the end,
            // therefore do not open the player.
            if ((sender as DataGrid).SelectedItem != null &&
                ((sender as DataGrid).CurrentColumn == null || (sender as DataGrid).CurrentColumn.DisplayIndex < 20))
            {
                SqlPlayer player = (sender as DataGrid).SelectedItem as SqlPlayer;
                // The comparison is by reference. If the selected item is not a SqlPlayer, player
                // is null and is still raised when the previous player was not null.
                if(_lastSelectedPlayer != player)
                    RaiseOnPlayerSelected(player);
                // Updated only inside this branch, so selections made in columns at index 20 or
                // beyond leave the remembered player unchanged.
                _lastSelectedPlayer = player;
            }
        }

        /// <summary>
        /// These are property names of SqlPlayer, matched exactly and case-sensitively against the
        /// names of the generated columns.
        /// </summary>
        internal static readonly string[] MentalRatings = { "Coordination", "Intelligence", "Discipline", "Moral", "Playmaker", "Work_Ethic", "Life_Style" };

        /// <summary>
        /// The columns generated from the player's properties hide a mental rating's cell while
        /// the player's MentalKnown is false.
        /// </summary>
        private void OnAutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (MentalRatings.Contains(e.PropertyName))
                e.Column.CellStyle = (Style)Resources["MentalCellStyle"];
        }

        /// <summary>
        /// The generated columns come after the shortlist and scout columns; these two are moved to
        /// the end, past the display index 20 below which OnSelectionChanged opens the player.
        /// </summary>
        private void OnAutoGeneratedColumns(object sender, System.EventArgs e)
        {
            // For example, with 30 columns the shortlist column goes to index 28 and the scout
            // column to 29. The grid shifts the other columns to make room.
            m_shortListColumn.DisplayIndex = _playerGrid.Columns.Count - 2;
            m_scoutListColumn.DisplayIndex = _playerGrid.Columns.Count - 1;
        }

        public string ExportContent()
        {
            // The flag tells the exporter whether ratings are currently shown as letters.
            return Utils.SaveManager.ExportDataGridSqlPlayer(_playerGrid, DisplayConstraint == PlayerCarac.DisplayType.Letter);
        }

        /// <summary>
        /// Public so that callers can reapply the visibility. The GridType setter and the
        /// constructor also call it.
        /// </summary>
        public void OnUpdateType()
        {
            if(_gridType == GridTypes.Draft)
            {
                m_shortListColumn.Visibility = Visibility.Visible;
                m_scoutListColumn.Visibility = Visibility.Visible;
            }
            else
            {
                m_shortListColumn.Visibility = Visibility.Collapsed;
                m_scoutListColumn.Visibility = Visibility.Collapsed;
            }
        }
    }
}
