/*
 * Builds and edits a team's roster and depth chart for display. UpdatePlayerList starts five
 * asynchronous loads (scouted players, the team's players, transfers, depth-chart slots and
 * favorite positions), plus a per-position player count when needed. Each handler sets its flag
 * and calls UpdateListIfAllCompleted, which turns every player into a RosterRow once all five have
 * arrived. Rows take their choice lists from the slot and favorite lists and the allowed positions
 * in _dicInfoAvailable, then are filtered by TypeRoster and split into position boxes. OrderChange
 * and FavoriteChange edit those lists in memory, swap out the player holding the chosen slot,
 * renumber and send the whole list back.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using System.Collections.ObjectModel;

using DataBaseLite;
using Server.Sql.Object;
using Server.Sql.Join;
using Server.Sql.Filter;
using Server.Sql;
using Client.Utils;
using Client.Utils.Abstract;
using Server.Tool;

namespace Client.DataView
{
    /// <summary>
    /// Liste les joueurs d'une équipe.
    /// </summary>
    public class RosterView : DataView
    {
        #region Members

        /// <summary>
        /// Completion flags for the five loads started by UpdatePlayerList. Each is reset to false
        /// there and set by its handler, and UpdateListIfAllCompleted builds rows only when all
        /// five are true. Once all are set, any later call of that method, including the one made
        /// by the per-position count handler, rebuilds the rows again.
        /// </summary>
        private bool bScoutCompleted;
        private bool bPlayerCompleted;
        private bool bTransfertCompleted;
        private bool bPlayerOrderCompleted;
        private bool bPlayerFavoriteCompleted;
        /// <summary>
        /// Player dictionary from the last CallbackPlayer, replaced on each load.
        /// UpdateListIfAllCompleted and KeepOnlyTitular read it through its Data map, keyed by
        /// player id.
        /// </summary>
        private SqlDictionaryPlayerJoin _playerDic;
        private uint _idTeam;
        /// <summary>
        /// Depth-chart entries of the team, one SqlInfoPlayerOrder per player, position and number.
        /// It stays null until the first successful order load. OrderChange, KeepOnlyTitular and
        /// SaveDepthChart edit and send this same list object.
        /// </summary>
        private List<SqlInfoPlayerOrder> _listSqlOrder;
        /// <summary>
        /// Favorite positions, converted on load from SqlInfoPlayerFavorite to SqlInfoPlayerOrder
        /// so that UpdateComboFavorite can build the same shape of choice list as the depth chart.
        /// SaveFavorite converts them back before sending.
        /// </summary>
        private List<SqlInfoPlayerOrder> _listSqlFavorite;
        private SqlDictionaryTransfert _transfertDic;

        /// <summary>
        /// Backing fields for the totals shown through the LocalizedFormatedString labels set up in
        /// the constructor. Each setter raises the property name those labels were given, so the
        /// labels refresh when a total changes.
        /// </summary>
        private int _TotalNumbers;
        private int _TotalDevelopment;
        private int _TotalStarter;
        private int _TotalEndSeason;
        private int _TotalOffers;

        /// <summary>
        /// Starts at -1 and is public and static, so one value is shared by every RosterView.
        /// </summary>
        public static long s_nextTeamToShow = -1;

        /// <summary>
        /// Nombre de places disponibles par poste (indexé par Player_Type).
        /// </summary>
        public static readonly int[] TypeQuantities = new int[] { 0, 2, 3, 1, 5, 3, 1, 3, 3, 4, 0, 4, 3, 3, 4, 2, 2, 1, 1 };

        /// <summary>
        /// One collection per depth-chart box, bound through the matching *_List properties.
        /// Positions with two boxes (WR, G, T, DT, DE, MLB, CB) are split across a List1 and List2
        /// pair by RefreshJobsPlayersList; every other box takes all players at its slot type.
        /// </summary>
        private ObservableCollection<RosterRow> QBList = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> HBList = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> FBList = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> TEList = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> WRList1 = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> WRList2 = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> CList = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> GList1 = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> GList2 = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> TList1 = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> TList2 = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> DTList1 = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> DTList2 = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> DEList1 = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> DEList2 = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> MLBList1 = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> MLBList2 = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> OLBList = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> CBList1 = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> CBList2 = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> FSList = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> SSList = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> PList = new ObservableCollection<RosterRow>();
        private ObservableCollection<RosterRow> KList = new ObservableCollection<RosterRow>();

        //Attention a les metres a jour en cas de modif!!!
        int totalQB = 200;
        /// <summary>
        /// Players per position in the league, copied into each row's Total by UpdateRow. Rows
        /// built before onSelectPlayerTypeCountCompleted replaces these show the starting 200, or
        /// 50 for P and K. UpdatePlayerList treats totalQB being 200 or 0 as a sign that the counts
        /// still have to be fetched, so a real QB count of exactly 200 or 0 makes it fetch them
        /// again on every load.
        /// </summary>
        int totalHB = 200;
        int totalFB = 200;
        int totalTE = 200;
        int totalWR = 200;
        int totalC = 200;
        int totalG = 200;
        int totalT = 200;
        int totalNT = 200;
        int totalDT = 200;
        int totalDE = 200;
        int totalMLB = 200;
        int totalOLB = 200;
        int totalCB = 200;
        int totalSS = 200;
        int totalFS = 200;
        int totalP = 50;
        int totalK = 50;
                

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
            JobLast,
        }

        private enum JtalteViase
        {
            JobDT,
            JobDE,
            JobMLB,
            JobOLB,
            JobCB,
            JobSS,
            JobFS,
            JobLast,
        }

        private enum JobSpecial
        {
            JobP,
            JobK,
            JobLast
        }

        #endregion Members

        #region Construction

        /// <summary>
        /// Constructeur.
        /// </summary>
        public RosterView()
        {

            // AvailableDisplay starts empty; Init or AddNumericChoice fills the display choices.
            // Each label gets a localization key, the placeholders to replace and, in the same
            // order, the names of the properties on this view that supply their values. These
            // names must stay equal to the strings the setters raise.
            AvailableDisplay = new ParameterLocalizedList<RosterDisplayType>();
            NewsNumbersLabel = new LocalizedFormatedString("NEWS_TEAM_SIZE_LABEl", new string[1] { "$C" }, this, new string[1] { "TotalNumbers" });
            NumbersLabel = new LocalizedFormatedString("TEAM_SIZE_LABEL", new string[3] { "$E", "$D", "$T" }, this, new string[3] { "TotalNumbers", "TotalDevelopment", "TotalStarter" });
            ContractEndsLabel = new LocalizedFormatedString("NEWS_CONTRATS_END_LABEl", new string[1] { "$E" }, this, new string[1] { "TotalEndSeason" });
            PendingTransferLabel = new LocalizedFormatedString("NEWS_PENDING_TRANSFERS_LABEl", new string[1] { "$E" }, this, new string[1] { "TotalOffers" });

            // Completion handlers are hooked only outside the designer. UpdatePlayerList later
            // replaces the three select objects with new ones and hooks those.
            // changeTitularDevelopment and savePlayerFavorite keep the handlers added here, and
            // saveDepthChart keeps them only until the first save replaces it.
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                selectTransfert.Completed += new EventHandler<SelectTransfertCompletedEventArgs>(SelectTransfertCompleted);
                changeTitularDevelopment.Completed += new EventHandler<ChangeTitularDevelopmentCompletedEventArgs>(ChangeTitularDevelopmentCompleted);
                selectInfoPlayerOrder.Completed +=new EventHandler<SelectInfoPlayerOrderCompletedEventArgs>(SelectInfoPlayerOrderCompleted);
                selectInfoPlayerFavorite.Completed += new EventHandler<SelectInfoPlayerFavoriteCompletedEventArgs>(SelectInfoPlayerFavoriteCompleted);
                saveDepthChart.Completed +=new EventHandler<SaveDepthChartCompletedEventArgs>(SaveDepthChartCompleted);
                savePlayerFavorite.Completed += new EventHandler<SavePlayerFavoriteCompletedEventArgs>(SaveFavoriteCompleted);
                
            }

            // Following Identifier's IdTeam keeps this view on the signed-in team, and the IdTeam
            // setter clears _rowList when the id changes. InitDepthChart must run before any row
            // is built, because UpdateComboOrder and UpdateComboFavorite index _dicInfoAvailable
            // by player type.
            Identifier.Instance.PropertyChanged+=new PropertyChangedEventHandler(Instance_PropertyChanged);
            InitDepthChart();
        }
        /// <summary>
        /// Offers two display modes: without characteristics and with letters. AddNumericChoice
        /// adds numeric as a third mode. Both methods clear the list first, so calling either again
        /// does not duplicate entries.
        /// </summary>
        public void Init()
        {
            AvailableDisplay.Clear();
            AvailableDisplay.Add(new ParameterLocalized(RosterDisplayType.WithOutCharacteristic));
            AvailableDisplay.Add(new ParameterLocalized(RosterDisplayType.LetterCharacteristic));
        }
        public void AddNumericChoice()
        {
            AvailableDisplay.Clear();
            AvailableDisplay.Add(new ParameterLocalized(RosterDisplayType.WithOutCharacteristic));
            AvailableDisplay.Add(new ParameterLocalized(RosterDisplayType.LetterCharacteristic));
            AvailableDisplay.Add(new ParameterLocalized(RosterDisplayType.NumericCharacteristic));
        }

        /// <summary>
        /// Initialise la liste des postes accessibles pour chaque poste.
        /// </summary>
        private void InitDepthChart()
        {
            // Rebuilt from scratch so that InitAvailableJob's Dictionary.Add, which throws on a
            // duplicate key, sees each position once. Every type from QB through P in enum order
            // gets a key, even one that the switch leaves with an empty list.
            _dicInfoAvailable = new Dictionary<Player_Type, List<Player_Type>>();
            for (Player_Type pt = Player_Type.QB; pt <= Player_Type.P; pt++)
            {
                InitAvailableJob(pt);
            }
        }

        /// <summary>
        /// Définit les postes sur lesquels un joueur du poste donné peut être placé.
        /// </summary>
        /// <param name="jobSource"></param>
        private void InitAvailableJob(Player_Type jobSource)
        {
            // The lists are not symmetric. A C, G or T may be offered TE, but a TE is not offered
            // C, G or T. A DT may be offered OLB, but an OLB is not offered DT. An NT is offered
            // DT, DE, MLB and OLB, but never NT. OrderChange also reads these lists to decide
            // whether a displaced player may take the mover's old slot.
            _dicInfoAvailable.Add(jobSource, new List<Player_Type>());
            switch (jobSource)
            {
                case Player_Type.QB:
                case Player_Type.HB:
                case Player_Type.FB:
                case Player_Type.WR:
                case Player_Type.TE:
                    _dicInfoAvailable[jobSource].Add(Player_Type.QB);
                    _dicInfoAvailable[jobSource].Add(Player_Type.HB);
                    _dicInfoAvailable[jobSource].Add(Player_Type.FB);
                    _dicInfoAvailable[jobSource].Add(Player_Type.WR);
                    _dicInfoAvailable[jobSource].Add(Player_Type.TE);
                    break;
                case Player_Type.C:
                case Player_Type.G:
                case Player_Type.T:
                    _dicInfoAvailable[jobSource].Add(Player_Type.G);
                    _dicInfoAvailable[jobSource].Add(Player_Type.C);
                    _dicInfoAvailable[jobSource].Add(Player_Type.T);
                    _dicInfoAvailable[jobSource].Add(Player_Type.TE);
                    break;
                case Player_Type.DT:
                case Player_Type.NT:
                case Player_Type.DE:
                    _dicInfoAvailable[jobSource].Add(Player_Type.DT);
                    _dicInfoAvailable[jobSource].Add(Player_Type.DE);
                    _dicInfoAvailable[jobSource].Add(Player_Type.MLB);
                    _dicInfoAvailable[jobSource].Add(Player_Type.OLB);
                    break;
                case Player_Type.OLB:
                case Player_Type.MLB:
                    _dicInfoAvailable[jobSource].Add(Player_Type.DE);
                    _dicInfoAvailable[jobSource].Add(Player_Type.MLB);
                    _dicInfoAvailable[jobSource].Add(Player_Type.OLB);
                    _dicInfoAvailable[jobSource].Add(Player_Type.SS);
                    break;
                case Player_Type.CB:
                case Player_Type.SS:
                case Player_Type.FS:
                    _dicInfoAvailable[jobSource].Add(Player_Type.CB);
                    _dicInfoAvailable[jobSource].Add(Player_Type.SS);
                    _dicInfoAvailable[jobSource].Add(Player_Type.FS);
                    _dicInfoAvailable[jobSource].Add(Player_Type.MLB);
                    _dicInfoAvailable[jobSource].Add(Player_Type.OLB);
                    break;
                case Player_Type.P:
                case Player_Type.K:
                    _dicInfoAvailable[jobSource].Add(Player_Type.K);
                    _dicInfoAvailable[jobSource].Add(Player_Type.P);
                    break;
            }
        }

        #endregion Construction     
        
        #region Properties

        /// <summary>
        /// Replacing a list raises its property name so that the bound control switches to the new
        /// collection. RefreshJobsPlayersList only clears and refills the existing collections, and
        /// ObservableCollection reports those changes itself.
        /// </summary>
        public ObservableCollection<RosterRow> QB_List
        {
            get { return QBList; }
            set
            {
                QBList = value;
                RaisePropertyChanged("QB_List");
            }
        }

        public ObservableCollection<RosterRow> HB_List
        {
            get { return HBList; }
            set
            {
                HBList = value;
                RaisePropertyChanged("HB_List");
            }
        }

        public ObservableCollection<RosterRow> FB_List
        {
            get { return FBList; }
            set
            {
                FBList = value;
                RaisePropertyChanged("FB_List");
            }
        }

        public ObservableCollection<RosterRow> TE_List
        {
            get { return TEList; }
            set 
            { 
                TEList = value;
                RaisePropertyChanged("TE_List");
            }
        }

        public ObservableCollection<RosterRow> WR_List1
        {
            get { return WRList1; }
            set 
            { 
                WRList1 = value;
                RaisePropertyChanged("WR_List1");
            }
        }

        public ObservableCollection<RosterRow> WR_List2
        {
            get { return WRList2; }
            set 
            { 
                WRList2 = value;
                RaisePropertyChanged("WR_List2");
            }
        }

        public ObservableCollection<RosterRow> C_List
        {
            get { return CList; }
            set 
            { 
                CList = value;
                RaisePropertyChanged("C_List");
            }
        }

        public ObservableCollection<RosterRow> G_List1
        {
            get { return GList1; }
            set 
            { 
                GList1 = value;
                RaisePropertyChanged("G_List1");
            }
        }

        public ObservableCollection<RosterRow> G_List2
        {
            get { return GList2; }
            set 
            { 
                GList2 = value;
                RaisePropertyChanged("G_List2");
            }
        }

        public ObservableCollection<RosterRow> T_List1
        {
            get { return TList1; }
            set 
            { 
                TList1 = value;
                RaisePropertyChanged("T_List1");
            }
        }

        public ObservableCollection<RosterRow> T_List2
        {
            get { return TList2; }
            set 
            { 
                TList2 = value;
                RaisePropertyChanged("T_List2");
            }
        }

        public ObservableCollection<RosterRow> DT_List1
        {
            get { return DTList1; }
            set 
            { 
                DTList1 = value;
                RaisePropertyChanged("DT_List1");
            }
        }

        public ObservableCollection<RosterRow> DT_List2
        {
            get { return DTList2; }
            set 
            { 
                DTList2 = value;
                RaisePropertyChanged("DT_List2");
            }
        }

        public ObservableCollection<RosterRow> DE_List1
        {
            get { return DEList1; }
            set 
            { 
                DEList1 = value;
                RaisePropertyChanged("DE_List1");
            }
        }

        public ObservableCollection<RosterRow> DE_List2
        {
            get { return DEList2; }
            set 
            { 
                DEList2 = value;
                RaisePropertyChanged("DE_List2");
            }
        }

        public ObservableCollection<RosterRow> MLB_List1
        {
            get { return MLBList1; }
            set 
            { 
                MLBList1 = value;
                RaisePropertyChanged("MLB_List1");
            }
        }

        public ObservableCollection<RosterRow> MLB_List2
        {
            get { return MLBList2; }
            set 
            { 
                MLBList2 = value;
                RaisePropertyChanged("MLB_List2");
            }
        }

        public ObservableCollection<RosterRow> OLB_List
        {
            get { return OLBList; }
            set 
            { 
                OLBList = value;
                RaisePropertyChanged("OLB_List");
            }
        }

        public ObservableCollection<RosterRow> CB_List1
        {
            get { return CBList1; }
            set 
            { 
                CBList1 = value;
                RaisePropertyChanged("CB_List1");
            }
        }

        public ObservableCollection<RosterRow> CB_List2
        {
            get { return CBList2; }
            set 
            { 
                CBList2 = value;
                RaisePropertyChanged("CB_List2");
            }
        }

        public ObservableCollection<RosterRow> FS_List
        {
            get { return FSList; }
            set 
            { 
                FSList = value;
                RaisePropertyChanged("FS_List");
            }
        }

        public ObservableCollection<RosterRow> SS_List
        {
            get { return SSList; }
            set 
            { 
                SSList = value;
                RaisePropertyChanged("SS_List");
            }
        }

        public ObservableCollection<RosterRow> P_List
        {
            get { return PList; }
            set 
            { 
                PList = value;
                RaisePropertyChanged("P_List");
            }
        }

        public ObservableCollection<RosterRow> K_List
        {
            get { return KList; }
            set 
            { 
                KList = value;
                RaisePropertyChanged("K_List");
            }
        }
          /// <summary>
        /// Obtient ou définit le lien vers le composant commun.
        /// </summary>
        public CommonView CommonView
        {
            get { return _commonView; }
            set { _commonView = value; }
        }

        /// <summary>
        /// Obtient ou définit le lien vers le composant des info-bulles.
        /// </summary>
        public ToolTipView ToolTipView
        {
            get { return _toolTipView; }
            set { _toolTipView = value; }
        }

        /// <summary>
        /// Obtient ou définit l'identifiant de l'équipe.
        /// </summary>
        public uint IdTeam
        {
            get { return _idTeam; }
            set 
            {
                // A new team id drops the rows built for the previous team, but the rows are
                // rebuilt only when UpdatePlayerList runs again. The event is raised even when the
                // value is unchanged.
                if (_idTeam != value)
                {
                    _rowList.Clear();                    
                }
                _idTeam = value;
                RaisePropertyChanged("IdTeam");
            }
        }

        /// <summary>
        /// Set by SelectTransfertCompleted. While it is null, the offer and status helpers below
        /// return null, 0 or IsAvailable.
        /// </summary>
        public SqlDictionaryTransfert TransfertDic
        {
            get { return _transfertDic; }
            set 
            { 
                _transfertDic = value;
                RaisePropertyChanged("TransfertDic");
            }
        }

        /// <summary>
        /// Obtient la liste des lignes du tableau.
        /// </summary>
        public ObservableCollection<RosterRow> RosterRowList
        {
            get { return _rosterRowList; }
            set
            {
                _rosterRowList = value;
                RaisePropertyChanged("RosterRowList");
            }
        }

        /// <summary>
        /// Obtient ou définit le nombre de joueurs dans l'effectif.
        /// </summary>
        public int TotalNumbers
        {
            get { return _TotalNumbers; }
            set 
            { 
                _TotalNumbers = value;
                RaisePropertyChanged("TotalNumbers");
            }
        }

        /// <summary>
        /// Obtient ou définit le nombre de joueurs à développer.
        /// </summary>
        public int TotalDevelopment
        {
            get { return _TotalDevelopment; }
            set 
            { 
                _TotalDevelopment = value;
                RaisePropertyChanged("TotalDevelopment");
            }
        }

        /// <summary>
        /// Obtient ou définit le nombre de joueurs titularisés.
        /// </summary>
        public int TotalStarter
        {
            get { return _TotalStarter; }
            set 
            { 
                _TotalStarter = value;
                RaisePropertyChanged("TotalStarter");
            }
        }

        /// <summary>
        /// Obtient ou définit le nombre de joueurs en fin de contrat.
        /// </summary>
        public int TotalEndSeason
        {
            get { return _TotalEndSeason; }
            set 
            { 
                _TotalEndSeason = value;
                RaisePropertyChanged("TotalEndSeason");
            }
        }

        /// <summary>
        /// Number of transfers with IsOffer set whose IdTeam is this team. UpdateListIfAllCompleted
        /// fills it from GetTeamOfferCount after every row is built.
        /// </summary>
        public int TotalOffers
        {
            get { return _TotalOffers; }
            set 
            { 
                _TotalOffers = value;
                RaisePropertyChanged("TotalOffers");
            }
        }

        /// <summary>
        /// L'objet regroupant les informations pour l'affichage du nombre total de joueurs.
        /// </summary>
        public LocalizedFormatedString NumbersLabel { get; private set; }
        public LocalizedFormatedString NewsNumbersLabel { get; private set; }
        

        /// <summary>
        /// L'objet regroupant les informations pour l'affichage du nombre total de joueurs en fin de contrat.
        /// </summary>
        public LocalizedFormatedString ContractEndsLabel { get; private set; }

        public LocalizedFormatedString PendingTransferLabel { get; private set; }
        public ParameterLocalizedList<RosterDisplayType> AvailableDisplay { get; private set; }
        private RosterDisplayType m_DisplayConstraint;
        private PlayerCarac.DisplayType m_DisplayConstraintConverted;

        public RosterDisplayType DisplayConstraint
        {
            get
            {
                return m_DisplayConstraint;
            }
            set
            {
                // Only a real change raises the event and runs ManageDisplayConstraint. That
                // method maps the roster mode onto the PlayerCarac display type held in
                // DisplayConstraintConverted.
                if (m_DisplayConstraint != value)
                {
                    m_DisplayConstraint = value;
                    RaisePropertyChanged("DisplayConstraint");
                    ManageDisplayConstraint();
                }
            }
        }
        public PlayerCarac.DisplayType DisplayConstraintConverted
        {
            get
            {
                return m_DisplayConstraintConverted;
            }
            set
            {
                if (m_DisplayConstraintConverted != value)
                {
                    m_DisplayConstraintConverted = value;
                    RaisePropertyChanged("DisplayConstraintConverted");
                }
            }
        }

        private LocalizedString _jobMainCharac = new LocalizedString("", false);
        public LocalizedString JobMainCharac
        {
            get { return _jobMainCharac; }
            set
            {
                _jobMainCharac = value;
                RaisePropertyChanged("JobMainCharac");
            }
        }

        /// <summary>
        /// Pairs a position with the rows of players whose own type is that position. FilterRowList
        /// builds one per position of the unit being shown.
        /// </summary>
        public class JobInfo: AbstractNotityPropertyChanged
        {
            public Player_Type PlayerType { get; set; }
            public List<RosterRow> PlayersList { get; set; }
        }

        private uint _rosterDayLeft;
        public uint RosterDayLeft
        {
            set
            {
                _rosterDayLeft = value;
                RaisePropertyChanged("RosterDayLeft");
            }
            get { return _rosterDayLeft; }
        }

        private uint _rosterCaracDayLeft;
        public uint RosterCaracDayLeft
        {
            set
            {
                _rosterCaracDayLeft = value;
                RaisePropertyChanged("RosterCaracDayLeft");
            }
            get { return _rosterCaracDayLeft; }
        }

        private ObservableCollection<RosterRow> _jobInfoList = new ObservableCollection<RosterRow>();
        public ObservableCollection<RosterRow> JobInfoList
        {
            get { return _jobInfoList; }
            set
            {
                _jobInfoList = value;
                RaisePropertyChanged("JobInfoList");
            }
        }

        /// <summary>
        /// Request objects for the server calls. The three select objects are replaced on every
        /// UpdatePlayerList, and saveDepthChart on every SaveDepthChart. Each new object gets its
        /// own Completed handler, so the handler is not added twice to the same object.
        /// </summary>
        DataBaseLite.SelectTransfert selectTransfert = new DataBaseLite.SelectTransfert();
        DataBaseLite.ChangeTitularDevelopment changeTitularDevelopment = new DataBaseLite.ChangeTitularDevelopment();
        DataBaseLite.SelectInfoPlayerOrder selectInfoPlayerOrder = new DataBaseLite.SelectInfoPlayerOrder();
        DataBaseLite.SelectInfoPlayerFavorite selectInfoPlayerFavorite = new DataBaseLite.SelectInfoPlayerFavorite();
        DataBaseLite.SaveDepthChart saveDepthChart = new DataBaseLite.SaveDepthChart();
        DataBaseLite.SavePlayerFavorite savePlayerFavorite = new DataBaseLite.SavePlayerFavorite();

        /// <summary>
        /// Maps a player's own position to the positions he may be given in the depth chart and in
        /// favorites; filled by InitDepthChart.
        /// </summary>
        private Dictionary<Player_Type, List<Player_Type>> _dicInfoAvailable;

        CommonView _commonView = CommonView.Instance;
        ToolTipView _toolTipView = ToolTipView.Instance;

        /// <summary>
        /// La liste des lignes du tableau.
        /// </summary>
        private ObservableCollection<RosterRow> _rosterRowList = new ObservableCollection<RosterRow>();
        /// <summary>
        /// Every row of the team, as built by UpdateListIfAllCompleted. RosterRowList holds only
        /// the subset FilterRowList picks, and RefreshJobsPlayersList splits _rowList into the
        /// position boxes.
        /// </summary>
        private List<RosterRow> _rowList = new List<RosterRow>();
        
        #endregion Properties
        private int typeRoster;
        /// <summary>
        /// Picks the group UpdateListIfAllCompleted filters for: 1 offensive, 2 defensive, 3
        /// special, 4 the whole roster ordered by salary. Any other value leaves RosterRowList as
        /// it was.
        /// </summary>
        public int TypeRoster
        {
            get { return typeRoster; }
            set { typeRoster = value; }
        }
        private void onSelectPlayerTypeCountCompleted(Object sender, GetPlayerTypeNumberCompletedEventArgs e){
            // On error the counts keep their starting values. On success UpdateListIfAllCompleted
            // is called: if the rows were built before this result came in, they are rebuilt with
            // the real totals, and if a load is still pending, the call returns at once.
            if (e.Error != null)
                return;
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
            UpdateListIfAllCompleted();
            
        }
        /// <summary>
        /// Every box is cleared first, so repeated calls do not duplicate rows. Rows are placed by
        /// their selected depth-chart slot, not by the player's own position. Rows with no slot
        /// (type 0), and rows whose slot type has no case below, land in no box.
        /// </summary>
        public void RefreshJobsPlayersList()
        {
            QB_List.Clear();
            HB_List.Clear();
            FB_List.Clear();
            TE_List.Clear();
            WR_List1.Clear();
            WR_List2.Clear();
            C_List.Clear();
            G_List1.Clear();
            G_List2.Clear();
            T_List1.Clear();
            T_List2.Clear();
            DT_List1.Clear();
            DT_List2.Clear();
            DE_List1.Clear();
            DE_List2.Clear();
            MLB_List1.Clear();
            MLB_List2.Clear();
            OLB_List.Clear();
            CB_List1.Clear();
            CB_List2.Clear();
            FS_List.Clear();
            SS_List.Clear();
            P_List.Clear();
            K_List.Clear();

            // For two-box positions a row goes to List2 only when List2 is shorter, so rows
            // alternate. With three WR rows a, b and c, a goes to List1 (0 < 0 is false), b to
            // List2 (0 < 1) and c to List1 (1 < 1 is false). Rows arrive in _rowList order: by
            // player type after a build, or by salary after an Undefined filter.
            foreach (RosterRow rr in _rowList)
            {
                switch(rr.JobSelected.IdPlayerType)
                {

                    case (uint)Player_Type.QB:
                        QB_List.Add(rr);
                        break;
                    case (uint)Player_Type.HB:
                        HB_List.Add(rr);
                        break;
                    case (uint)Player_Type.FB:
                        FB_List.Add(rr);
                        break;
                    case (uint)Player_Type.TE:
                        TE_List.Add(rr);
                        break;
                    case (uint)Player_Type.WR:
                        (WR_List2.Count < WR_List1.Count ? WR_List2 : WR_List1).Add(rr);
                        break;
                    case (uint)Player_Type.C:
                        C_List.Add(rr);
                        break;
                    case (uint)Player_Type.G:
                        (G_List2.Count < G_List1.Count ? G_List2 : G_List1).Add(rr);
                        break;
                    case (uint)Player_Type.T:
                        (T_List2.Count < T_List1.Count ? T_List2 : T_List1).Add(rr);
                        break;                    
                    case (uint)Player_Type.DT:
                        (DT_List2.Count < DT_List1.Count ? DT_List2 : DT_List1).Add(rr);
                        break;
                    case (uint)Player_Type.DE:
                        (DE_List2.Count < DE_List1.Count ? DE_List2 : DE_List1).Add(rr);
                        break;
                    case (uint)Player_Type.MLB:
                        (MLB_List2.Count < MLB_List1.Count ? MLB_List2 : MLB_List1).Add(rr);
                        break;
                    case (uint)Player_Type.OLB:
                        OLB_List.Add(rr);
                        break;
                    case (uint)Player_Type.CB:
                        (CB_List2.Count < CB_List1.Count ? CB_List2 : CB_List1).Add(rr);
                        break;
                    case (uint)Player_Type.SS:
                        SS_List.Add(rr);
                        break;
                    case (uint)Player_Type.FS:
                        FS_List.Add(rr);
                        break;
                    case (uint)Player_Type.P:
                        P_List.Add(rr);
                        break;
                    case (uint)Player_Type.K:
                        K_List.Add(rr);
                        break;
                }
            }
        }
        #region Methods
        /// <summary>
        /// Refills RosterRowList for one group. OFFENSIVE, DEFENSIVE and SPECIAL list the whole unit,
        /// the position groups list players whose selected slot is in the named positions, and the
        /// PRACTICE_* groups list players with no slot.
        /// </summary>
        public void FilterRowList(TypeGameGroup typeGameGroup)
        {
            RosterRowList.Clear();
            if (typeGameGroup == TypeGameGroup.Undefined)
            {
                // Undefined is ordered by annual salary, highest first, and the order is kept in
                // _rowList. The Count < 8 test below therefore keeps the best-paid offensive
                // players.
                _rowList = _rowList.OrderByDescending(row => row.salary).ToList();
            }
            foreach (RosterRow rr in _rowList)
            {
                // The switch tests the player's own type, so a defensive player placed at an
                // offensive slot never appears under QB, RB, CGT or WRTE. For Undefined, an
                // offensive player is taken while fewer than eight rows of any unit have been
                // added so far. Defensive and special players are taken only when their Pastille
                // is the OrangeRed or Gold brush, compared by reference with the shared Brushes
                // values.
                switch (rr.Player.IdPlayerType)
                {
                    case Player_Type.QB:
                    case Player_Type.HB:
                    case Player_Type.FB:
                    case Player_Type.TE:
                    case Player_Type.WR:
                    case Player_Type.C:
                    case Player_Type.G:
                    case Player_Type.T:
                        // A JobSelected type of 0 is the untreated choice that UpdateComboOrder
                        // puts first. The PRACTICE_* groups therefore list the unit's players who
                        // hold no depth-chart slot.
                        if (typeGameGroup == TypeGameGroup.OFFENSIVE 
                            || (typeGameGroup == TypeGameGroup.QB && rr.JobSelected.IdPlayerType==(uint)Player_Type.QB)
                            || (typeGameGroup == TypeGameGroup.RB && (rr.JobSelected.IdPlayerType == (uint)Player_Type.HB || rr.JobSelected.IdPlayerType == (uint)Player_Type.FB))
                            || (typeGameGroup == TypeGameGroup.CGT && (rr.JobSelected.IdPlayerType == (uint)Player_Type.C || rr.JobSelected.IdPlayerType == (uint)Player_Type.G || rr.JobSelected.IdPlayerType == (uint)Player_Type.T))
                            || (typeGameGroup == TypeGameGroup.WRTE && (rr.JobSelected.IdPlayerType == (uint)Player_Type.WR || rr.JobSelected.IdPlayerType == (uint)Player_Type.TE))
                            || (typeGameGroup == TypeGameGroup.PRACTICE_OFF && rr.JobSelected.IdPlayerType == 0)
                            || (typeGameGroup==TypeGameGroup.Undefined && RosterRowList.Count < 8))
                        {
                            RosterRowList.Add(rr);
                        }
                        break;
                    case Player_Type.DT:
                    case Player_Type.NT:
                    case Player_Type.DE:
                    case Player_Type.MLB:
                    case Player_Type.OLB:
                    case Player_Type.CB:
                    case Player_Type.SS:
                    case Player_Type.FS:
                        if (typeGameGroup == TypeGameGroup.DEFENSIVE 
                            || (typeGameGroup == TypeGameGroup.DTDE && (rr.JobSelected.IdPlayerType == (uint)Player_Type.DT || rr.JobSelected.IdPlayerType == (uint)Player_Type.DE))
                            || (typeGameGroup == TypeGameGroup.MLB && (rr.JobSelected.IdPlayerType == (uint)Player_Type.MLB || rr.JobSelected.IdPlayerType == (uint)Player_Type.OLB))
                            || (typeGameGroup == TypeGameGroup.CB && (rr.JobSelected.IdPlayerType == (uint)Player_Type.CB || rr.JobSelected.IdPlayerType == (uint)Player_Type.SS || rr.JobSelected.IdPlayerType == (uint)Player_Type.FS))
                            || (typeGameGroup == TypeGameGroup.PRACTICE_DEF && rr.JobSelected.IdPlayerType == 0)
                            || (typeGameGroup == TypeGameGroup.Undefined && (rr.Pastille == Brushes.OrangeRed || rr.Pastille == Brushes.Gold)))
                        {
                            RosterRowList.Add(rr);
                        }
                        break;
                    case Player_Type.P:
                    case Player_Type.K:
                        if ( typeGameGroup == TypeGameGroup.SPECIAL
                            || (typeGameGroup==TypeGameGroup.P && rr.JobSelected.IdPlayerType==(uint) Player_Type.P)
                            ||(typeGameGroup==TypeGameGroup.K && rr.JobSelected.IdPlayerType==(uint) Player_Type.K)
                            || (typeGameGroup == TypeGameGroup.PRACTICE_SPE && rr.JobSelected.IdPlayerType == 0)
                            ||( typeGameGroup == TypeGameGroup.Undefined && (rr.Pastille == Brushes.OrangeRed || rr.Pastille == Brushes.Gold)))
                        {
                            RosterRowList.Add(rr);  
                        }
                        break;
                }               
            }
            {
                // JobInfo groups are made only for the three whole units, each holding the rows
                // whose own player type is that position. For every other group the list stays
                // empty and the loop below does nothing. The groups are filled from _rowList, not
                // from the filtered RosterRowList.
                ObservableCollection<JobInfo> jobInfoList = new ObservableCollection<JobInfo>();
                switch (typeGameGroup)
                {
                    case TypeGameGroup.OFFENSIVE:
                        jobInfoList.Add(new JobInfo { PlayerType = Player_Type.QB, PlayersList = new List<RosterRow>() });
                        jobInfoList.Add(new JobInfo { PlayerType = Player_Type.HB, PlayersList = new List<RosterRow>() });
                        jobInfoList.Add(new JobInfo { PlayerType = Player_Type.FB, PlayersList = new List<RosterRow>() });
                        jobInfoList.Add(new JobInfo { PlayerType = Player_Type.WR, PlayersList = new List<RosterRow>() });
                        jobInfoList.Add(new JobInfo { PlayerType = Player_Type.TE, PlayersList = new List<RosterRow>() });
                        jobInfoList.Add(new JobInfo { PlayerType = Player_Type.C, PlayersList = new List<RosterRow>() });
                        jobInfoList.Add(new JobInfo { PlayerType = Player_Type.G, PlayersList = new List<RosterRow>() });
                        jobInfoList.Add(new JobInfo { PlayerType = Player_Type.T, PlayersList = new List<RosterRow>() });
                        break;
                    case TypeGameGroup.DEFENSIVE:
                        jobInfoList.Add(new JobInfo { PlayerType = Player_Type.DT, PlayersList = new List<RosterRow>() });
                        jobInfoList.Add(new JobInfo { PlayerType = Player_Type.DE, PlayersList = new List<RosterRow>() });
                        jobInfoList.Add(new JobInfo { PlayerType = Player_Type.OLB, PlayersList = new List<RosterRow>() });
                        jobInfoList.Add(new JobInfo { PlayerType = Player_Type.MLB, PlayersList = new List<RosterRow>() });
                        jobInfoList.Add(new JobInfo { PlayerType = Player_Type.CB, PlayersList = new List<RosterRow>() });
                        jobInfoList.Add(new JobInfo { PlayerType = Player_Type.SS, PlayersList = new List<RosterRow>() });
                        jobInfoList.Add(new JobInfo { PlayerType = Player_Type.FS, PlayersList = new List<RosterRow>() });
                        break;
                    case TypeGameGroup.SPECIAL:
                        jobInfoList.Add(new JobInfo { PlayerType = Player_Type.P, PlayersList = new List<RosterRow>() });
                        jobInfoList.Add(new JobInfo { PlayerType = Player_Type.K, PlayersList = new List<RosterRow>() });
                        break;
                }

                foreach (JobInfo ji in jobInfoList)
                {
                    ji.PlayersList = _rowList.Where(item => item.Player.IdPlayerType == ji.PlayerType).ToList();
                }
            }            
        }

        /// <summary>
        /// Met à jour la ligne avec les informations du joueur.
        /// Retourne false si le contrat du joueur est terminé.
        /// </summary>
        /// <param name="rosterRow"></param>
        /// <param name="playerJoin"></param>
        private bool UpdateRow(RosterRow rosterRow, SqlPlayerJoin playerJoin)
        {
            // Joined objects are picked by exact runtime type, so the first SqlContract,
            // SqlTransfert, injury and suspension in SqlObjectJoin are used, and a subclass of
            // those types is not matched. A missing contract gives an empty end season and salary
            // text, a salary of 0 and HasContract false; OrderChange uses HasContract to refuse
            // depth-chart changes.
            SqlContract contractJoin = playerJoin.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlContract)) as SqlContract;
            string endContract = contractJoin == null ? "" : contractJoin.EndSeason.ToString();

            
            // The custom format groups the digits by threes separated by spaces, and " $" is
            // appended after the number.
            string annualSalary = contractJoin == null ? "" : string.Format("{0:### ### ###}", contractJoin.AnnualSalary) + " $";

            SqlTransfert transfertJoin = playerJoin.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlTransfert)) as SqlTransfert;
            SqlPlayerInjury injuryJoin = playerJoin.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlPlayerInjury)) as SqlPlayerInjury;
            SqlPlayerSuspension suspensionJoin = playerJoin.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlPlayerSuspension)) as SqlPlayerSuspension;

            // Mental characteristics are known for the signed-in team's own players and for
            // players the scout list marks as scouted. This is why the scout load must finish
            // before rows are built.
            playerJoin.MentalKnown = ((Identifier.Instance.IdTeam == playerJoin.IdTeam) || ScoutListCommon.Instance.IsScouted(playerJoin.Id));

            rosterRow.Player = playerJoin;
            rosterRow.Player = playerJoin;
            // A Titular value of 1 shows the TITULAR group and any other value shows DEVELOPMENT.
            // UpdateNumbers counts starters with the same Titular == 1 test.
            rosterRow.Group = playerJoin.Titular == 1 ? new LocalizedString(TypeGroup.TITULAR.ToString(), false) : new LocalizedString(TypeGroup.DEVELOPMENT.ToString(), false);
            rosterRow.EndContract = endContract;
            rosterRow.AnnualSalary = annualSalary;

            // The raw salary is kept apart from the formatted text so that sorting the whole roster (Undefined) works
            // on numbers.
            rosterRow.salary = (contractJoin == null ? 0u : contractJoin.AnnualSalary);

            rosterRow.Proposition = transfertJoin;
            rosterRow.Injury = injuryJoin;
            rosterRow.Suspension = suspensionJoin;
            rosterRow.CanSwitchGroup = true;
            rosterRow.HasContract = (contractJoin != null);

            
            // Total comes from the league count for the player's own position, so rows built
            // before the count arrives carry 200, or 50 for P and K.
            switch (playerJoin.PlayerType)
            {
                case Player_Type.QB:
                    {
                        rosterRow.Total = totalQB;
                        break;
                    }
                case Player_Type.HB:
                    {
                        rosterRow.Total = totalHB;
                        break;
                    }
                case Player_Type.FB:
                    {
                        rosterRow.Total = totalFB;
                        break;
                    }
                case Player_Type.TE:
                    {
                        rosterRow.Total = totalTE;
                        break;
                    }
                case Player_Type.WR:
                    {
                        rosterRow.Total = totalWR;
                        break;
                    }
                case Player_Type.C:
                    {
                        rosterRow.Total = totalC;
                        break;
                    }
                case Player_Type.G:
                    {
                        rosterRow.Total = totalG;
                        break;
                    }
                case Player_Type.T:
                    {
                        rosterRow.Total = totalT;
                        break;
                    }
                case Player_Type.NT:
                    {
                        rosterRow.Total = totalNT;
                        break;
                    }
                case Player_Type.DT:
                    {
                        rosterRow.Total = totalDT;
                        break;
                    }
                case Player_Type.DE:
                    {
                        rosterRow.Total = totalDE;
                        break;
                    }
                case Player_Type.MLB:
                    {
                        rosterRow.Total = totalMLB;
                        break;
                    }
                case Player_Type.OLB:
                    {
                        rosterRow.Total = totalOLB;
                        break;
                    }
                case Player_Type.CB:
                    {
                        rosterRow.Total = totalCB;
                        break;
                    }
                case Player_Type.SS:
                    {
                        rosterRow.Total = totalSS;
                        break;
                    }
                case Player_Type.FS:
                    {
                        rosterRow.Total = totalFS;
                        break;
                    }
                case Player_Type.P:
                    {
                        rosterRow.Total = totalP;
                        break;
                    }
                case Player_Type.K:
                    {
                        rosterRow.Total = totalK;
                        break;
                    }
            }

            // Only a contract that ended before the current season returns false; a contract
            // ending this season still returns true. UpdateListIfAllCompleted turns false into the
            // CONTRACT_OVER message, while UpdateOnePlayer ignores the result.
            if (contractJoin != null && contractJoin.EndSeason < Identifier.Instance.Season)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Met à jour la liste des places de la feuille de match proposées au joueur.
        /// </summary>
        /// <param name="rosterRow"></param>
        /// <param name="playerJoin"></param>
        private void UpdateComboOrder(RosterRow rosterRow, SqlPlayerJoin playerJoin)
        {
            //Search if player had a quality assign to him
            SqlInfoPlayerOrder matchingSqlOrder = _listSqlOrder.FirstOrDefault(item => item.IdPlayer == playerJoin.Id);

            //Retrieve list of job available for this player type        
            List<Player_Type> matchingAvailable = _dicInfoAvailable[(Player_Type)playerJoin.IdPlayerType];

            //Prepare list binded.
            ObservableCollection<SqlInfoPlayerOrder> availableOrder = new ObservableCollection<SqlInfoPlayerOrder>();
            // Each choice is a new SqlInfoPlayerOrder that carries this player's id with some
            // slot's type and number, so picking it means "put this player there". OrderChange
            // then swaps out whoever held that slot. The first choice, type 0 and number 0, is the
            // untreated entry, selected when the player has no slot.
            SqlInfoPlayerOrder currentSelected = null;

            SqlInfoPlayerOrder untreatedSelected = new SqlInfoPlayerOrder() { IdPlayer = playerJoin.Id, IdPlayerType = 0, Number = 0 };
            availableOrder.Add(untreatedSelected);

            // For the position the player already holds, the choices are his own entry and the
            // other players' entries, with no free slot added. For each other allowed position,
            // every taken slot is offered, plus number count+1 while the count is below
            // TypeQuantities. Example: with a limit of 3 and players A at 1 and B at 2, a third
            // player sees 1, 2 and 3, while A sees only 1 and 2.
            foreach (Player_Type pt in matchingAvailable)
            {
                if (matchingSqlOrder != null && ((uint)pt) == matchingSqlOrder.IdPlayerType)
                {
                    currentSelected = new SqlInfoPlayerOrder() { IdPlayer = playerJoin.Id, IdPlayerType = (uint)pt, Number = matchingSqlOrder.Number };
                    availableOrder.Add(currentSelected);
                    //Ajoute les autres.
                    List<SqlInfoPlayerOrder> others = _listSqlOrder.Where(item => item.IdPlayerType == (uint)pt && item.IdPlayer != playerJoin.Id).ToList();

                    foreach (SqlInfoPlayerOrder item in others)
                    {
                        SqlInfoPlayerOrder toPush = new SqlInfoPlayerOrder() { IdPlayer = playerJoin.Id, IdPlayerType = item.IdPlayerType, Number = item.Number };
                        availableOrder.Add(toPush);
                    }           
                    //fin ajout des autres
                }
                else
                {
                    List<SqlInfoPlayerOrder> others = _listSqlOrder.Where(item => item.IdPlayerType == (uint)pt).ToList();
                    foreach (SqlInfoPlayerOrder item in others)
                    {
                        SqlInfoPlayerOrder toPush = new SqlInfoPlayerOrder() { IdPlayer = playerJoin.Id, IdPlayerType = item.IdPlayerType, Number = item.Number };
                        availableOrder.Add(toPush);
                    }

                    // TypeQuantities is indexed by the position's enum value. A limit of 0 means
                    // that no free slot is offered at that position.
                    if (others.Count < TypeQuantities[(int)pt])
                    {
                        SqlInfoPlayerOrder toPush = new SqlInfoPlayerOrder() { IdPlayer = playerJoin.Id, IdPlayerType = (uint)pt, Number = others.Count + 1 };
                        availableOrder.Add(toPush);
                    }
                }
            }
            rosterRow.JobChoice = availableOrder;
            // currentSelected is set only when the player's saved slot is at a position in his
            // allowed list. A saved slot outside that list leaves the untreated entry selected.
            rosterRow.JobSelected = (currentSelected!=null?currentSelected:untreatedSelected);
        }

        /// <summary>
        /// Met à jour la liste des postes favoris proposés au joueur.
        /// </summary>
        /// <param name="rosterRow"></param>
        /// <param name="playerJoin"></param>
        private void UpdateComboFavorite(RosterRow rosterRow, SqlPlayerJoin playerJoin)
        {
            //Search if player had a quality assign to him
            SqlInfoPlayerOrder matchingSqlOrder = _listSqlFavorite.FirstOrDefault(item => item.IdPlayer == playerJoin.Id);
            //Retrieve list of job available for this player type        
            List<Player_Type> matchingAvailable = _dicInfoAvailable[(Player_Type)playerJoin.IdPlayerType];

            //Prepare list binded.
            ObservableCollection<SqlInfoPlayerOrder> availableOrder = new ObservableCollection<SqlInfoPlayerOrder>();
            // Same construction as UpdateComboOrder, run on _listSqlFavorite and written to
            // FavoriteChoice and FavoriteSelected. The TypeQuantities limits apply to favorites
            // too, so a change to the choice rules usually belongs in both methods.
            SqlInfoPlayerOrder currentSelected = null;

            SqlInfoPlayerOrder untreatedSelected = new SqlInfoPlayerOrder() { IdPlayer = playerJoin.Id, IdPlayerType = 0, Number = 0 };
            availableOrder.Add(untreatedSelected);

            foreach (Player_Type pt in matchingAvailable)
            {
                if (matchingSqlOrder != null && ((uint)pt) == matchingSqlOrder.IdPlayerType)
                {
                    currentSelected = new SqlInfoPlayerOrder() { IdPlayer = playerJoin.Id, IdPlayerType = (uint)pt, Number = matchingSqlOrder.Number };
                    availableOrder.Add(currentSelected);
                    //Ajoute les autres.
                    List<SqlInfoPlayerOrder> others = _listSqlFavorite.Where(item => item.IdPlayerType == (uint)pt && item.IdPlayer != playerJoin.Id).ToList();

                    foreach (SqlInfoPlayerOrder item in others)
                    {
                        SqlInfoPlayerOrder toPush = new SqlInfoPlayerOrder() { IdPlayer = playerJoin.Id, IdPlayerType = item.IdPlayerType, Number = item.Number };
                        availableOrder.Add(toPush);
                    }
                    //fin ajout des autres
                }
                else
                {
                    List<SqlInfoPlayerOrder> others = _listSqlFavorite.Where(item => item.IdPlayerType == (uint)pt).ToList();
                    foreach (SqlInfoPlayerOrder item in others)
                    {
                        SqlInfoPlayerOrder toPush = new SqlInfoPlayerOrder() { IdPlayer = playerJoin.Id, IdPlayerType = item.IdPlayerType, Number = item.Number };
                        availableOrder.Add(toPush);
                    }

                    if (others.Count < TypeQuantities[(int)pt])
                    {
                        SqlInfoPlayerOrder toPush = new SqlInfoPlayerOrder() { IdPlayer = playerJoin.Id, IdPlayerType = (uint)pt, Number = others.Count + 1 };
                        availableOrder.Add(toPush);
                    }
                }
            }
            rosterRow.FavoriteChoice = availableOrder;
            rosterRow.FavoriteSelected = (currentSelected !=null ?currentSelected:untreatedSelected);
        }

        /// <summary>
        /// Met à jour les chiffres par rapport à la liste affichée.
        /// </summary>
        public void UpdateNumbers()
        {
            // Counts the whole team in _rowList, not the filtered rows. Example: 53 rows of which
            // 45 have Titular 1 give TotalStarter 45 and TotalDevelopment 8.
            if (_rowList != null)
            {
                TotalNumbers = _rowList.Count;
                TotalStarter = _rowList.Count(rosterRow => rosterRow.Player.Titular == 1);
                TotalDevelopment = TotalNumbers - TotalStarter;
            }
        }
        
        /// <summary>
        /// Save order quality.
        /// </summary>
        void SaveDepthChart()
        {                        
            // The whole slot list is copied and sent, so the server receives the full depth chart
            // after every change, not only the moved entries. A new request object is made for
            // each save and given this view as user state, which SaveDepthChartCompleted checks.
            // The team id sent is the signed-in team from Identifier, not the IdTeam property.
            ObservableCollection<SqlInfoPlayerOrder> listOrder = new ObservableCollection<SqlInfoPlayerOrder>();
            foreach (SqlInfoPlayerOrder order in _listSqlOrder)
            {
                listOrder.Add(order);
            }
            saveDepthChart = new SaveDepthChart();
            saveDepthChart.Completed += new EventHandler<SaveDepthChartCompletedEventArgs>(SaveDepthChartCompleted);
            saveDepthChart.DoWork(Identifier.Instance.IdTeam, listOrder.ToList(), this,Identifier.Instance.IdWorld);
        }

        /// <summary>
        /// Construit les lignes de l'effectif lorsque toutes les données ont été reçues.
        /// </summary>
        private void UpdateListIfAllCompleted()
        {
            // All five loads must have reported before rows are built, because each row reads the
            // player dictionary, the scouting state, the transfer dictionary and both order lists.
            // Each completion handler sets its flag even when its request failed (except a failed
            // first order or favorite load), so a failed load still lets the build run, using
            // whatever data the field held before.
            if (!bPlayerCompleted || !bScoutCompleted || !bTransfertCompleted || !bPlayerOrderCompleted || !bPlayerFavoriteCompleted)
                return;

            // Rows are rebuilt from scratch on every completed load. Sorting by IdPlayerType
            // groups players by their own position before the rows are made.
            _rowList.Clear();

            //Sort list by job.
            List<SqlPlayerJoin> sqlSortedList = _playerDic.Data.Values.ToList();
            sqlSortedList.Sort((x, y) => x.IdPlayerType.Value.CompareTo(y.IdPlayerType.Value));


            //Filter Player that are not titular.
            KeepOnlyTitular();
            // KeepOnlyTitular runs before the combos are built, so development players' slots are
            // dropped and the remaining numbers are closed up before UpdateComboOrder offers them.
            // contractOver records whether any contract ended before the current season.
            bool contractOver = false;
            TotalEndSeason = 0;
            foreach (SqlPlayerJoin playerJoin in sqlSortedList)
            {
                RosterRow rosterRow = new RosterRow(this, GetTransfertOfferList(playerJoin.Id));
                //Add carac to row
                if (UpdateRow(rosterRow, playerJoin) == false)
                {
                    contractOver = true;
                }            
                UpdateComboOrder(rosterRow, playerJoin);
                UpdateComboFavorite(rosterRow, playerJoin);

                // TotalEndSeason counts contracts ending this season or earlier (<=), while
                // contractOver needs one that ended before it. With season 5, a contract ending in
                // 5 adds to TotalEndSeason but raises no message. The end season is parsed back
                // from the text UpdateRow wrote, and an empty text means there is no contract.
                if (!rosterRow.EndContract.Equals(""))
                {
                    ushort endContract = ushort.Parse(rosterRow.EndContract);
                    if (endContract <= Identifier.Instance.Season)
                    {
                        TotalEndSeason++;
                    }
                }
                //Add all in list.
                _rowList.Add(rosterRow);
            }

            // Offers and totals are computed after every row exists. The group filter and the box
            // split follow, then the wait indicator opened by UpdatePlayerList is closed.
            TotalOffers = GetTeamOfferCount(IdTeam);

            UpdateNumbers();        

            switch(TypeRoster)
            {
                case 1:
                    FilterRowList(TypeGameGroup.OFFENSIVE);
                    break;
                case 2:
                    FilterRowList(TypeGameGroup.DEFENSIVE);
                    break;
                case 3:
                    FilterRowList(TypeGameGroup.SPECIAL);
                    break;
                case 4:
                    FilterRowList(TypeGameGroup.Undefined);
                    break;
            }
            RefreshJobsPlayersList();

            LoadingManager.Instance.StopWaiting();

            if (contractOver == true)
                FootUsPage.CurrentPage.ShowMessageBox("CONTRACT_OVER", true);
        }
        
        /// <summary>
        /// Delete Player of list that shouldn't be there.
        /// For instance. Only titular should be really keep.
        /// Other must be remove
        /// </summary>
        private void KeepOnlyTitular()
        {
            // Slots whose player is in the loaded dictionary with Titular 0 are removed; slots of
            // players absent from the dictionary stay. Removals are collected first and applied
            // after the loop, because RemoveOrder changes _listSqlOrder, which the foreach is
            // walking.
            List<SqlInfoPlayerOrder> toRemove = new List<SqlInfoPlayerOrder>();
            //Pause all obvious bad quality.
            foreach (SqlInfoPlayerOrder order in _listSqlOrder)
            {
                //If player is not titular, no reason to have be in the list. Needs to be removed.
                if (_playerDic.Data.ContainsKey(order.IdPlayer.Value) && _playerDic.Data[order.IdPlayer.Value].Titular == 0)
                {
                    toRemove.Add(order);
                }            
            }

            foreach (SqlInfoPlayerOrder order in toRemove)
            {
                RemoveOrder(order.IdPlayer.Value);
            }
            // Renumbering every position, QB through P, closes the gaps left by the removals
            // above.
            for (Player_Type pt = Player_Type.QB; pt <= Player_Type.P; pt++)
            {
                ReOrder((uint)pt);
            }
        }

        /// <summary>
        /// Remove quality number from list given in parameter.
        /// </summary>
        /// <param name="idPlayer"></param>
        private void RemoveOrder(ulong idPlayer)
        {
            // Removes every entry of the player, whatever its position. After OrderChange adds the
            // new entry, the player therefore holds one slot.
            List<SqlInfoPlayerOrder> sqlIpo = _listSqlOrder.Where(item => item.IdPlayer == idPlayer).ToList();
            if (sqlIpo != null && sqlIpo.Count > 0)
            {
                for (int i = 0; i < sqlIpo.Count; i++)
                {
                    SqlInfoPlayerOrder sipo = sqlIpo[i];
                    _listSqlOrder.Remove(sipo);
                }
            }
        }

        /// <summary>
        /// Reorder list by poss so there is no hole.
        /// Example across possNuber remouved during switch or pause.
        /// </summary>
        private void ReOrder(uint idPlayerType)
        {
            // Keeps the relative order of the slots and renumbers them from 1. Example: QB entries
            // numbered 1, 3 and 4 become 1, 2 and 3. The entries are the same objects as in
            // _listSqlOrder, so the new numbers are written into that list.
            List<SqlInfoPlayerOrder> sqlIpo = _listSqlOrder.Where(item => item.IdPlayerType == idPlayerType).ToList();
            if (sqlIpo != null && sqlIpo.Count > 0)
            {
                sqlIpo.Sort((x, y) => x.Number.Value.CompareTo(y.Number.Value));

                for (int i = 0; i < sqlIpo.Count; i++)
                {
                    SqlInfoPlayerOrder sipo = sqlIpo[i];
                    sipo.Number = i + 1;
                }
            }
        }

        /// <summary>
        /// Remove quality number from list given in parameter.
        /// </summary>
        /// <param name="idPlayer"></param>
        private void RemoveFavorite(ulong idPlayer)
        {
            // Same removal as RemoveOrder, applied to _listSqlFavorite.
            List<SqlInfoPlayerOrder> sqlIpo = _listSqlFavorite.Where(item => item.IdPlayer == idPlayer).ToList();
            if (sqlIpo != null && sqlIpo.Count > 0)
            {
                for (int i = 0; i < sqlIpo.Count; i++)
                {
                    SqlInfoPlayerOrder sipo = sqlIpo[i];
                    _listSqlFavorite.Remove(sipo);
                }
            }
        }

        /// <summary>
        /// Reorder list by poss so there is no hole.
        /// Example across possNuber remouved during switch or pause.
        /// </summary>
        private void ReFavorite(uint idPlayerType)
        {
            // Same renumbering as ReOrder, applied to the favorites; FavoriteChange runs it for
            // each position from QB through P.
            List<SqlInfoPlayerOrder> sqlIpo = _listSqlFavorite.Where(item => item.IdPlayerType == idPlayerType).ToList();
            if (sqlIpo != null && sqlIpo.Count > 0)
            {
                sqlIpo.Sort((x, y) => x.Number.Value.CompareTo(y.Number.Value));

                for (int i = 0; i < sqlIpo.Count; i++)
                {
                    SqlInfoPlayerOrder sipo = sqlIpo[i];
                    sipo.Number = i + 1;
                }
            }
        }

        /// <summary>
        /// Manage the Carac to display if display = LetterCarac or display Numeric
        /// </summary>
        private void ManageDisplayConstraint()
        {
            // WithOutCharacteristic and WithAllChar leave DisplayConstraintConverted at its last
            // value. Only the letter and numeric modes map onto a PlayerCarac display type.
            switch (DisplayConstraint)
            {
                case RosterDisplayType.WithOutCharacteristic:
                    break;
                case RosterDisplayType.LetterCharacteristic:
                    DisplayConstraintConverted = PlayerCarac.DisplayType.Letter;
                    break;
                case RosterDisplayType.NumericCharacteristic:
                    DisplayConstraintConverted = PlayerCarac.DisplayType.Numeric;
                    break;
            }
        }

        /// <summary>
        /// Updates the data.
        /// </summary>
        public void UpdatePlayerList(uint? world = null)
        {
            // The wait indicator opened here is closed by UpdateListIfAllCompleted or by a failing
            // handler. All five flags are reset before any request is sent, so the gate waits for
            // this round of loads.
            LoadingManager.Instance.StartWaiting();

            bScoutCompleted = false;
            bPlayerCompleted = false;
            bTransfertCompleted = false;
            bPlayerOrderCompleted = false;
            bPlayerFavoriteCompleted = false;



            // When world is given, it replaces the signed-in world for every request of this load;
            // when it is null, Identifier's world is used.
            ScoutListCommon.Instance.GetScoutedPlayerList(CallbackScout,false,world);
            PlayerCommon.Instance.GetDictionary(CallbackPlayer, IdTeam,world);

            //On ne charge pas si deja fait.
            if (totalQB == 0 || totalQB==200)
            {
                // The per-position counts are fetched for the high-school league players of the
                // world.
                DataBaseLite.GetPlayerTypeNumber gptn = new DataBaseLite.GetPlayerTypeNumber();
                gptn.Completed += new EventHandler<GetPlayerTypeNumberCompletedEventArgs>(onSelectPlayerTypeCountCompleted);
                if(!world.HasValue)
                    gptn.DoWork(new SqlFilterPlayerJoin { IdWorld = Identifier.Instance.IdWorld,League=TypeLeague.HIGH_SCHOOL},this);
                else
                    gptn.DoWork(new SqlFilterPlayerJoin { IdWorld = world.Value, League = TypeLeague.HIGH_SCHOOL }, this);
            }

            // New request objects are made for each load, and their handlers are hooked again
            // outside the designer only. Each request passes this view as user state, which the
            // handlers compare against.
            selectInfoPlayerFavorite = new SelectInfoPlayerFavorite();
            selectInfoPlayerOrder = new SelectInfoPlayerOrder();
            selectTransfert = new SelectTransfert();

            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {            
                selectInfoPlayerFavorite.Completed += new EventHandler<SelectInfoPlayerFavoriteCompletedEventArgs>(SelectInfoPlayerFavoriteCompleted);
                selectInfoPlayerOrder.Completed += new EventHandler<SelectInfoPlayerOrderCompletedEventArgs>(SelectInfoPlayerOrderCompleted);
                selectTransfert.Completed += new EventHandler<SelectTransfertCompletedEventArgs>(SelectTransfertCompleted);            
            }

            if (!world.HasValue)
            {
                selectInfoPlayerOrder.DoWork(new SqlFilterInfoPlayerOrder { IdTeam = IdTeam }, this, Identifier.Instance.IdWorld);            
                selectInfoPlayerFavorite.DoWork(new SqlFilterInfoPlayerFavorite { IdTeam = IdTeam }, this, Identifier.Instance.IdWorld);
                selectTransfert.DoWork(new SqlFilterTransfert { IdWorld = Identifier.Instance.IdWorld }, this);
            }
            else
            {
                selectInfoPlayerOrder.DoWork(new SqlFilterInfoPlayerOrder { IdTeam = IdTeam }, this, world.Value);
                selectInfoPlayerFavorite.DoWork(new SqlFilterInfoPlayerFavorite { IdTeam = IdTeam }, this, world.Value);
                // Here the transfer filter receives the nullable world directly.
                selectTransfert.DoWork(new SqlFilterTransfert { IdWorld = world }, this);
            }
        }

        public void UpdateOnePlayer(SqlPlayerJoin player)
        {
            // Only a row currently in RosterRowList is refreshed, and only in the fields UpdateRow
            // writes. The combos, totals and position boxes are left as they are.
            RosterRow result = RosterRowList.FirstOrDefault(item => item.Player.Id == player.Id);
            if (result != null)
            {
                UpdateRow(result, player);
            }
        }

        /// <summary>
        /// Est appelée lors de la récupération des joueurs scoutés.
        /// </summary>
        /// <param name="scoutedPlayerList"></param>
        private void CallbackScout(ObservableCollection<ScoutListCommon.ScoutedPlayer> scoutedPlayerList)
        {
            // The scouted list is not kept here, because UpdateRow asks ScoutListCommon about each
            // player; only the arrival of the list matters.
            bScoutCompleted = true;
            UpdateListIfAllCompleted();        
        }

        /// <summary>
        /// Est appelée lors de la récupération des joueurs de l'équipe.
        /// </summary>
        /// <param name="sqlDictionaryPlayerJoin"></param>
        /// <param name="data"></param>
        private void CallbackPlayer(SqlDictionaryPlayerJoin sqlDictionaryPlayerJoin, object data)
        {
            bPlayerCompleted = true;
            // The dictionary is stored before the gate check, because UpdateListIfAllCompleted
            // reads it.
            _playerDic = sqlDictionaryPlayerJoin;
            
            UpdateListIfAllCompleted();
        }

        /// <summary>
        /// Occurs when a SelectInfoPlayerOrderCompleted operation is finished.
        /// </summary>
        void SelectInfoPlayerOrderCompleted(object sender, SelectInfoPlayerOrderCompletedEventArgs e)
        {
            // Only results requested by this view are applied. The flag is still set for any
            // other result, so a result meant for another view also counts toward the five-way
            // gate. A failed load with no earlier order list leaves the flag unset.
            if (e.UserState == this)
            {
                if (e.Error != null)
                {
                    LoadingManager.Instance.StopWaiting();
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                    if (_listSqlOrder == null)
                        return;
                }
                else
                {
                    _listSqlOrder = e.Result.Data.Values.ToList();
                }
            }
            bPlayerOrderCompleted = true;
            UpdateListIfAllCompleted();
        }
        
        /// <summary>
        /// Occurs when a SelectInfoPlayerFavoriteCompleted operation is finished.
        /// </summary>
        void SelectInfoPlayerFavoriteCompleted(object sender, SelectInfoPlayerFavoriteCompletedEventArgs e)
        {
            // Same rules as the order handler. Each favorite becomes a SqlInfoPlayerOrder with the
            // same team, player, position and number, so the favorite combos and renumbering can
            // share the order code.
            if (e.UserState == this)
            {
                if (e.Error != null)
                {
                    LoadingManager.Instance.StopWaiting();
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                    if (_listSqlFavorite == null)
                        return;
                }
                else
                {                
                    List<SqlInfoPlayerOrder> listInfo = new List<SqlInfoPlayerOrder>();
                    List<SqlInfoPlayerFavorite> sipf = e.Result.Data.Values.ToList();
                    foreach (SqlInfoPlayerFavorite item in sipf)
                    {
                        SqlInfoPlayerOrder sipoToAdd = new SqlInfoPlayerOrder()
                        {
                            IdTeam = item.IdTeam,
                            IdPlayer = item.IdPlayer,
                            IdPlayerType = item.IdPlayerType,
                            Number = item.Number
                        };
                        listInfo.Add(sipoToAdd);
                    }
                    _listSqlFavorite = listInfo;
                    
                }
            }
            bPlayerFavoriteCompleted = true;
            UpdateListIfAllCompleted();
        }
        #endregion Methods


        /// <summary>
        /// Applies a depth-chart choice made in a row: sipo is the chosen slot carrying the row's
        /// player id, and oldSipo is the slot he held. Nothing happens while a load is in progress.
        /// When the AI handles the roster, or the player has no contract, the row's combo is
        /// rebuilt from the unchanged list, which restores the old selection, and a message is
        /// shown.
        /// </summary>
        public void OrderChange(SqlInfoPlayerOrder sipo, SqlInfoPlayerOrder oldSipo, RosterRow rosterRow)
        {
            if (sipo == null || oldSipo == null)
                return;
            /**
             * Null signfie très probablement que le changement est fait par pgm.
             */
            
            if(LoadingManager.Instance.IsWaiting())
            {
                return;
            }

            if (Identifier.Instance.HandleRoster == false)
            {
                UpdateComboOrder(rosterRow, rosterRow.Player);
                FootUsPage.CurrentPage.ShowMessageBox("TASK_DONE_BY_IA", true);
                return;
            }

            if (rosterRow.HasContract == false)
            {
                UpdateComboOrder(rosterRow, rosterRow.Player);
                FootUsPage.CurrentPage.ShowMessageBox("NO_CONTRACT_ON_PLAYER", true);
                return;
            }

            /*
             * Dans le cas d'un changement de job,
             * il y a une regle de gestion intégrer a l'appli.
             * Exemple, un job A ne peut être associé qu'à des joueurs qui sont dans les jobs X et Y.
             * Cette partie du code gère cette règle.
             * 
             */
            if (sipo.IdPlayerType != 0)
            {
                // Before the move, each displayed player already holding the chosen slot must be
                // allowed at the mover's old position, since the swap below sends him there.
                // Example: A moves from WR 2 to QB 1, held by B, a QB; B's list contains WR, so
                // the move goes on, but a C holding that slot would be refused because C's list
                // lacks WR. Type 0 is added to the list during the test, so a move from no slot
                // passes.
                foreach (RosterRow rr in this.RosterRowList)            
                {
                    SqlInfoPlayerOrder matching = _listSqlOrder.FirstOrDefault(item => item.IdPlayer == rr.Player.Id && item.IdPlayer != sipo.IdPlayer.Value);
                    if (matching != null && matching.IdPlayerType == sipo.IdPlayerType && matching.Number==sipo.Number)
                    {
                        //recupère les joueurs potentiels
                        List<Player_Type> typeAvailable = _dicInfoAvailable[rr.Player.IdPlayerType.Value];
                        //ajout un 0 pour etre sur que le type 0 sera toujours accepte
                        typeAvailable.Add(0);
                        //test si le job ou le joueur passe peut etre associe au joueur.

                        if (typeAvailable.Contains((Player_Type)oldSipo.IdPlayerType.Value) == false)
                        {
                            UpdateComboOrder(rosterRow, rosterRow.Player);
                            FootUsPage.CurrentPage.ShowMessageBox("NO_SWITCH_POSSIBLE", true);
                            return;
                        }

                        //supprime 0
                        typeAvailable.Remove(0);
                    }
                }
            }

            // The mover loses every slot he held, then gets the chosen one with Id 0 and the
            // signed-in team's id. The first displayed player holding the same type and number is
            // moved to the mover's old type and number, completing the swap. When the old type is
            // 0, that player keeps a type 0 entry, which his combo shows as untreated.
            RemoveOrder(sipo.IdPlayer.Value);
            if (sipo.IdPlayerType != 0)
            {
                sipo.Id = 0;
                sipo.IdTeam = Identifier.Instance.IdTeam;
                _listSqlOrder.Add(sipo);

                //Possible qu'associé a un autre alors il faut changer.
                foreach (RosterRow rr in this.RosterRowList)            
                {                
                    SqlInfoPlayerOrder matchingSqlOrder = _listSqlOrder.FirstOrDefault(item => item.IdPlayer == rr.Player.Id && item.IdPlayer != sipo.IdPlayer.Value);

                    if (matchingSqlOrder != null && matchingSqlOrder.IdPlayerType == sipo.IdPlayerType 
                        && matchingSqlOrder.Number == sipo.Number)
                    {
                            RemoveOrder(rr.Player.Id);
                            matchingSqlOrder.IdPlayerType = oldSipo.IdPlayerType;
                            matchingSqlOrder.Number = oldSipo.Number;
                            _listSqlOrder.Add(matchingSqlOrder);
                            break;
                    }
                }
            }

            // KeepOnlyTitular then drops development players' slots and closes the gaps left by
            // the move. Next, every displayed row's combo is rebuilt from the new list, the cached
            // players of the team are invalidated and the full depth chart is saved.
            KeepOnlyTitular();
            foreach (RosterRow row in this.RosterRowList)
            {
                UpdateComboOrder(row, row.Player);
            }
            PlayerCommon.Instance.ForceInvalidate(IdTeam);
            SaveDepthChart();
        }

        void SaveDepthChartCompleted(object sender, SaveDepthChartCompletedEventArgs e)
        {
            // Only saves sent by this view are handled. A transport error shows ERROR_COM and a
            // refusal shows the server's message; the local list is not reverted in either case.
            if (e.UserState == this)
            {
                if (e.Error != null)
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                    return;
                }

                StatusInfo status = e.Result;
                //Si mauvais, message.
                if (!status.Status)
                {
                    FootUsPage.CurrentPage.ShowMessageBox(status.Message, true);
                    return;
                }
            }      
        }

        /// <summary>
        /// Save favorite quality.
        /// </summary>
        void SaveFavorite()
        {

            // Converts the in-memory favorites back to SqlInfoPlayerFavorite and sends all of them
            // through the request object created with the view, whose handler the constructor
            // hooked outside the designer.
            ObservableCollection<SqlInfoPlayerFavorite> listInfo = new ObservableCollection<SqlInfoPlayerFavorite>();
            foreach (SqlInfoPlayerOrder order in _listSqlFavorite)
            {
                SqlInfoPlayerFavorite sipfToAdd = new SqlInfoPlayerFavorite()
                {
                    IdTeam = order.IdTeam,
                    IdPlayer = order.IdPlayer,
                    IdPlayerType=order.IdPlayerType,
                    Number = order.Number
                };
                listInfo.Add(sipfToAdd);
            }

            savePlayerFavorite.DoWork(Identifier.Instance.IdTeam, listInfo.ToList(), this, Identifier.Instance.IdWorld);
        }

        void SaveFavoriteCompleted(object sender, SavePlayerFavoriteCompletedEventArgs e)
        {
            // Same handling as SaveDepthChartCompleted: only this view's saves, ERROR_COM on a
            // transport error, the server's message on a refusal, and no change to the local
            // favorites.
            if (e.UserState == this)
            {
                if (e.Error != null)
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                    return;
                }

                StatusInfo status = e.Result;
                //Si mauvais, message.
                if (!status.Status)
                {
                    FootUsPage.CurrentPage.ShowMessageBox(status.Message, true);
                    return;
                }
            }
        }


        /// <summary>
        /// Works like OrderChange on the favorites, but without the AI, contract and
        /// allowed-position checks and without dropping development players. It opens the wait
        /// indicator itself for the length of the change, so any call arriving meanwhile returns at
        /// the IsWaiting test, and closes the indicator before saving.
        /// </summary>
        public void FavoriteChange(SqlInfoPlayerOrder sipo, SqlInfoPlayerOrder oldSipo, RosterRow rosterRow)
        {
            if (sipo == null || oldSipo == null)
                return;

            if (LoadingManager.Instance.IsWaiting())
            {
                return;
            }

            LoadingManager.Instance.StartWaiting();

            //Changement
            RemoveFavorite(sipo.IdPlayer.Value);
            
            // As in OrderChange, the first displayed player holding the same favorite type and
            // number takes the mover's old favorite; then every position is renumbered from 1 and
            // every displayed combo is rebuilt.
            if (sipo.IdPlayerType != 0)
            {
                sipo.Id = 0;
                sipo.IdTeam = Identifier.Instance.IdTeam;
                _listSqlFavorite.Add(sipo);

                //Possible qu'associé a un autre alors il faut changer.
                foreach (RosterRow rr in this.RosterRowList)
                {
                    SqlInfoPlayerOrder matchingSqlFavorite = _listSqlFavorite.FirstOrDefault(item => item.IdPlayer == rr.Player.Id && item.IdPlayer != sipo.IdPlayer.Value);

                    if (matchingSqlFavorite != null && matchingSqlFavorite.IdPlayerType == sipo.IdPlayerType 
                        && matchingSqlFavorite.Number == sipo.Number)
                    {
                            RemoveFavorite(rr.Player.Id);
                            matchingSqlFavorite.IdPlayerType = oldSipo.IdPlayerType;
                            matchingSqlFavorite.Number = oldSipo.Number;
                            _listSqlFavorite.Add(matchingSqlFavorite);
                            break;
                    }
                }
            }

            for (Player_Type pt = Player_Type.QB; pt <= Player_Type.P; pt++)
            {
                ReFavorite((uint)pt);
            }

            
            foreach (RosterRow row in this.RosterRowList)
            {
                UpdateComboFavorite(row, row.Player);
            }

            LoadingManager.Instance.StopWaiting();


            SaveFavorite();
        }


        #region Offer
        public SqlTransfert GetTransfertProposition(ulong playerId)
        {
            // Returns the first transfer for the player whose IsOffer is false; the enumeration
            // order of Data.Values decides which one comes first. GetStatus treats any such
            // transfer as meaning that the player is in transfer.
            if (TransfertDic == null)
                return null;

            //Prends le premier
            SqlTransfert result = TransfertDic.Data.Values.FirstOrDefault(transfert => (transfert.IsOffer == false && transfert.IdPlayer == playerId));

            return result;
        }

        /// <summary>
        /// The offers made for the player in TransfertDic as it stands now, as a list the roster's
        /// offer button counts.
        /// </summary>
        public List<SqlTransfert> GetTransfertOfferList(ulong playerId)
        {
            // A null TransfertDic gives null rather than an empty list, and that null is what
            // RosterRow receives when rows are built before any transfer result.
            if (TransfertDic == null)
                return null;

            List<SqlTransfert> result = TransfertDic.Data.Values
                .Where(transfert => (transfert.IsOffer == true && transfert.IdPlayer == playerId)).ToList();

            return result;
        }

       public PlayerStatus.Status GetStatus(ulong playerId)
        {
            // A player is IsInTransfert exactly when GetTransfertProposition finds a transfer with
            // IsOffer false for him; otherwise, and while TransfertDic is null, he is IsAvailable.
            SqlTransfert sqlTransfert = GetTransfertProposition(playerId);
            if (sqlTransfert == null)
                return PlayerStatus.Status.IsAvailable;

            return PlayerStatus.Status.IsInTransfert;
        }

        public int GetOfferCount(ulong playerId)
        {
            // Counts the player's transfers with IsOffer false, the kind GetTransfertProposition
            // looks for, not the ones GetTransfertOfferList returns.
            if (TransfertDic == null)
                return 0;

            int result = TransfertDic.Data.Values.Count(transfert => (transfert.IsOffer == false && transfert.IdPlayer == playerId));

            return result;
        }

        public int GetTeamOfferCount(ulong teamId)
        {
            // Counts transfers with IsOffer true whose IdTeam is the given team.
            // UpdateListIfAllCompleted sets TotalOffers from it.
            if (TransfertDic == null)
                return 0;

            int result = TransfertDic.Data.Values.Count(transfert => (transfert.IsOffer == true && transfert.IdTeam == teamId));
            return result;
        }

        void SelectTransfertCompleted(object sender, SelectTransfertCompletedEventArgs e)
        {
            // On error TransfertDic keeps its last value, possibly null, and the flag is still
            // set, so the rows are built with that value. A result sent for another view only sets
            // the flag.
            if (e.UserState == this)
            {
                if (e.Error != null)
                {
                    LoadingManager.Instance.StopWaiting();
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                }
                else
                    TransfertDic = e.Result;
            }

            bTransfertCompleted = true;
            UpdateListIfAllCompleted();
        }
        #endregion

        void ChangeTitularDevelopmentCompleted(object sender, ChangeTitularDevelopmentCompletedEventArgs e)
        {
            // Handles only requests whose user state is exactly a RosterRow. It shows the server's
            // message on a refusal, or ERROR_COM on a transport error, and changes nothing in the
            // rows.
            if (e.UserState != null && e.UserState.GetType() == typeof(RosterRow))
            {
                if (e.Error == null)
                {
                    if (!e.Result.Status)
                    {
                        FootUsPage.CurrentPage.ShowMessageBox(e.Result.Message, true);
                        return;
                    }
                }
                else
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
            }
        }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Whenever Identifier's IdTeam changes, the view takes the same id; the IdTeam setter
            // clears _rowList if the id differs.
            if(e.PropertyName=="IdTeam")
            {
                IdTeam = Identifier.Instance.IdTeam;
            }
        }

        /// <summary>
        /// Init and AddNumericChoice offer only the values 0 to 2, and ManageDisplayConstraint maps
        /// only those; WithAllChar is handled by neither.
        /// </summary>
        public enum RosterDisplayType : int
        {
            /// <summary>
            /// Pas de besc.
            /// </summary>
            WithOutCharacteristic = 0,
            /// <summary>
            /// Besc en Lettre.
            /// </summary>
            LetterCharacteristic = 1,
            /// <summary>
            /// Besc en numerique.
            /// </summary>
            NumericCharacteristic = 2,
            /// <summary>
            /// Non plus besc mais toutes les besc affichees sur des cellules distinctes bien sur.
            /// </summary>
            WithAllChar = 3,
        }

        /// <summary>
        /// Définit les types de groupes utilisés pour le filtrage et l'affichage
        /// </summary>
        public enum TypeGroup : int
        {
            /// <summary>
            /// UpdateRow passes the member name as the localization key of the row's group, so
            /// renaming a member changes the key that is looked up.
            /// </summary>
            TITULAR = 0,
            DEVELOPMENT = 1,
        }
    }
}
