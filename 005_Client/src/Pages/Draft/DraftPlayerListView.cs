/*
 * Holds the data behind the draft players page: the draftable players, the subset shown, the
 * position filter and the display options. LoadDraftPlayer picks the league and school year to
 * query from the game day, filters by the chosen position, and runs an asynchronous
 * SelectPlayerJoinMore request. Its completion colours each player by the ratio of its Position to
 * the count of players of its type, sets scouting and shortlist flags, and fills SelectedPlayers.
 * The per-type counts come from a separate GetPlayerTypeNumber request, whose completion can
 * arrive after the players and recolours them. Filter changes, scout changes and the shared draft
 * list callbacks all end in a reload.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Client.DataView;
using Client.Utils;
using DataBaseLite;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Filter;
using Server.Sql.Join;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;

namespace Client.Pages.Draft
{
    public class DraftPlayerListView : DataView.DataView
    {
        #region Notify property

        private ObservableCollection<DisplayField> _playerTypes;

        /// <summary>
        /// Every player returned by the last completed load, with colour and flags set;
        /// SelectedPlayers is filled from it.
        /// </summary>
        private ObservableCollection<SqlPlayerJoin> _draftablePlayers;

        /// <summary>
        /// The shared draft singleton, assigned once in the constructor.
        /// </summary>
        public DraftSharedView DraftData
        {
            get; private set;
        }

        public bool DraftPlayersChanged { get; set; }


        private ToolTipView _toolTipView = ToolTipView.Instance;

        /// <summary>
        /// None means no position filter, and LoadDraftPlayer then queries every position.
        /// </summary>
        private DisplayField _selectedPlayerType = new DisplayField(Player_Type.None);
        /// <summary>
        /// A value whose Value differs reloads the list at once; an equal value is ignored and does
        /// not replace the stored field.
        /// </summary>
        public DisplayField SelectedPlayerType
        {
            get
            {
                return _selectedPlayerType;
            }
            set
            {
                if (_selectedPlayerType.Value != value.Value)
                {
                    _selectedPlayerType = value;
                    LoadDraftPlayer();
                }
            }
        }

        public ObservableCollection<DisplayField> PlayerTypes
        {
            get
            {
                return _playerTypes;
            }
            set
            {
                _playerTypes = value;
                RaisePropertyChanged("PlayerType");
            }
        }

        /// <summary>
        /// The players shown on the page, refilled in place by each completed load.
        /// </summary>
        private ObservableCollection<SqlPlayer> m_SelectedPlayers = new ObservableCollection<SqlPlayer>();
        
        /// <summary>
        /// The setter notifies only when a different collection is assigned, so in-place refills
        /// raise the notification separately.
        /// </summary>
        public ObservableCollection<SqlPlayer> SelectedPlayers
        {
            get { return m_SelectedPlayers; }
            set
            {
                if (m_SelectedPlayers != value)
                {
                    m_SelectedPlayers = value;
                    RaisePropertyChanged("SelectedPlayers");
                }
            }
        }

        public CommonView CommonView
        {
            get { return _commonView; }
            set { _commonView = value; }
        }

        /// <summary>
        /// Set true by each completed load and set false by the page when a row is clicked.
        /// </summary>
        public bool DraftablePlayersChanged { get; set; }

        private CommonView _commonView = CommonView.Instance;
        
        public ToolTipView ToolTipView
        {
            get { return _toolTipView; }
            set { _toolTipView = value; }
        }

        public Utils.ParameterLocalizedList<PlayerCarac.DisplayType> AvailableDisplay
        {
            get;
            private set;
        }

        /// <summary>
        /// Display mode of the player grid, chosen among the two entries of AvailableDisplay and
        /// starting as Numeric.
        /// </summary>
        PlayerCarac.DisplayType m_DisplayConstraint = PlayerCarac.DisplayType.Numeric;
        public PlayerCarac.DisplayType DisplayConstraint
        {
            get { return m_DisplayConstraint; }
            set
            {
                if (m_DisplayConstraint != value)
                {
                    m_DisplayConstraint = value;
                    RaisePropertyChanged("DisplayConstraint");
                }
            }
        }
        #endregion
        /// <summary>
        /// Player counts per position, used as divisors when colouring players. They start at 200,
        /// or 50 for P and K, and LoadDraftPlayer requests the real counts whenever totalQB still
        /// equals 200. The count result does not set totalNT, which keeps its starting value.
        /// </summary>
        private int totalQB = 200, totalHB = 200, totalFB = 200, totalTE = 200, totalWR = 200, totalC = 200, totalG = 200, totalT = 200, totalNT = 200, totalDT = 200, totalDE = 200, totalMLB = 200, totalOLB = 200, totalCB = 200, totalSS = 200, totalFS = 200, totalP = 50, totalK = 50;
        public DraftPlayerListView()
        {
            DesignerProperties.GetIsInDesignMode(new DependencyObject());

            // Two display choices for the grid: letters and numbers.
            AvailableDisplay = new ParameterLocalizedList<PlayerCarac.DisplayType>();
            AvailableDisplay.Add(new ParameterLocalized((object)PlayerCarac.DisplayType.Letter));
            AvailableDisplay.Add(new ParameterLocalized((object)PlayerCarac.DisplayType.Numeric));
            RaisePropertyChanged("DisplayConstraint");

            _draftablePlayers = new ObservableCollection<SqlPlayerJoin>();

            DraftData = DraftSharedView.Instance;

            PlayerTypes = new ObservableCollection<DisplayField>();

            // Walks the enum from QB to P, which relies on those positions being declared in that
            // order. NT is left out of the selectable positions.
            for (Player_Type lIndex = Player_Type.QB; lIndex <= Player_Type.P; lIndex = (Player_Type)(int)lIndex + 1)
            {
                if (lIndex != Player_Type.NT)
                {
                    PlayerTypes.Add(new DisplayField(lIndex));
                }
            }
            // Only SelectedMode is matched by the handler, and nothing is done for it.
            DraftData.PropertyChanged += _DraftData_PropertyChanged;
        }

        /// <summary>
        /// Queues the player for scouting by Id, then reloads so the scouting flags on each row are
        /// recomputed.
        /// </summary>
        public void m_playerGrid_OnPlayerScouted(object sender, PlayerCaracGrid.OnPlayerAddedEventArgs e, object btnShortList)
        {
            if (e.Player != null)
            {
                ScoutListCommon.Instance.AddToScoutList(e.Player.Id);
                LoadDraftPlayer();
            }
        }

        /// <summary>
        /// Reverse of the scout handler: the player's Id is dropped from the scout list and the
        /// list is reloaded.
        /// </summary>
        public void m_playerGrid_OnPlayerRemovedFromScout(object sender, PlayerCaracGrid.OnPlayerRemovedEventArgs e)
        {
            if (e.Player != null)
            {
                ScoutListCommon.Instance.RemoveFromScout(e.Player.Id);
                LoadDraftPlayer();
            }
        }
        
        private void onSelectPlayerTypeCountCompleted(object sender, GetPlayerTypeNumberCompletedEventArgs e)
        {
            // A null result leaves the totals as they were, so totalQB stays 200 and the next load
            // requests the counts again.
            if (e.Result == null)
            {
                return;
            }
            totalQB = e.Result.QB;
            totalHB = e.Result.HB;
            totalFB = e.Result.FB;
            totalTE = e.Result.TE;
            totalWR = e.Result.WR;
            totalC = e.Result.C;
            totalG = e.Result.G;
            totalT = e.Result.T;
            totalDT = e.Result.DT;
            totalDE = e.Result.DE;
            totalMLB = e.Result.MLB;
            totalOLB = e.Result.OLB;
            totalCB = e.Result.CB;
            totalSS = e.Result.SS;
            totalFS = e.Result.FS;
            totalP = e.Result.P;
            totalK = e.Result.K;

            float totalPositionalPlayer;
            // Recolours the players already loaded, since the player request can complete before
            // these counts arrive.
            foreach (SqlPlayerJoin player in _draftablePlayers)
            {
                // Types outside the switch, NT among them here, keep a divisor of 1.
                totalPositionalPlayer = 1;
                switch (player.PlayerType)
                {
                    case Player_Type.QB:
                        totalPositionalPlayer = e.Result.QB;
                        break;
                    case Player_Type.HB:
                        totalPositionalPlayer = e.Result.HB;
                        break;
                    case Player_Type.FB:
                        totalPositionalPlayer = e.Result.FB;
                        break;
                    case Player_Type.TE:
                        totalPositionalPlayer = e.Result.TE;
                        break;
                    case Player_Type.WR:
                        totalPositionalPlayer = e.Result.WR;
                        break;
                    case Player_Type.C:
                        totalPositionalPlayer = e.Result.C;
                        break;
                    case Player_Type.G:
                        totalPositionalPlayer = e.Result.G;
                        break;
                    case Player_Type.T:
                        totalPositionalPlayer = e.Result.T;
                        break;
                    case Player_Type.DT:
                        totalPositionalPlayer = totalDT;
                        break;
                    case Player_Type.DE:
                        totalPositionalPlayer = totalDE;
                        break;
                    case Player_Type.MLB:
                        totalPositionalPlayer = totalMLB;
                        break;
                    case Player_Type.OLB:
                        totalPositionalPlayer = totalOLB;
                        break;
                    case Player_Type.CB:
                        totalPositionalPlayer = totalCB;
                        break;
                    case Player_Type.SS:
                        totalPositionalPlayer = totalSS;
                        break;
                    case Player_Type.FS:
                        totalPositionalPlayer = totalFS;
                        break;
                    case Player_Type.P:
                        totalPositionalPlayer = totalP;
                        break;
                    case Player_Type.K:
                        totalPositionalPlayer = totalK;
                        break;
                }
                // Thresholds on Position divided by the count: below 0.5 gives Snow, below 0.7
                // DarkCyan, below 0.85 ForestGreen, below 0.95 Gold, otherwise OrangeRed. For a
                // Position of 120 among 200 quarterbacks the ratio is 0.6, giving DarkCyan; 190 of
                // 200 is exactly 0.95 and gives OrangeRed.
                if (player.Position / totalPositionalPlayer < 0.5)
                {
                    player.Pastille = Brushes.Snow;
                }
                else if (player.Position / totalPositionalPlayer < 0.7)
                {
                    player.Pastille = Brushes.DarkCyan;
                }
                else if (player.Position / totalPositionalPlayer < 0.85)
                {
                    player.Pastille = Brushes.ForestGreen;
				}
                else if (player.Position / totalPositionalPlayer < 0.95)
                {
                    player.Pastille = Brushes.Gold;
				}
                else
                {
                    player.Pastille = Brushes.OrangeRed;
                }
            }

            // Makes WPF query each command's CanExecute again after the recolouring.
            CommandManager.InvalidateRequerySuggested();
        }

        public void Init()
        {
            // Assigning None reloads only if another position was selected; the explicit
            // notification refreshes bindings either way.
            SelectedPlayerType = new DisplayField(Player_Type.None);
            RaisePropertyChanged("SelectedPlayerType");
        }

        void _DraftData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SelectedMode":
                    break;
            }
        }

        private SelectPlayerJoinMore selectPlayerJoinMore = new SelectPlayerJoinMore();
        /// <summary>
        /// Up to two asynchronous requests start here: the count request, only while totalQB is
        /// 200, and the player request. They complete independently, and whichever finishes second
        /// leaves the final colours.
        /// </summary>
        public void LoadDraftPlayer()
        {
            if (totalQB == 200)
            {
                GetPlayerTypeNumber lCount = new GetPlayerTypeNumber();
                lCount.Completed += onSelectPlayerTypeCountCompleted;
                // Counts are taken over high school players of the current world, whatever the
                // day.
                var lFilter = new SqlFilterPlayerJoin
                {
                    IdWorld = Identifier.Instance.IdWorld,
                    League = TypeLeague.HIGH_SCHOOL,
                };
                lCount.DoWork(lFilter, this);
            }
			var lSelectFilterDraftPlayer = new SqlFilterPlayerJoin
			{
				IdWorld = Identifier.Instance.IdWorld,
			};
            // Before day 4 the query targets first-year players of the current league. From day 4
            // on it targets the next TypeLeague value, with year 1 when that is PRO and year 4
            // otherwise.
            if ((int)Identifier.Instance.Day < 4)
            {
                lSelectFilterDraftPlayer.League = Identifier.Instance.TypeLeague;
                lSelectFilterDraftPlayer.Year = 1;
            }
            else
            {
                lSelectFilterDraftPlayer.League = Identifier.Instance.TypeLeague + 1;
                lSelectFilterDraftPlayer.Year = (byte)(lSelectFilterDraftPlayer.League == TypeLeague.PRO ? 1 : 4);
            }
            // None, or a null field, leaves IdPlayerType unset so that every position is returned.
            if (_selectedPlayerType != null && (_selectedPlayerType.Value != Convert.ToUInt64(Player_Type.None)))
            {
                lSelectFilterDraftPlayer.IdPlayerType = (Player_Type)(Int32)_selectedPlayerType.Value;
            }

            // StopWaiting is called when the query completes, whether it succeeds or fails.
            LoadingManager.Instance.StartWaiting();

            // A new request object is made for each load, and its handler is detached only after a
            // good result.
            selectPlayerJoinMore = new SelectPlayerJoinMore();
            selectPlayerJoinMore.Completed += _SelectDraftPlayerCompleted;
            selectPlayerJoinMore.DoWork(lSelectFilterDraftPlayer, this, Identifier.Instance.IdWorld);
        }

        private void _SelectDraftPlayerCompleted(object pSender, SelectPlayerJoinMoreCompletedEventArgs pE)
        {
            // Both the call outcome and the returned data are checked; on failure the lists are
            // not touched and only the wait indicator is stopped.
            if (DBError.CheckDBResult(pE, this) && DBError.CheckDBResult(pE.Result))
            {
                SelectPlayerJoinMore lRequest = pSender as SelectPlayerJoinMore;
                if (lRequest != null)
                {
                    lRequest.Completed -= _SelectDraftPlayerCompleted;
                }
                _draftablePlayers.Clear();

                float totalPositionalPlayer;
                // Each value of the result dictionary becomes a listed player, with colour and
                // flags set before it is added.
                foreach (SqlPlayerJoin player in pE.Result.Data.Values)
                {
                    totalPositionalPlayer = 1;
                    switch (player.PlayerType)
                    {
                        case Player_Type.QB:
                            totalPositionalPlayer = totalQB;
                            break;
                        case Player_Type.HB:
                            totalPositionalPlayer = totalHB;
                            break;
                        case Player_Type.FB:
                            totalPositionalPlayer = totalFB;
                            break;
                        case Player_Type.TE:
                            totalPositionalPlayer = totalTE;
                            break;
                        case Player_Type.WR:
                            totalPositionalPlayer = totalWR;
                            break;
                        case Player_Type.C:
                            totalPositionalPlayer = totalC;
                            break;
                        case Player_Type.G:
                            totalPositionalPlayer = totalG;
                            break;
                        case Player_Type.T:
                            totalPositionalPlayer = totalT;
                            break;
                        case Player_Type.NT:
                            totalPositionalPlayer = totalNT;
                            break;
                        case Player_Type.DT:
                            totalPositionalPlayer = totalDT;
                            break;
                        case Player_Type.DE:
                            totalPositionalPlayer = totalDE;
                            break;
                        case Player_Type.MLB:
                            totalPositionalPlayer = totalMLB;
                            break;
                        case Player_Type.OLB:
                            totalPositionalPlayer = totalOLB;
                            break;
                        case Player_Type.CB:
                            totalPositionalPlayer = totalCB;
                            break;
                        case Player_Type.SS:
                            totalPositionalPlayer = totalSS;
                            break;
                        case Player_Type.FS:
                            totalPositionalPlayer = totalFS;
                            break;
                        case Player_Type.P:
                            totalPositionalPlayer = totalP;
                            break;
                        case Player_Type.K:
                            totalPositionalPlayer = totalK;
                            break;
                    }

                    // Same thresholds as in the count callback, using whatever totals are in place
                    // when the players arrive, which may still be the starting defaults. A zero
                    // total gives infinity or NaN, which fail every test and end in OrangeRed.
                    if (player.Position / totalPositionalPlayer < 0.5)
                    {
                        player.Pastille = Brushes.Snow;
                    }
                    else if (player.Position / totalPositionalPlayer < 0.7)
                    {
                        player.Pastille = Brushes.DarkCyan;
                    }
                    else if (player.Position / totalPositionalPlayer < 0.85)
                    {
                        player.Pastille = Brushes.ForestGreen;
                    }
                    else if (player.Position / totalPositionalPlayer < 0.95)
                    {
                        player.Pastille = Brushes.Gold;
                    }
                    else
                    {
                        player.Pastille = Brushes.OrangeRed;
                    }

                    // MentalKnown and CanBeScouted are opposite readings of IsScouted; a player
                    // counts as being scouted when scouting is under way or the player is queued
                    // in the to-scout list.
                    player.MentalKnown = ScoutListCommon.Instance.IsScouted(player.Id);

                    // When no shortlist is loaded, IsInShortList keeps whatever value the player
                    // object already has.
                    if (DraftSharedView.Instance.ShortList != null)
                    {
                        player.IsInShortList = DraftSharedView.Instance.ShortList.Data.ContainsKey(player.Id);
                    }

                    player.IsBeingScouted = ScoutListCommon.Instance.IsBeingScouted(player.Id) || ScoutListCommon.Instance.IsInToScoutList(player.Id);
                    player.CanBeScouted = !ScoutListCommon.Instance.IsScouted(player.Id);
                    _draftablePlayers.Add(player);
                }

                DraftablePlayersChanged = true;

                // Before day 4 only players with no current and no previous team are shown; from
                // day 4 on every returned player is shown.
                if ((int)Identifier.Instance.Day < 4)
                {
                    m_SelectedPlayers.Clear();
                    foreach (SqlPlayerJoin player in _draftablePlayers.Where(delegate(SqlPlayerJoin player) { return player.IdTeam == 0 && player.IdTeamPrevious == 0; }))
                    {
                        m_SelectedPlayers.Add(player);
                    }
                }
                else
                {
                    m_SelectedPlayers.Clear();
                    foreach (SqlPlayerJoin player in _draftablePlayers)
                    {
                        m_SelectedPlayers.Add(player);
                    }
                }

                // Raised here because the collection was refilled in place rather than replaced.
                RaisePropertyChanged("SelectedPlayers");
                
                LoadingManager.Instance.StopWaiting();
            }
            else
            {
                LoadingManager.Instance.StopWaiting();
            }
        }

        /// <summary>
        /// Callbacks the page hands to DraftSharedView when adding to or removing from the draft
        /// list; each reloads the players once the shared list has changed.
        /// </summary>
        public void _AddToDraftlistCompleted()
        {
            LoadDraftPlayer();
        }

        public void _RemoveFromDraftListCompleted()
        {
            LoadDraftPlayer();
        }
    }
}
