/*
 * View model for the draft short-list page. It reads shared draft state from the DraftSharedView
 * singleton and listens to its PropertyChanged events. Those events switch between the normal and
 * simple draft grids, rebuild the simple-mode turn rows and refresh the short list. Server calls
 * are object fields whose Completed events are hooked in the constructor, so each DoWork reports
 * back to a handler here, and most handlers stop the loading indicator. Init(Grid, Grid) has to
 * run before Init(), because a mode switch sets the visibility of both grids.
 */
using System;
using Client.ImageNS;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using DataBaseLite;
using DataBaseLite.Handler;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Join;
using Client.DataView;
using Client.SpriteAnimation;
using Client.Utils;

namespace Client.Pages.Draft
{
    public class DraftShortListView : DataView.DataView
    {
        /// <summary>
        /// The two panels whose visibility is toggled by DraftData.SelectedMode; they stay null
        /// until Init(Grid, Grid) supplies them.
        /// </summary>
        private Grid _normalDraft;
        private Grid _simpleDraft;

        /// <summary>
        /// Each request object is created once, and its Completed event is wired in the
        /// constructor, so reusing it routes every result to the same handler.
        /// </summary>
        private GetNextDraft getNextDraft = new GetNextDraft();
        private UpdateInfoDraftTeamPlayers updateInfoDraftTeamPlayers = new UpdateInfoDraftTeamPlayers();
        private UpdateInfoDraftTeamPlayerType updateInfoDraftTeamPlayerType = new UpdateInfoDraftTeamPlayerType();
        private InsertInfoDraftTeamPlayerType insertInfoDraftTeamPlayerType = new InsertInfoDraftTeamPlayerType();

        private ObservableCollection<DisplayField> _teamListing = new ObservableCollection<DisplayField>();
        private CommonView _commonView = CommonView.Instance;
        private DisplayField _selectedTeam;

        public DraftSharedView DraftData { get; private set; }
        public bool DraftPlayersChanged { get; set; }
        public ObservableCollection<PlayerTypeDescription> PlayerTypeDescriptions { get; set; }
        public ObservableCollection<DraftSimpleTurn> DraftSimpleTurns { get; set; }
        public List<SimpleTurn> AvalaibleDraftTurns { get; set; }
        public bool ShortListChanged { get; set; }

        private FullTeam _FullTeam;
        /// <summary>
        /// Besides storing the team, the setter builds a helmet image when the team has none but
        /// has both colours, then always raises FullTeam.
        /// </summary>
        public FullTeam FullTeam
        {
            get
            {
                return _FullTeam;
            }
            set
            {
                _FullTeam = value;
                if (_FullTeam != null && _FullTeam.sqlTeam.Helmet == null && _FullTeam.sqlTeam.ColorPrimary != null && _FullTeam.sqlTeam.ColorSecondary != null)
                {
                    Color color1 = ImageManager.GetColor(_FullTeam.sqlTeam.ColorPrimary.Value);
                    Color color2 = ImageManager.GetColor(_FullTeam.sqlTeam.ColorSecondary.Value);
                    // Reads the helmet picture as 256x256 pixels of four bytes each, recolours
                    // each pixel through ChangePixelColor with the match colour and the team's two
                    // colours, and turns the result into a BitmapImage.
                    using (Stream stream = typeof(TeamCreation).Assembly.GetManifestResourceStream("Client.helmet.zip"))
                    {
                        Uri uri = new Uri("Client;component/Images/helmet.jpg", UriKind.Relative);
                        StreamResourceInfo streamInfo = Application.GetResourceStream(uri);
                        Stream stream2 = streamInfo.Stream;
                        int jpegWidth = 256;
                        int jpegHeight = 256;
                        // 256 * 256 * 4 = 262144 bytes, four per pixel.
                        int byteArraySize = jpegWidth * jpegHeight * 4;
                        byte[] data = new byte[byteArraySize];
                        stream2.Seek(0, SeekOrigin.Begin);
                        stream2.Read(data, 0, byteArraySize);
                        EditableImage eimage = new EditableImage(jpegWidth, jpegHeight);
                        for (int y = 0; y < jpegHeight; y++)
                        {
                            for (int x = 0; x < jpegWidth; x++)
                            {
                                // Byte offset of a pixel's four bytes in row-major order; for
                                // example x = 1, y = 2 gives ((2 * 256) + 1) * 4 = 2052.
                                int index = ((y * jpegWidth) + x) * 4;
                                // Color.FromArgb takes alpha first, so the first of the four bytes
                                // becomes the alpha.
                                Color color = Color.FromArgb(data[index], data[index + 1], data[index + 2], data[index + 3]);
                                int matchR = 0x69;
                                int matchG = 0x87;
                                int matchB = 0xe1;
                                int matchA = 0xff;
                                bool adapt = false;
                                Color result = StaticSpritePlayer.Instance.ChangePixelColor(color, matchR, matchG, matchB, matchA, color1, color2, adapt);
                                eimage.SetPixel(x, y, result);
                            }
                        }
                        BitmapImage image = new BitmapImage();
                        image.BeginInit();
                        // OnLoad makes the bitmap read the whole stream during EndInit.
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.StreamSource = eimage.GetStream();
                        image.EndInit();
                        _FullTeam.sqlTeam.Helmet = image;
                    }
                }
                RaisePropertyChanged("FullTeam");
            }
        }

