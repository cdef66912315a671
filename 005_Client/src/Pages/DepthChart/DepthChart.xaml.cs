/*
 * Runs a depth chart page where a team's starting players are ranked per position and per-player
 * rotation settings are edited. UpdatePage sends four asynchronous requests: order entries,
 * starters, rotations and scouted players. Each reply handler fills one field and calls
 * TerminateLoading, which goes on only once all five pieces of state are set. It then prunes and
 * renumbers the orders and draws the columns for the chosen game group. Column widgets call back
 * into UpdateOrder and UpdatePlayer; each order change that takes effect edits _listSqlOrder in
 * memory and then sends the whole list through SaveDepthChart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Client.Utils;

namespace Client.Pages.DepthChart
{
    public partial class DepthChart : FootUsPage
    {
        /// <summary>
        /// Reads the view model declared in the page resources under DepthChartViewDS; the as cast
        /// yields null if that resource is missing or of another type.
        /// </summary>
        public Client.DataView.DepthChartView View
        {
            get
            {
                return this.Resources["DepthChartViewDS"] as Client.DataView.DepthChartView;
            }
        }

        /// <summary>
        /// Returns true whatever the real mode; the constructor checks for the designer through
        /// DesignerProperties instead.
        /// </summary>
        public bool IsDesignTime
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Columns of the special-teams group. Each value is a column index into _depthChartArray
        /// and a key in _dicJob; JobLast is the count, 2, and not a position.
        /// </summary>
        private enum JobSpecial
        {
            JobP,
            JobK,
            JobLast
        }

        /// <summary>
        /// Offensive columns, indexes 0 to 7. JobLast, 8, sets _MAX_CHART, so offense, the largest
        /// group, fixes how many column widgets exist.
        /// </summary>
        private enum JobAttack
        {
            JobQB,
            JobRB,
            JobFB,
            JobC,
            JobG,
            JobT,
            JobTE,
            JobWR,
            JobLast
        }

        /// <summary>
        /// Defensive columns, indexes 0 to 6; JobLast is 7, so the eighth widget is hidden while
        /// defense is shown.
        /// </summary>
        private enum JtalteViase
        {
            JobDT,
            JobDE,
            JobMLB,
            JobOLB,
            JobCB,
            JobSS,
            JobFS,
            JobLast
        }


        /// <summary>
        /// Size of _depthChartArray: 8, enough for the largest group. Defense fills 7 columns and
        /// special teams 2; UpdateDepthChartList hides the rest.
        /// </summary>
        private const int _MAX_CHART = (int)JobAttack.JobLast;
        /// <summary>
        /// Request objects for the page's server calls; each reply handler acts only when UserState
        /// is this page.
        /// </summary>
        private DataBaseLite.SelectPlayer selectPlayer = new DataBaseLite.SelectPlayer();
        private DataBaseLite.SelectInfoPlayerOrder selectInfoPlayerOrder = new DataBaseLite.SelectInfoPlayerOrder();
        private DataBaseLite.SaveDepthChart saveDepthChart = new DataBaseLite.SaveDepthChart();
        private DataBaseLite.SelectPlayerRotation selectPlayerRotation = new DataBaseLite.SelectPlayerRotation();
        private DataBaseLite.InsertPlayerRotation insertPlayerRotation = new DataBaseLite.InsertPlayerRotation();
        private DataBaseLite.UpdatePlayerRotation updatePlayerRotation = new DataBaseLite.UpdatePlayerRotation();

        /// <summary>
        /// Column widgets from the XAML, indexed by the JobAttack, JtalteViase or JobSpecial value
        /// of the group on show.
        /// </summary>
        private DepthChartItem[] _depthChartArray = null;
        /// <summary>
        /// Loaded players keyed by id through Data. Every order entry left after KeepOnlyTitular
        /// and every available id must be a key here, since UpdateDepthChartList indexes Data
        /// directly.
        /// </summary>
        private Server.Sql.Object.SqlDictionaryPlayer _dicSqlPlayer = null;
        /// <summary>
        /// Order entries of the loaded team; each ties a player to a player type with a rank
        /// Number, which ReOrder renumbers 1..n per type.
        /// </summary>
        private List<Server.Sql.Object.SqlInfoPlayerOrder> _listSqlOrder = null;
        /// <summary>
        /// Ids of loaded players with no order entry in any position, offered in the available list
        /// of matching columns.
        /// </summary>
        private List<ulong> _listAllPlayerAvailable = null;
        /// <summary>
        /// Per game group, maps a column index to the player type that column shows.
        /// </summary>
        private Dictionary<Server.Sql.TypeGameGroup, Dictionary<int, Server.Sql.Player_Type>> _dicJob = null;
        /// <summary>
        /// Per player type, the types whose unranked players a column of that type offers.
        /// </summary>
        private Dictionary<Server.Sql.Player_Type, List<Server.Sql.Player_Type>> _dicInfoAvailable = null;

        private Server.Sql.TypeGameGroup _typeGameGroup = Server.Sql.TypeGameGroup.OFFENSIVE;

        /// <summary>
        /// Stored rotation per player id, filled by SelectPlayerRotationCompleted and kept in step
        /// by the insert and update handlers.
        /// </summary>
        private Dictionary<ulong, Server.Sql.Object.SqlPlayerRotation> _dicRotation;
        /// <summary>
        /// Set by TerminateLoading once all data is in; UpdatePlayer and UpdateDepthChartList do
        /// nothing while it is false.
        /// </summary>
        private bool _loaded = false;
        /// <summary>
        /// Set when the scouted list has come back; TerminateLoading waits for it because
        /// UpdateDepthChartList calls IsScouted for each player.
        /// </summary>
        private bool _bScoutCompleted;
        public DepthChart()
        {
            InitializeComponent();

            // The Completed handlers are wired only outside the designer. The SelectPlayer and
            // SaveDepthChart instances are later replaced, and each new one is wired where it is
            // made.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                selectPlayer.Completed += new EventHandler<DataBaseLite.SelectPlayerCompletedEventArgs>(SelectPlayerCompleted);
                selectInfoPlayerOrder.Completed += new EventHandler<DataBaseLite.SelectInfoPlayerOrderCompletedEventArgs>(SelectInfoPlayerOrderCompleted);
                saveDepthChart.Completed += new EventHandler<DataBaseLite.SaveDepthChartCompletedEventArgs>(SaveDepthChartCompleted);
                selectPlayerRotation.Completed += new EventHandler<DataBaseLite.SelectPlayerRotationCompletedEventArgs>(SelectPlayerRotationCompleted);
                insertPlayerRotation.Completed += new EventHandler<DataBaseLite.InsertPlayerRotationCompletedEventArgs>(InsertPlayerRotationCompleted);
                updatePlayerRotation.Completed += new EventHandler<DataBaseLite.UpdatePlayerRotationCompletedEventArgs>(UpdatePlayerRotationCompleted);
            }

            // Each column widget is stored at its offensive index; the same slots serve the
            // defensive and special positions, whose indexes also start at 0.
            _depthChartArray = new DepthChartItem[_MAX_CHART];
            _depthChartArray[(int)JobAttack.JobQB] = DepthChartItem0;
            _depthChartArray[(int)JobAttack.JobRB] = DepthChartItem1;
            _depthChartArray[(int)JobAttack.JobFB] = DepthChartItem2;
            _depthChartArray[(int)JobAttack.JobC] = DepthChartItem3;
            _depthChartArray[(int)JobAttack.JobG] = DepthChartItem4;
            _depthChartArray[(int)JobAttack.JobT] = DepthChartItem5;
            _depthChartArray[(int)JobAttack.JobTE] = DepthChartItem6;
            _depthChartArray[(int)JobAttack.JobWR] = DepthChartItem7;

            // Builds the column-to-type table for the three groups. UpdateDepthChartList reads
            // _dicJob[group][i] for every i below that group's JobLast, so each index from 0 up
            // must have an entry.
            _dicJob = new Dictionary<Server.Sql.TypeGameGroup, Dictionary<int, Server.Sql.Player_Type>>();

            _dicJob.Add(Server.Sql.TypeGameGroup.OFFENSIVE, new Dictionary<int, Server.Sql.Player_Type>());
            _dicJob[Server.Sql.TypeGameGroup.OFFENSIVE].Add((int)JobAttack.JobQB, Server.Sql.Player_Type.QB);
            _dicJob[Server.Sql.TypeGameGroup.OFFENSIVE].Add((int)JobAttack.JobRB, Server.Sql.Player_Type.HB);
            _dicJob[Server.Sql.TypeGameGroup.OFFENSIVE].Add((int)JobAttack.JobFB, Server.Sql.Player_Type.FB);
            _dicJob[Server.Sql.TypeGameGroup.OFFENSIVE].Add((int)JobAttack.JobC, Server.Sql.Player_Type.C);
            _dicJob[Server.Sql.TypeGameGroup.OFFENSIVE].Add((int)JobAttack.JobG, Server.Sql.Player_Type.G);
            _dicJob[Server.Sql.TypeGameGroup.OFFENSIVE].Add((int)JobAttack.JobT, Server.Sql.Player_Type.T);
            _dicJob[Server.Sql.TypeGameGroup.OFFENSIVE].Add((int)JobAttack.JobTE, Server.Sql.Player_Type.TE);
            _dicJob[Server.Sql.TypeGameGroup.OFFENSIVE].Add((int)JobAttack.JobWR, Server.Sql.Player_Type.WR);

            _dicJob.Add(Server.Sql.TypeGameGroup.DEFENSIVE, new Dictionary<int, Server.Sql.Player_Type>());
            _dicJob[Server.Sql.TypeGameGroup.DEFENSIVE].Add((int)JtalteViase.JobDT, Server.Sql.Player_Type.DT);
            _dicJob[Server.Sql.TypeGameGroup.DEFENSIVE].Add((int)JtalteViase.JobDE, Server.Sql.Player_Type.DE);
            _dicJob[Server.Sql.TypeGameGroup.DEFENSIVE].Add((int)JtalteViase.JobMLB, Server.Sql.Player_Type.MLB);
            _dicJob[Server.Sql.TypeGameGroup.DEFENSIVE].Add((int)JtalteViase.JobOLB, Server.Sql.Player_Type.OLB);
            _dicJob[Server.Sql.TypeGameGroup.DEFENSIVE].Add((int)JtalteViase.JobCB, Server.Sql.Player_Type.CB);
            _dicJob[Server.Sql.TypeGameGroup.DEFENSIVE].Add((int)JtalteViase.JobSS, Server.Sql.Player_Type.SS);
            _dicJob[Server.Sql.TypeGameGroup.DEFENSIVE].Add((int)JtalteViase.JobFS, Server.Sql.Player_Type.FS);

            _dicJob.Add(Server.Sql.TypeGameGroup.SPECIAL, new Dictionary<int, Server.Sql.Player_Type>());
            _dicJob[Server.Sql.TypeGameGroup.SPECIAL].Add((int)JobSpecial.JobP, Server.Sql.Player_Type.P);
            _dicJob[Server.Sql.TypeGameGroup.SPECIAL].Add((int)JobSpecial.JobK, Server.Sql.Player_Type.K);

            _dicInfoAvailable = new Dictionary<Server.Sql.Player_Type, List<Server.Sql.Player_Type>>();
            // One entry is created for each Player_Type between QB and P.
            // UpdateDepthChartList indexes this dictionary directly and would throw for a type
            // outside that range.
            for (Server.Sql.Player_Type i = Server.Sql.Player_Type.QB; i <= Server.Sql.Player_Type.P; i++)
            {
                InitAvailableJob(i);
            }

            PlayerDetail.SetDetailVisibility(false);
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
        }

        /// <summary>
        /// This maps each chart position to the player types offered as substitutes there. Types
        /// not handled by the switch get an empty list and so are offered no one. NT has a
        /// list here but no chart column in _dicJob.
        /// </summary>
        private void InitAvailableJob(Server.Sql.Player_Type jobSource)
        {
            _dicInfoAvailable.Add(jobSource, new List<Server.Sql.Player_Type>());
            switch (jobSource)
            {
                // Backs and receivers stand in for one another among QB, HB, FB, WR and TE, so a
                // QB column also offers unranked HB, FB, WR and TE players.
                case Server.Sql.Player_Type.QB:
                case Server.Sql.Player_Type.HB:
                case Server.Sql.Player_Type.FB:
                case Server.Sql.Player_Type.TE:
                case Server.Sql.Player_Type.WR:

                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.QB);
                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.HB);
                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.FB);
                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.WR);
                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.TE);

                    break;

                // Line columns offer C, G, T and tight ends; by the case above, a TE column does
                // not offer linemen in return.
                case Server.Sql.Player_Type.C:
                case Server.Sql.Player_Type.G:
                case Server.Sql.Player_Type.T:

                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.G);
                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.C);
                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.T);
                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.TE);

                    break;

                // Defensive line columns also take linebackers.
                case Server.Sql.Player_Type.DT:
                case Server.Sql.Player_Type.NT:
                case Server.Sql.Player_Type.DE:

                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.DT);
                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.NT);
                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.DE);
                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.MLB);
                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.OLB);

                    break;

                // Linebacker columns take DE and SS besides linebackers, but not DT, NT or CB.
                case Server.Sql.Player_Type.OLB:
                case Server.Sql.Player_Type.MLB:

                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.DE);
                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.MLB);
                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.OLB);
                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.SS);

                    break;

                // Secondary columns also take linebackers.
                case Server.Sql.Player_Type.CB:
                case Server.Sql.Player_Type.SS:
                case Server.Sql.Player_Type.FS:

                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.CB);
                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.SS);
                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.FS);
                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.MLB);
                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.OLB);

                    break;

                // Kickers and punters only replace each other.
                case Server.Sql.Player_Type.K:
                case Server.Sql.Player_Type.P:

                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.K);
                    _dicInfoAvailable[jobSource].Add(Server.Sql.Player_Type.P);

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Gives each of the eight widgets the UpdateOrder and UpdatePlayer callbacks. The depth
        /// chart save button is always hidden. With showAllTeam the team selector shows and the
        /// rotation editing controls are collapsed, so ButtonSavePlayer_Click cannot be clicked.
        /// </summary>
        public void Init(bool showAllTeam)
        {
            for (int i = 0; i < _MAX_CHART; ++i)
            {
                _depthChartArray[i].Init(UpdateOrder, UpdatePlayer, showAllTeam);
            }

            ButtonSave.Visibility = Visibility.Collapsed;

            if (showAllTeam)
            {
                _teamSelector.Visibility = Visibility.Visible;
                ButtonSavePlayer.Visibility = Visibility.Collapsed;
                TextRotation.Visibility = Visibility.Collapsed;
                LayoutRotation.Visibility = Visibility.Collapsed;
                HeaderColor_sec.Visibility = Visibility.Collapsed;
            }
            else
            {
                _teamSelector.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Clears the page, then loads the team in Identifier.Instance.IdTeam; when the selector is
        /// shown, OnTeamSelected later reloads with the chosen team.
        /// </summary>
        public void Show()
        {
            Clean();
            UpdatePage(Identifier.Instance.IdTeam);
            if (_teamSelector.Visibility == Visibility.Visible)
            {
                _teamSelector.Init(OnTeamSelected);
            }
        }

        /// <summary>
        /// Sets every loaded piece back to null or false so TerminateLoading waits again, then
        /// starts the four requests. Their replies may come back in any order.
        /// </summary>
        private void UpdatePage(uint IdTeam)
        {
            LoadingManager.Instance.StartWaiting();

            _listSqlOrder = null;
            _dicSqlPlayer = null;
            _listAllPlayerAvailable = null;
            _dicRotation = null;
            _loaded = false;
            _bScoutCompleted = false;

            selectInfoPlayerOrder.DoWork(new Server.Sql.Filter.SqlFilterInfoPlayerOrder() { IdTeam = IdTeam }, this, Identifier.Instance.IdWorld);
            // SelectPlayer gets a fresh instance with its handler on each load, while the order
            // and rotation requests reuse the ones wired in the constructor. The Titular = 1
            // filter decides who lands in _dicSqlPlayer, and KeepOnlyTitular drops orders for
            // anyone outside it.
            selectPlayer = new DataBaseLite.SelectPlayer();
            selectPlayer.Completed += new EventHandler<DataBaseLite.SelectPlayerCompletedEventArgs>(SelectPlayerCompleted);
            selectPlayer.DoWork(new Server.Sql.Filter.SqlFilterPlayer() { IdTeam = IdTeam, Titular = 1, IdWorld = Identifier.Instance.IdWorld }, this);
            selectPlayerRotation.DoWork(new Server.Sql.Filter.SqlFilterPlayer() { IdTeam = IdTeam, IdWorld = Identifier.Instance.IdWorld }, this);
            // The scouted list itself is not kept here; CallbackScout only flags completion so
            // TerminateLoading can proceed.
            DataView.ScoutListCommon.Instance.GetScoutedPlayerList(CallbackScout);
        }

        /// <summary>
        /// Reloads the page for the team picked in the selector; unlike Show, it does not call
        /// Clean first.
        /// </summary>
        public void OnTeamSelected(Server.Sql.Object.SqlTeam team)
        {
            UpdatePage((uint)team.Id);
        }

        private void CallbackScout(System.Collections.ObjectModel.ObservableCollection<DataView.ScoutListCommon.ScoutedPlayer> scoutedPlayerList)
        {
            _bScoutCompleted = true;
            TerminateLoading();
        }
        /// <summary>
        /// Runs after each reply and returns until the last piece has arrived; the call that
        /// completes the set does the pruning and first draw. Example: if players come back before
        /// orders, ComputeAvailablePlayer returns early, _listAllPlayerAvailable stays null and
        /// this returns; the order reply then computes it and gets through.
        /// </summary>
        private void TerminateLoading()
        {
            if (_listSqlOrder == null)
                return;

            if (_dicSqlPlayer == null)
                return;

            if (_listAllPlayerAvailable == null)
                return;

            if (_dicRotation == null)
                return;

            if (!_bScoutCompleted)
                return;

            // Pruning must come before _loaded is set, since UpdateDepthChartList looks up each
            // ordered player in _dicSqlPlayer and would throw on an order naming a player outside
            // it.
            KeepOnlyTitular();

            _loaded = true;

            _typeGameGroup = Server.Sql.TypeGameGroup.OFFENSIVE;

            // The combo items follow TypeGameGroup order with an offset of one (OFFENSIVE is index
            // 0), so this cast and the one in ComboTypeGame_SelectionChanged assume the enum
            // values for OFFENSIVE, DEFENSIVE and SPECIAL are consecutive and start at 1.
            ComboTypeGame.SelectedIndex = ((int)_typeGameGroup) - 1;
            // Setting SelectedIndex to the index it already holds raises no SelectionChanged, so
            // this explicit call makes sure the columns are drawn.
            UpdateDepthChartList();

            LoadingManager.Instance.StopWaiting();
        }

        /// <summary>
        /// Drops order entries whose player is not in _dicSqlPlayer without returning them to the
        /// available pool (exclude is true), then closes the gaps. Example: QB ranks 1, 2, 3 with
        /// the second player dropped become 1, 2.
        /// </summary>
        private void KeepOnlyTitular()
        {
            List<Server.Sql.Object.SqlInfoPlayerOrder> list = new List<Server.Sql.Object.SqlInfoPlayerOrder>();
            // Entries to drop are collected first, because RemoveOrder changes _listSqlOrder and a
            // foreach over it would throw.
            foreach (var item in _listSqlOrder)
            {
                if (!_dicSqlPlayer.Data.ContainsKey(item.IdPlayer.Value))
                    list.Add(item);
            }

            foreach (var item in list)
            {
                RemoveOrder(item.IdPlayer.Value, true);
            }

            // This loop walks every Player_Type value from QB to P, so it assumes
            // these enum values are contiguous.
            for (Server.Sql.Player_Type i = Server.Sql.Player_Type.QB; i <= Server.Sql.Player_Type.P; ++i)
            {
                ReOrder((uint)i);
            }
        }

        /// <summary>
        /// Returns the highest Number among orders of this type by sorting descending and taking
        /// the first, or 0 when the type has none.
        /// </summary>
        private int GetMaxOrder(uint idPlayerType)
        {
            List<Server.Sql.Object.SqlInfoPlayerOrder> list = (from item in _listSqlOrder where item.IdPlayerType == idPlayerType select item).ToList();
            if ((list != null) && (list.Count > 0))
            {
                list.Sort((x, y) => (y.Number.Value).CompareTo(x.Number.Value));
                return list[0].Number.Value;
            }
            return 0;
        }

        /// <summary>
        /// Removes every order entry of the player, in any position, and unless exclude is set puts
        /// the id back in the available pool. Renumbering is left to the caller.
        /// </summary>
        private void RemoveOrder(ulong idPlayer, bool exclude)
        {
            List<Server.Sql.Object.SqlInfoPlayerOrder> list = (from item in _listSqlOrder where item.IdPlayer == idPlayer select item).ToList();
            if ((list != null) && (list.Count > 0))
            {
                for (int i = 0; i < list.Count; ++i)
                {
                    Server.Sql.Object.SqlInfoPlayerOrder item = list[i];
                    _listSqlOrder.Remove(item);
                }
            }
            if (!exclude)
                _listAllPlayerAvailable.Add(idPlayer);
        }

        /// <summary>
        /// Renumbers this type's orders 1..n keeping their relative order, e.g. 2, 5, 9 become 1,
        /// 2, 3. The items are the same objects held in _listSqlOrder, so the new numbers land
        /// there.
        /// </summary>
        private void ReOrder(uint idPlayerType)
        {
            List<Server.Sql.Object.SqlInfoPlayerOrder> list = (from item in _listSqlOrder where item.IdPlayerType == idPlayerType select item).ToList();
            if ((list != null) && (list.Count > 0))
            {
                list.Sort((x, y) => x.Number.Value.CompareTo(y.Number.Value));

                for (int i = 0; i < list.Count; ++i)
                {
                    Server.Sql.Object.SqlInfoPlayerOrder item = list[i];
                    item.Number = i + 1;
                }
            }
        }

        /// <summary>
        /// Appends the player at the bottom of the type's ranking, e.g. after ranks 1 and 2 it gets
        /// 3, and takes the id out of the available pool.
        /// </summary>
        private void AddOrder(uint idPlayerType, Server.Sql.Object.SqlPlayer sqlPlayer)
        {
            Server.Sql.Object.SqlInfoPlayerOrder sql = new Server.Sql.Object.SqlInfoPlayerOrder();
            sql.IdTeam = sqlPlayer.IdTeam;
            sql.IdPlayer = sqlPlayer.Id;
            sql.IdPlayerType = idPlayerType;
            sql.Number = GetMaxOrder(idPlayerType) + 1;
            _listSqlOrder.Add(sql);
            _listAllPlayerAvailable.Remove(sqlPlayer.Id);
        }

        /// <summary>
        /// Swaps the player's rank with a neighbour. The list is sorted highest Number first, so
        /// way +1 steps toward rank 1. Example: ranks 3, 2, 1, player at 2 (index 1), way +1: the
        /// partner at index 2 has 1; the player becomes 1 and the partner 2. At either end it
        /// returns false and leaves the ranks as they were.
        /// </summary>
        private bool Move(uint idPlayerType, Server.Sql.Object.SqlPlayer sqlPlayer, int way)
        {
            List<Server.Sql.Object.SqlInfoPlayerOrder> list = (from item in _listSqlOrder where item.IdPlayerType == idPlayerType select item).ToList();
            if ((list != null) && (list.Count > 0))
            {
                list.Sort((x, y) => y.Number.Value.CompareTo(x.Number.Value));
                Server.Sql.Object.SqlInfoPlayerOrder playerOrder = list.FirstOrDefault(Item => Item.IdPlayer == sqlPlayer.Id);
                int indexInList = list.IndexOf(playerOrder);
                if ((indexInList + way < 0) || (indexInList + way >= list.Count))
                {
                    return false;
                }
                Server.Sql.Object.SqlInfoPlayerOrder swapPartner = list[indexInList + way];
                playerOrder.Number -= way;
                swapPartner.Number += way;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Entry point for the column widgets. Add and Remove always save; a move saves only when
        /// Move returns true, so a move past the top or bottom sends nothing. Remove renumbers only
        /// the type passed in.
        /// </summary>
        public void UpdateOrder(DepthChartItem.ActionOrder actionOrder, uint idPlayerType, Server.Sql.Object.SqlPlayer sqlPlayer)
        {
            bool updateList = true;
            switch (actionOrder)
            {
                case DepthChartItem.ActionOrder.Add:
                    AddOrder(idPlayerType, sqlPlayer);
                    break;
                case DepthChartItem.ActionOrder.Remove:
                    RemoveOrder(sqlPlayer.Id, false);
                    ReOrder(idPlayerType);
                    break;
                case DepthChartItem.ActionOrder.MoveUp:
                    updateList = Move(idPlayerType, sqlPlayer, +1);
                    break;
                case DepthChartItem.ActionOrder.MoveDown:
                    updateList = Move(idPlayerType, sqlPlayer, -1);
                    break;
                default:
                    break;
            }
            if (updateList)
                SaveDepthChart();
        }

        /// <summary>
        /// This does nothing before loading finishes, since _dicRotation may still be null. A
        /// player with no stored rotation gets the default for their type, with Id 0, so the save
        /// button later inserts instead of updating. The rotation shown is dropped before the replace
        /// and rest lists are refilled: emptying them clears the combos, which would write into it.
        /// </summary>
        public void UpdatePlayer(Server.Sql.Object.SqlPlayer sqlPlayer)
        {
            if (!_loaded)
                return;

            PlayerDetail.View.PlayerID = sqlPlayer.Id;
            View.PlayerRotation = null;
            View.UpdateRotationChoice(sqlPlayer.IdPlayerType.Value);
            if (_dicRotation.ContainsKey(sqlPlayer.Id))
                View.PlayerRotation = _dicRotation[sqlPlayer.Id];
            else
            {
                Server.Sql.Object.SqlPlayerRotation def = View.GetDefaultRotation(sqlPlayer.IdPlayerType.Value);
                def.IdPlayer = sqlPlayer.Id;
                View.PlayerRotation = def;
            }
        }

        /// <summary>
        /// Empties every column and resets the rotation shown. Setting the combo to -1 can raise
        /// SelectionChanged, whose cast then gives a value none of the three groups match; if
        /// UpdateDepthChartList runs, max stays 0 and every column is hidden.
        /// </summary>
        private void Clean()
        {
            PlayerDetail.Clear();
            View.PlayerRotation = new Server.Sql.Object.SqlPlayerRotation();

            ComboTypeGame.SelectedIndex = -1;
            for (int i = 0; i < _MAX_CHART; ++i)
            {
                _depthChartArray[i].SetJobList(0, new List<Server.Sql.Object.SqlPlayer>());
                _depthChartArray[i].SetVisible(false);
            }
        }

        /// <summary>
        /// Rebuilds the shown columns and View.Roster for _typeGameGroup. For each column it lists
        /// that type's ranked players by Number, then the unranked players whose type is in the
        /// column's _dicInfoAvailable list. Slots from the group's count up to 8 are hidden.
        /// </summary>
        private void UpdateDepthChartList()
        {
            if (!_loaded)
                return;
            int max = 0;
            switch (_typeGameGroup)
            {
                case Server.Sql.TypeGameGroup.OFFENSIVE:
                    max = (int)JobAttack.JobLast;
                    break;
                case Server.Sql.TypeGameGroup.DEFENSIVE:
                    max = (int)JtalteViase.JobLast;
                    break;
                case Server.Sql.TypeGameGroup.SPECIAL:
                    max = (int)JobSpecial.JobLast;
                    break;
                default:
                    break;
            }

            // Roster gathers the players shown in the columns; an available player is added once
            // even when several columns offer it.
            View.Roster.Clear();
            for (int i = 0; i < max; ++i)
            {
                // The chart index is used as the key into _dicJob, so the order of the JobAttack,
                // JtalteViase and JobSpecial enums decides which column shows each position.
                uint idPlayerType = (uint)_dicJob[_typeGameGroup][i];

                List<Server.Sql.Object.SqlInfoPlayerOrder> listInfoPlayerOrder = (from item in _listSqlOrder where item.IdPlayerType == idPlayerType select item).ToList();
                listInfoPlayerOrder.Sort((x, y) => x.Number.Value.CompareTo(y.Number.Value));
                List<Server.Sql.Object.SqlPlayer> currentPlayerType = new List<Server.Sql.Object.SqlPlayer>();

                foreach (var item in listInfoPlayerOrder)
                {
                    Server.Sql.Object.SqlPlayer player = _dicSqlPlayer.Data[item.IdPlayer.Value];

                    // MentalKnown is true for players of the team in Identifier.Instance.IdTeam
                    // and for players the scout list reports as scouted.
                    player.MentalKnown = Client.Utils.Identifier.Instance.IdTeam == player.IdTeam || Client.DataView.ScoutListCommon.Instance.IsScouted(player.Id);
                    currentPlayerType.Add(player);
                    View.Roster.Add(player);
                }
                _depthChartArray[i].SetJobList(idPlayerType, currentPlayerType);

                List<Server.Sql.Object.SqlPlayer> otherPlayerAvailable = new List<Server.Sql.Object.SqlPlayer>();
                foreach (var idPlayer in _listAllPlayerAvailable)
                {
                    Server.Sql.Object.SqlPlayer player = _dicSqlPlayer.Data[idPlayer];

                    player.MentalKnown = Client.Utils.Identifier.Instance.IdTeam == player.IdTeam || Client.DataView.ScoutListCommon.Instance.IsScouted(player.Id);
                    // The cast turns the column's type back into a key of _dicInfoAvailable; the
                    // lookup throws for a type without an entry, so _dicJob may only hold types
                    // from QB to P.
                    if (_dicInfoAvailable[(Server.Sql.Player_Type)idPlayerType].Contains(player.IdPlayerType.Value))
                    {
                        otherPlayerAvailable.Add(player);
                        if (!View.Roster.Contains(player))
                            View.Roster.Add(player);
                    }
                }
                _depthChartArray[i].SetAvailableList(otherPlayerAvailable);
                _depthChartArray[i].SetVisible(true);
            }

            for (int i = max; i < _MAX_CHART; ++i)
            {
                _depthChartArray[i].SetVisible(false);
            }
            LoadingManager.Instance.StopWaiting();
        }

        /// <summary>
        /// Needs both the order and player replies, so whichever arrives second fills the pool. A
        /// player is available when no order entry of any type names them.
        /// </summary>
        private void ComputeAvailablePlayer()
        {
            if (_listSqlOrder == null)
                return;

            if (_dicSqlPlayer == null)
                return;

            _listAllPlayerAvailable = new List<ulong>();
            foreach (Server.Sql.Object.SqlPlayer sqlPlayer in _dicSqlPlayer.Data.Values)
            {
                var list = _listSqlOrder;
                Server.Sql.Object.SqlInfoPlayerOrder item = list.FirstOrDefault(Item => Item.IdPlayer == sqlPlayer.Id);
                if (item == null)
                    _listAllPlayerAvailable.Add(sqlPlayer.Id);
            }
        }

        /// <summary>
        /// Handles the players reply. On an error or a false status it shows a message and leaves
        /// _dicSqlPlayer null, so TerminateLoading never gets through and the page stays unloaded.
        /// </summary>
        private void SelectPlayerCompleted(object sender, DataBaseLite.SelectPlayerCompletedEventArgs e)
        {
            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    if (e.Result.StatusInfoValue.Status)
                    {
                        _dicSqlPlayer = e.Result;
                        ComputeAvailablePlayer();
                        TerminateLoading();
                    }
                    else
                    {
                        FootUsPage.CurrentPage.ShowMessageBox(e.Result.StatusInfoValue.Message, true);
                    }
                }
                else
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                }
            }
        }

        /// <summary>
        /// Handles the order reply the same way; the values of Data become the working list that
        /// later edits change in place.
        /// </summary>
        private void SelectInfoPlayerOrderCompleted(object sender, DataBaseLite.SelectInfoPlayerOrderCompletedEventArgs e)
        {
            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    if (e.Result.StatusInfoValue.Status)
                    {
                        _listSqlOrder = e.Result.Data.Values.ToList();
                        ComputeAvailablePlayer();
                        TerminateLoading();
                    }
                    else
                    {
                        FootUsPage.CurrentPage.ShowMessageBox(e.Result.StatusInfoValue.Message, true);
                    }
                }
                else
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                }
            }
        }

        /// <summary>
        /// Maps the combo index to a group by adding one, so index 0 is OFFENSIVE under the
        /// ordering noted in TerminateLoading, then redraws.
        /// </summary>
        private void ComboTypeGame_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _typeGameGroup = (Server.Sql.TypeGameGroup)(ComboTypeGame.SelectedIndex + 1);
            UpdateDepthChartList();
        }

        private void ButtonSave_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Sends the whole order list, not only the change, for the team in
        /// Identifier.Instance.IdTeam. A new request object is made for each save, with its handler
        /// attached.
        /// </summary>
        private void SaveDepthChart()
        {
            LoadingManager.Instance.StartWaiting();

            System.Collections.ObjectModel.ObservableCollection<Server.Sql.Object.SqlInfoPlayerOrder> infoPlayerOrderCollection = new System.Collections.ObjectModel.ObservableCollection<Server.Sql.Object.SqlInfoPlayerOrder>();
            foreach (var item in _listSqlOrder)
            {
                infoPlayerOrderCollection.Add(item);
            }
            saveDepthChart = new DataBaseLite.SaveDepthChart();
            saveDepthChart.Completed += new EventHandler<DataBaseLite.SaveDepthChartCompletedEventArgs>(SaveDepthChartCompleted);
            saveDepthChart.DoWork(Identifier.Instance.IdTeam, infoPlayerOrderCollection.ToList(), this, Identifier.Instance.IdWorld);
        }

        /// <summary>
        /// Stops the waiting started in SaveDepthChart; on a communication error a message shows,
        /// while the in-memory order stays as edited.
        /// </summary>
        private void SaveDepthChartCompleted(object sender, DataBaseLite.SaveDepthChartCompletedEventArgs e)
        {
            if (e.UserState == this)
            {
                if (e.Error != null)
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                }
                LoadingManager.Instance.StopWaiting();
            }
        }

        /// <summary>
        /// Saves only when a player is shown and the rotation names a player, and replace and rest
        /// must both be nonzero. Id 0 marks a rotation never stored, like the defaults from
        /// UpdatePlayer, so it is inserted; otherwise it is updated. The button stays disabled
        /// until a reply handler enables it again.
        /// </summary>
        private void ButtonSavePlayer_Click(object sender, RoutedEventArgs e)
        {
            if ((View.PlayerRotation != null)
                && (PlayerDetail.View.Player != null)
                && (View.PlayerRotation.IdPlayer != 0))
            {
                if ((View.PlayerRotation.RotateReplace == 0) || (View.PlayerRotation.RotateRest == 0))
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_ROTATION_VALUE", true);
                }
                else
                {
                    ButtonSavePlayer.IsEnabled = false;
                    LoadingManager.Instance.StartWaiting();
                    if (View.PlayerRotation.Id == 0)
                        insertPlayerRotation.DoWork(View.PlayerRotation, this);
                    else
                        updatePlayerRotation.DoWork(View.PlayerRotation, this);
                }
            }
        }

        /// <summary>
        /// Builds _dicRotation keyed by player id, then calls TerminateLoading. It also stops the
        /// waiting indicator itself, whether or not loading has finished.
        /// </summary>
        private void SelectPlayerRotationCompleted(object sender, DataBaseLite.SelectPlayerRotationCompletedEventArgs e)
        {
            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    if (e.Result.StatusInfoValue.Status)
                    {
                        _dicRotation = new Dictionary<ulong, Server.Sql.Object.SqlPlayerRotation>();
                        foreach (var item in e.Result.Data.Values)
                        {
                            _dicRotation.Add(item.IdPlayer.Value, item);
                        }
                        TerminateLoading();
                    }
                    else
                    {
                        FootUsPage.CurrentPage.ShowMessageBox(e.Result.StatusInfoValue.Message, true);
                    }
                }
                else
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                }
                LoadingManager.Instance.StopWaiting();
            }
        }

        /// <summary>
        /// On a mouse button over the grid, opens the summary of the selected player, then clears
        /// the selection so the same row yields a selected item again on the next click.
        /// </summary>
        private void OnSelectionChanged(object sender, MouseButtonEventArgs e)
        {
            if ((sender as DataGrid).SelectedItem != null)
            {
                Server.Sql.Object.SqlPlayer player = (sender as DataGrid).SelectedItem as Server.Sql.Object.SqlPlayer;
                if (player != null)
                    FootUsPage.CurrentPage.ShowPlayerSummary(player.Id, null, true);
                (sender as DataGrid).SelectedItem = null;
            }
        }

        /// <summary>
        /// Stores the id the server returned so the next save of this rotation updates instead of
        /// inserting, and caches it in _dicRotation so selecting the player again shows it. The
        /// save button is enabled again outside the UserState check, on any reply.
        /// </summary>
        private void InsertPlayerRotationCompleted(object sender, DataBaseLite.InsertPlayerRotationCompletedEventArgs e)
        {
            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    if (e.Result.Status)
                    {
                        Server.Sql.Object.SqlPlayerRotation rotation = View.PlayerRotation;
                        rotation.Id = e.Result.Id;
                        _dicRotation.Add(rotation.IdPlayer.Value, rotation);
                        View.PlayerRotation = rotation;
                    }
                    else
                    {
                        FootUsPage.CurrentPage.ShowMessageBox(e.Result.Message, true);
                    }
                }
                else
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                }
                LoadingManager.Instance.StopWaiting();
            }
            ButtonSavePlayer.IsEnabled = true;
        }

        /// <summary>
        /// After a successful update, caches the edited rotation object under its player id so
        /// selecting the player again shows the saved values.
        /// </summary>
        private void UpdatePlayerRotationCompleted(object sender, DataBaseLite.UpdatePlayerRotationCompletedEventArgs e)
        {
            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    if (e.Result.Status)
                    {
                        Server.Sql.Object.SqlPlayerRotation rotation = View.PlayerRotation;
                        _dicRotation[rotation.IdPlayer.Value] = rotation;
                    }
                    else
                    {
                        FootUsPage.CurrentPage.ShowMessageBox(e.Result.Message, true);
                    }
                }
                else
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                }
                LoadingManager.Instance.StopWaiting();
            }
            ButtonSavePlayer.IsEnabled = true;
        }

        /// <summary>
        /// Moves the list selection one up, held at the first item; with nothing selected (-1) it
        /// selects the first.
        /// </summary>
        private void Up_Click(object sender, RoutedEventArgs e)
        {
            if (ListBox_DepthChartItem.Items.Count > 0)
            {
                int index = ListBox_DepthChartItem.SelectedIndex - 1;
                if (index < 0)
                    index = 0;
                ListBox_DepthChartItem.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Moves the selection one down, held at the last item; it needs at least two items, and
        /// with nothing selected it selects the first.
        /// </summary>
        private void Down_Click(object sender, RoutedEventArgs e)
        {
            if (ListBox_DepthChartItem.Items.Count > 1)
            {
                int index = ListBox_DepthChartItem.SelectedIndex + 1;
                if (index >= ListBox_DepthChartItem.Items.Count)
                    index = ListBox_DepthChartItem.Items.Count - 1;
                ListBox_DepthChartItem.SelectedIndex = index;
            }
        }

        /// <summary>
        /// A change to any rotation setting switches to the SaveButtonRotation visual state; the
        /// four handlers below do the same.
        /// </summary>
        private void ComboReplace_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            VisualStateManager.GoToState(this, "SaveButtonRotation", true);
        }

        private void ComboRest_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            VisualStateManager.GoToState(this, "SaveButtonRotation", true);
        }

        private void ComboYard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            VisualStateManager.GoToState(this, "SaveButtonRotation", true);
        }

        private void ComboDown_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            VisualStateManager.GoToState(this, "SaveButtonRotation", true);
        }

        private void ComboPosition_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            VisualStateManager.GoToState(this, "SaveButtonRotation", true);
        }
    }
}