        /// <summary>
        /// Starts two independent asynchronous requests; their completions can arrive in either
        /// order, one filling SelectedTeam and the other FullTeam.
        /// </summary>
        public void SelectTeam(ulong teamId)
        {
            TeamCommon.Instance.GetTeam(_SelectTeamCompleted, teamId);
            Utils.ServerData.Instance.SelectFullTeam(teamId, _SelectFullTeamCompleted);
        }
        
        /// <summary>
        /// Reuses an existing DisplayField through Update so bindings keep the same object, and
        /// raises SelectedTeam by hand because the setter is bypassed in that branch.
        /// </summary>
        public void _SelectTeamCompleted(SqlTeam nSqlTeam)
        {
            if (SelectedTeam != null)
            {
                SelectedTeam.Update(nSqlTeam);
                RaisePropertyChanged("SelectedTeam");
            }
            else
                SelectedTeam = new DisplayField(nSqlTeam);
        }

        public void _SelectFullTeamCompleted(FullTeam nFullTeam)
        {
            FullTeam = nFullTeam;
        }

        public void _SelectPlayerShortListCompleted(SelectPlayerShortListCompletedEventArgs args)
        {
        }

        public ObservableCollection<DisplayField> TeamListing
        {
            get { return _teamListing; }
            set
            {
                _teamListing = value;
                RaisePropertyChanged("TeamListing");
            }
        }

        public DisplayField SelectedTeam
        {
            get { return _selectedTeam; }
            set
            {
                _selectedTeam = value;
                RaisePropertyChanged("SelectedTeam");
            }
        }

        /// <summary>
        /// Each read, including one by a binding, sets ShortListChanged before returning the shared
        /// ordered list.
        /// </summary>
        public IOrderedEnumerable<SqlPlayerJoin> ShortList
        {
            get
            {
                ShortListChanged = true;
                return DraftData.OrderedShortList;
            }
        }

        /// <summary>
        /// In design mode the server completion handlers are not attached, but the data collections
        /// and position descriptions are still built.
        /// </summary>
        public DraftShortListView()
        {
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                getNextDraft.Completed += new EventHandler<GetNextDraftCompletedEventArgs>(InitSimpleDraft);
                updateInfoDraftTeamPlayers.Completed += new EventHandler<UpdateInfoDraftTeamPlayersCompletedEventArgs>(_UpdateInfoDraftTeamPlayersCompleted);
                updateInfoDraftTeamPlayerType.Completed += new EventHandler<UpdateInfoDraftTeamPlayerTypeCompletedEventArgs>(_UpdateInfoDraftTeamPlayerTypeCompleted);
                insertInfoDraftTeamPlayerType.Completed += new EventHandler<InsertInfoDraftTeamPlayerTypeCompletedEventArgs>(_InsertInfoDraftTeamPlayerTypeCompleted);
            }
            // The shared view is a singleton, so its changes reach this view through the
            // PropertyChanged subscription at the end of the constructor.
            DraftData = DraftSharedView.Instance;
            DraftSimpleTurns = new ObservableCollection<DraftSimpleTurn>();
            PlayerTypeDescriptions = new ObservableCollection<PlayerTypeDescription>();
            // One description per position from QB to P, skipping K; this depends on the enum
            // values of Player_Type being consecutive.
            for (Player_Type pType = Player_Type.QB; pType <= Player_Type.P; pType++)
            {
                if (pType != Player_Type.K)
                {
                    PlayerTypeDescription playerTypeDescription = new PlayerTypeDescription();
                    playerTypeDescription.View.Init(pType);
                    PlayerTypeDescriptions.Add(playerTypeDescription);
                }
            }
            DraftData.PropertyChanged += new PropertyChangedEventHandler(_DraftData_PropertyChanged);
        }

        /// <summary>
        /// Asynchronous; the team dictionary arrives in _SelectAllTeamsCompleted.
        /// </summary>
        public void GetAllTeams()
        {
            TeamCommon.Instance.GetDictionary(_SelectAllTeamsCompleted);
        }

        private void _SelectAllTeamsCompleted(SqlDictionaryTeam dic, object param)
        {
            // Clearing first means repeated calls to GetAllTeams replace the listing instead of
            // adding to it.
            _teamListing.Clear();
            foreach (var pair in dic.Data)
            {
                TeamListing.Add(new DisplayField(pair.Value));
            }
        }       

     

        public CommonView CommonView
        {
            get { return _commonView; }
            set { _commonView = value; }
        }

        /// <summary>
        /// Must be called before Init() and before any mode change is acted upon.
        /// </summary>
        public void Init(Grid normalDraft, Grid simpleDraft)
        {
            _normalDraft = normalDraft;
            _simpleDraft = simpleDraft;
        }

        public void Init()
        {
            InitDraftMode();
        }

        /// <summary>
        /// A mode change is applied only once both grids are known. Turn rows are rebuilt only in
        /// simple mode after the available turns have arrived. ShortList is passed on so bindings
        /// read the ShortList property again.
        /// </summary>
        private void _DraftData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SelectedMode":
                    if (_normalDraft != null && _simpleDraft != null)
                        InitDraftMode();
                    break;

                case "TypePlayerChoosed":
                    if (DraftData.SelectedMode == DraftSharedView.DraftMode.SIMPLE_DRAFT && AvalaibleDraftTurns != null)
                        InitSimpleDraftTurns(DraftData.TypePlayerChoosed);
                    break;

                case "ShortList":
                    RaisePropertyChanged("ShortList");
                    return;
            }
        }

        /// <summary>
        /// The grids are toggled only when both the player-type registrations and the short list
        /// are loaded. The team listing and the current team are reloaded in every case.
        /// </summary>
        private void InitDraftMode()
        {
            if (DraftData.TypePlayerChoosed != null && DraftData.ShortList != null)
            {
                switch (DraftData.SelectedMode)
                {
                    case DraftSharedView.DraftMode.NORMAL_DRAFT:
                        _normalDraft.Visibility = System.Windows.Visibility.Visible;
                        _simpleDraft.Visibility = System.Windows.Visibility.Collapsed;
                        break;

                    case DraftSharedView.DraftMode.SIMPLE_DRAFT:
                        _simpleDraft.Visibility = System.Windows.Visibility.Visible;
                        _normalDraft.Visibility = System.Windows.Visibility.Collapsed;
                        if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                            InitSimpleDraftDesign();
                        else
                            getNextDraft.DoWork(Identifier.Instance.IdTeam, this, Identifier.Instance.IdWorld);
                        break;
                }
            }
            GetAllTeams();
            SelectTeam(Identifier.Instance.IdTeam);
        }

        /// <summary>
        /// On a communication error a message is shown. When the server reports a false status, no
        /// turns are built. The loading indicator is stopped in every case.
        /// </summary>
        private void InitSimpleDraft(object sender, GetNextDraftCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
            }
            else if (e.Result.StatusInfoValue.Status)
            {
                AvalaibleDraftTurns = InitSimpleTurns(e.Result);
                if (DraftData.TypePlayerChoosed != null)
                    InitSimpleDraftTurns(DraftData.TypePlayerChoosed);
            }
            LoadingManager.Instance.StopWaiting();
        }

        /// <summary>
        /// Starts from turns 1 to 7. An exchange whose source is this team removes that turn, and
        /// any other exchange adds its turn. For example, an exchange of turn 3 from this team and
        /// one of turn 2 from another team give 1, 2, 2, 4, 5, 6, 7 after sorting.
        /// </summary>
        private List<SimpleTurn> InitSimpleTurns(SqlDictionaryTurnExchange dicRound)
        {
            List<SimpleTurn> list = new List<SimpleTurn>();
            for (int i = 1; i <= 7; i++)
                list.Add(new SimpleTurn(i, default(Player_Type)));
            foreach (var pair in dicRound.Data)
            {
                if (pair.Value.IdTeamSource == Identifier.Instance.IdTeam)
                {
                    SimpleTurn delete = list.FirstOrDefault(item => item.Turn == pair.Value.Turn);
                    list.Remove(delete);
                    continue;
                }
                list.Add(new SimpleTurn((int)pair.Value.Turn, default(Player_Type)));
            }
            // Sorting relies on SimpleTurn's own ordering.
            list.Sort();
            return list;
        }

        /// <summary>
        /// Pairs each available turn with a stored registration whose Order equals the turn. A
        /// matched registration is taken out of the pool, so duplicate turns each get a separate
        /// one. A turn without a match gets a new record with Id 0 for this team. Registrations
        /// left in the pool are deleted on the server.
        /// </summary>
        private void InitSimpleDraftTurns(SqlDictionaryInfoDraftTeamPlayerType draftTurnsRegister)
        {
            ObservableCollection<SqlInfoDraftTeamPlayerType> turnsToRemove = new ObservableCollection<SqlInfoDraftTeamPlayerType>();
            draftTurnsRegister.Data.Values.ToList().ForEach(x => turnsToRemove.Add(x));
            // The old rows are dropped together with their handlers before the collection is
            // rebuilt.
            DraftSimpleTurns.Clear();
            foreach (SimpleTurn simpleTurn in AvalaibleDraftTurns)
            {
                DraftSimpleTurn draftSimpleTurn = new DraftSimpleTurn();
                DraftSimpleTurns.Add(draftSimpleTurn);
                var but = turnsToRemove.FirstOrDefault(obj => obj.Order == simpleTurn.Turn);
                if (but != null)
                {
                    draftSimpleTurn.View.Info = but;
                    turnsToRemove.Remove(but);
                }
                else
                    draftSimpleTurn.View.Info = new SqlInfoDraftTeamPlayerType() { Order = (byte)(simpleTurn.Turn), IdTeam = (uint)Identifier.Instance.IdTeam };
                draftSimpleTurn.View.PropertyChanged += new PropertyChangedEventHandler(_DraftTurn_PropertyChanged);
            }
            if (turnsToRemove.Count > 0)
            {
                DeleteInfoDraftTeamPlayerType delete = new DeleteInfoDraftTeamPlayerType();
                delete.DoWork(turnsToRemove.ToList(), this, Identifier.Instance.IdWorld);
            }
        }

        /// <summary>
        /// Saves a row when its PlayerType becomes non-null. An Id of 0 means the record has not
        /// been stored yet, so it is inserted. Otherwise it is updated.
        /// </summary>
        private void _DraftTurn_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "PlayerType":
                    DraftSimpleTurnView draftTurnView = sender as DraftSimpleTurnView;
                    if (draftTurnView.PlayerType != null)
                    {
                        LoadingManager.Instance.StartWaiting();
                        if (draftTurnView.Info.Id != 0)
                            updateInfoDraftTeamPlayerType.DoWork(draftTurnView.Info, this, Identifier.Instance.IdWorld);
                        else
                            insertInfoDraftTeamPlayerType.DoWork(draftTurnView.Info, draftTurnView.Info, Identifier.Instance.IdWorld);
                    }
                    break;
            }
        }

        /// <summary>
        /// Walks the ordered short list. Once the given player is found, its draft record is kept,
        /// and the following entry's record is taken on the next pass. When the player is last,
        /// joinNext stays null and nothing is swapped.
        /// </summary>
        public void SwapWithNext(SqlPlayerJoin player)
        {
            SqlInfoDraftTeamPlayer joinPrevious = null;
            SqlInfoDraftTeamPlayer joinNext = null;
            foreach (SqlPlayerJoin playerJoin in DraftData.OrderedShortList)
            {
                if (joinPrevious != null)
                {
                    joinNext = playerJoin.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlInfoDraftTeamPlayer)) as SqlInfoDraftTeamPlayer;
                    break;
                }
                if (playerJoin.Id == player.Id)
                    joinPrevious = playerJoin.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlInfoDraftTeamPlayer)) as SqlInfoDraftTeamPlayer;
            }
            if (joinNext != null)
                Swap(joinNext, joinPrevious);
        }

        /// <summary>
        /// Keeps the record of the entry just before the given player. When the player is first,
        /// joinPrevious stays null and nothing is swapped.
        /// </summary>
        public void SwapWithPrevious(SqlPlayerJoin player)
        {
            SqlInfoDraftTeamPlayer joinPrevious = null;
            SqlInfoDraftTeamPlayer joinNext = null;
            foreach (SqlPlayerJoin playerJoin in DraftData.OrderedShortList)
            {
                if (playerJoin.Id == player.Id)
                {
                    joinNext = playerJoin.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlInfoDraftTeamPlayer)) as SqlInfoDraftTeamPlayer;
                    break;
                }
                joinPrevious = playerJoin.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlInfoDraftTeamPlayer)) as SqlInfoDraftTeamPlayer;
            }
            if (joinPrevious != null)
                Swap(joinNext, joinPrevious);
        }

        /// <summary>
        /// Exchanges the Order values of the two records, so orders 3 and 4 become 4 and 3. Both
        /// records are sent in one update, and ShortList is raised so the ordered list is read
        /// again. previous.Order must have a value.
        /// </summary>
        private void Swap(SqlInfoDraftTeamPlayer previous, SqlInfoDraftTeamPlayer next)
        {
            byte tmpOrder = previous.Order.Value;
            previous.Order = next.Order;
            next.Order = tmpOrder;
            ObservableCollection<SqlInfoDraftTeamPlayer> team = new ObservableCollection<SqlInfoDraftTeamPlayer>();
            team.Add(previous);
            team.Add(next);
            LoadingManager.Instance.StartWaiting();
            updateInfoDraftTeamPlayers.DoWork(team.ToList(), this, Identifier.Instance.IdWorld);
            RaisePropertyChanged("ShortList");
        }    

        /// <summary>
        /// On success the record gets its new Id and is added to the shared registrations under
        /// that Id. Later changes to it then take the update path, and later rebuilds can match it.
        /// </summary>
        private void _InsertInfoDraftTeamPlayerTypeCompleted(object sender, InsertInfoDraftTeamPlayerTypeCompletedEventArgs e)
        {
            SqlInfoDraftTeamPlayerType intendedType = e.UserState as SqlInfoDraftTeamPlayerType;
            if(DBError.CheckDBResult(e, intendedType))
            {
                if (intendedType != null)
                {
                    intendedType.Id = e.Result.Id;
                    DraftData.TypePlayerChoosed.Data.Add(e.Result.Id, intendedType);
                }
                LoadingManager.Instance.StopWaiting();
            }
        }

        /// <summary>
        /// The loading indicator started in _DraftTurn_PropertyChanged is stopped when the result
        /// passes CheckDBResult.
        /// </summary>
        private void _UpdateInfoDraftTeamPlayerTypeCompleted(object sender, UpdateInfoDraftTeamPlayerTypeCompletedEventArgs e)
        {
            if (DBError.CheckDBResult(e, this))
            {
                LoadingManager.Instance.StopWaiting();
            }
        }

        /// <summary>
        /// The loading indicator started in Swap is stopped when the result passes CheckDBResult.
        /// </summary>
        private void _UpdateInfoDraftTeamPlayersCompleted(object sender, UpdateInfoDraftTeamPlayersCompletedEventArgs e)
        {
            if (DBError.CheckDBResult(e, this))
            {
                LoadingManager.Instance.StopWaiting();
            }
        }

        /// <summary>
        /// Seven placeholder rows, numbered 0 to 6, for the designer. No server call is made.
        /// </summary>
        private void InitSimpleDraftDesign()
        {
            for (int i = 0; i < 7; i++)
            {
                DraftSimpleTurn draftSimpleTurn = new DraftSimpleTurn();
                draftSimpleTurn.View.Turn = i;
                DraftSimpleTurns.Add(draftSimpleTurn);
            }
        }
    }
}
