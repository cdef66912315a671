/*
 * Drives a WPF screen where a user picks a world and a manager role, then sees candidate teams,
 * the objectives for each role and one chosen team. Loading runs as a chain of server requests.
 * Init asks for the worlds, and setting Worlds makes bindings re-read FilteredWorlds. That getter
 * picks the first matching world and calls GetCurrentSeason, which requests the world's current
 * info and its objectives. When the info arrives, SelectTeam requests team statistics for a
 * computed season, and the result fills Teams. Every request passes this object as its user state,
 * each Completed handler ignores other states, and LoadingManager StartWaiting/StopWaiting calls
 * surround the requests.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using Client.Utils;
using DataBaseLite;
using DataBaseLite.Handler;
using LocalizationLib;
using Localization = LocalizationLib.Localization;
using Server;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>
    /// Holds all screen state as notifying properties; most setters store the value and then raise
    /// change events for the properties that depend on it.
    /// </summary>
    public class CharacterInscriptionView : DataView
    {
        /// <summary>
        /// Reports the outcome of GetFullTeam: true once the server status allowed the team to be
        /// shown, false when it returned a status message instead.
        /// </summary>
        public delegate void SelectFullTeamCallBack(bool status);

        /// <summary>
        /// Mode only stores and announces this value; no logic in this class branches on it.
        /// </summary>
        public enum InscriptionMode
        {
            Undefined = 0,
            Creation,
            Selection
        }

        /// <summary>
        /// Request objects whose Completed events are wired in the constructor at run time;
        /// selectFullTeam is replaced on each GetFullTeam call.
        /// </summary>
        private SelectStatAgrTeamFull selectStatAgrTeamFull = new SelectStatAgrTeamFull();
        private SelectWorld selectWorld = new SelectWorld();
        private InscriptionMode _mode;
        private List<SqlStatAgrTeamFull> _teams;
        private LocalizedString _warningText = new LocalizedString("", false);
        private LocalizedFormatedString _textInfoWorld;
        private SqlDictionaryWorld _sqlWorlds;
        /// <summary>
        /// These defaults agree with the LeagueChoice setter, which maps AdvancedPro to PRO.
        /// </summary>
        private Parameters.LeagueChoice _leaguechoice = Parameters.LeagueChoice.AdvancedPro;
        private TypeLeague _filterleague = TypeLeague.PRO;
        private TypeTimezone _timeZone;
        private SqlWorld _world;
        /// <summary>
        /// The constructor reads this default (GENERAL_MANAGER) to choose the "Create new team"
        /// label.
        /// </summary>
        private TypeManager _managerType = TypeManager.GENERAL_MANAGER;
        private int _micros;
        private int _availablePosition;
        /// <summary>
        /// A plain public field, so changing it raises no property change.
        /// </summary>
        public int SeasonsBought;
        private uint m_SelectedSeason;
        private FullTeam _selectedTeam;
        private BitmapImage _emblem;
        private BitmapImage _jersey;
        private SqlDictionaryObjective _objectivesDic;
        private ObservableCollection<DisplayParameter<SqlObjective>> _objectiveHEADCOACH;
        private ObservableCollection<DisplayParameter<SqlObjective>> _objectiveASSIST_ATT;
        private ObservableCollection<DisplayParameter<SqlObjective>> _objectiveASSIST_DEF;
        /// <summary>
        /// One objective per manager type; SetSelectedObjective writes into this same dictionary
        /// instance.
        /// </summary>
        private Dictionary<TypeManager, SqlObjective> _selectedObjectives = new Dictionary<TypeManager, SqlObjective>();
        private SqlInfoCurrent _WorldInfoCurrent;
        private Visibility _confirmationVisibility = Visibility.Hidden;
        private SelectFullTeamCallBack _statusCallback;
        private SelectFullTeam selectFullTeam = new SelectFullTeam();
        private SelectObjective selectObjective = new SelectObjective();
        private SelectInfoCurrent selectInfoCurrent = new SelectInfoCurrent();
        private Visibility _displayRank = Visibility.Collapsed;

#region UI Property
        public InscriptionMode Mode
        {
            get { return _mode; }
            set
            {
                _mode = value;
                RaisePropertyChanged("Mode");
            }
        }
        public ObservableCollection<DisplayParameter<TypeLeague>> Leagues { get; private set; }
        /// <summary>
        /// Saison sélectionné 
        /// </summary>
        public uint SelectedSeason
        {
            get { return m_SelectedSeason; }
            set
            {
                // Notifies only on a real change, so assigning the same season again does not
                // refresh bindings.
                if (m_SelectedSeason != value)
                {
                    m_SelectedSeason = value;
                    RaisePropertyChanged("SelectedSeason");
                }
            }
        }
        /// <summary>
        /// Liste d'équipe qui composent le résultat de la sélection en cours
        /// </summary>
        public List<SqlStatAgrTeamFull> Teams
        {
            get { return _teams; }
            set
            {
                // AvailablePosition follows the list size, e.g. 12 teams gives 12 and a null list
                // gives 0.
                _teams = value;
                if (_teams != null)
                {
                    AvailablePosition = _teams.Count;
                }
                else {
                    AvailablePosition = 0;
                }
                RaisePropertyChanged("Teams");
                RaisePropertyChanged("FullTeam.DefaultLogo");
            }
        }
        public LocalizedString WarningText
        {
            get { return this._warningText; }
            set
            {
                _warningText = value;
                RaisePropertyChanged("WarningText");
            }
        }
        public LocalizedFormatedString TextInfoWorld
        {
            get { return this._textInfoWorld; }
            set
            {
                _textInfoWorld = value;
                RaisePropertyChanged("TextInfoWorld");
            }
        }
        public SqlDictionaryWorld Worlds
        {
            get { return _sqlWorlds; }
            set
            {
                _sqlWorlds = value;
                RaisePropertyChanged("Worlds");
                // Raising FilteredWorlds makes bindings re-run its getter, which selects a world
                // and starts loading that world's season data.
                RaisePropertyChanged("FilteredWorlds");
            }
        }
        public IEnumerable<SqlWorld> FilteredWorlds
        {
            get
            {
                // Worlds stays null until SelectWorldCompleted succeeds, so bindings get null
                // until then.
                if (Worlds == null)
                    return null;
                IEnumerable<SqlWorld> worlds = null;
                // Worlds whose Id appears in Identifier.Instance.WorldRegistred are left out; when
                // that collection is null, every world is offered.
                if (Identifier.Instance.WorldRegistred == null)
                    worlds = Worlds.Data.Values;
                else
                    worlds = Worlds.Data.Values.Where(world => !Identifier.Instance.WorldRegistred.Contains(world.Id));
                // TypeTimezone.Undefined means no time-zone filter. Any other value keeps only the
                // worlds in exactly that zone.
                if (FilterTimezone != TypeTimezone.Undefined)
                    worlds = worlds.Where(FilterWorldByTimeZone);
                // Each run of this getter resets FilterWorld to the first remaining world (null
                // when none is left) and issues new requests through GetCurrentSeason, which
                // returns at once for null. Every read of FilteredWorlds therefore triggers this
                // load again.
                FilterWorld = worlds.FirstOrDefault();
                // Load world information.
                GetCurrentSeason(FilterWorld);
                return worlds;
            }
        }
        /// <summary>
        /// Predicate used by FilteredWorlds; it compares the world's zone with the current
        /// FilterTimezone at the moment the sequence is enumerated.
        /// </summary>
        private bool FilterWorldByTimeZone(SqlWorld world)
        {
            return world.TypeTimezone == FilterTimezone;
        }
        public TypeTimezone FilterTimezone
        {
            get { return _timeZone; }
            set
            {
                _timeZone = value;
                RaisePropertyChanged("FilterTimezone");
                // Re-reading FilteredWorlds after a zone change picks a new first world and
                // reloads its season info and teams.
                RaisePropertyChanged("FilteredWorlds");
                RaisePropertyChanged("FilteredTeams");
            }
        }
        public SqlWorld FilterWorld
        {
            get { return _world; }
            set
            {
                _world = value;
                RaisePropertyChanged("FilterWorld");
                RaisePropertyChanged("FilteredTeams");
            }
        }
        public Parameters.LeagueChoice LeagueChoice
        {
            get { return _leaguechoice; }
            set
            {
                _leaguechoice = value;
                // Only AdvancedPro is mapped here; any other choice leaves FilterLeague at its
                // previous value.
                switch (_leaguechoice)
                {
                    case Parameters.LeagueChoice.AdvancedPro:
                        FilterLeague = TypeLeague.PRO;
                        break;
                }
                RaisePropertyChanged("LeagueChoice");
            }
        }
        public TypeLeague FilterLeague
        {
            get { return _filterleague; }
            set
            {
                _filterleague = value;
                RaisePropertyChanged("FilterLeague");
                // FilteredTeams returns Teams unchanged, so a new league takes effect only when
                // SelectTeam next builds its server filter.
                RaisePropertyChanged("FilteredTeams");
            }
        }
        public IEnumerable<SqlStatAgrTeamFull> FilteredTeams
        {
            get
            {
                // Returns the server result as is; the FilterBy predicates below are not applied
                // here.
                return Teams;
            }
        }

        /// <summary>
        /// Keeps a team whose world is among FilteredWorlds. Evaluating FilteredWorlds also runs
        /// that getter's side effects (FilterWorld assignment and GetCurrentSeason requests) once
        /// per team checked.
        /// </summary>
        private bool FilterByTimeZone(SqlTeam team)
        {
            int count = FilteredWorlds.Count(worldF => worldF.Id == team.IdWorld);
            return count > 0;
        }
        private bool FilterByWorld(SqlTeam team)
        {
            // Requires FilterWorld to be non-null when called.
            return team.IdWorld == FilterWorld.Id;
        }
        private bool FilterByLeague(SqlStatAgrTeamFull team)
        {
            return team.SqlStatAgrTeam.TypeLeague == FilterLeague;
        }
        /// <summary>
        /// Nombre de micros que l'utilisateur possède
        /// </summary>
        public int Micros
        {
            get { return _micros; }
            set
            {
                _micros = value;
                RaisePropertyChanged("Micros");
            }
        }
        /// <summary>
        /// Type de manager que l'user souhaite devenir
        /// </summary>
        public TypeManager ManagerType
        {
            get { return _managerType; }
            set
            {
                _managerType = value;
                // ManagerLabel is created in the constructor before this setter can run, so its ID
                // can be updated in place; the enum name becomes the text ID.
                ManagerLabel.ID = _managerType.ToString();
                // HEAD_COACH and GENERAL_MANAGER roles create a team; every other role looks for a
                // free post in a new team.
                if (ManagerType == TypeManager.HEAD_COACH || ManagerType == TypeManager.GENERAL_MANAGER)
                    ButtonSearchNewTeamLabel.ID = "Create new team";
                else
                    ButtonSearchNewTeamLabel.ID = "Search a free position in a new team";
                RaisePropertyChanged("ManagerType");
                RaisePropertyChanged("ManagerLabel");
                RaisePropertyChanged("CurrentObjectives");
            }
        }
        /// <summary>
        /// Nombre de poste disponibles pour le Manager souhaité dans une équipes déjà existante
        /// </summary>
        public int AvailablePosition
        {
            get { return _availablePosition; }
            set
            {
                _availablePosition = value;
                RaisePropertyChanged("AvailablePosition");
            }
        }
        /// <summary>
        /// Equipe sélectionné par l'user pour la résumer , dans cette page plus spécialement dans le cas où l'user crée un poste dans une équipe déjà existante
        /// </summary>
        public FullTeam SelectedTeam
        {
            get { return _selectedTeam; }
            set
            {
                _selectedTeam = value;
                // The emblem is replaced only when the team carries emblem data; otherwise the
                // previous Emblem stays shown. Jersey is not updated from the team here.
                if (value != null && value.sqlImageEmblem != null)
                    Emblem = GetBitmapImageOrDefault(value.sqlImageEmblem.Data);
                RaisePropertyChanged("SelectedTeam");
            }
        }
        /// <summary>
        /// Image définie pour l'emblème de l'équipe SelectedTeam
        /// </summary>
        public BitmapImage Emblem
        {
            get { return _emblem; }
            set
            {
                _emblem = value;
                RaisePropertyChanged("Emblem");
            }
        }
        /// <summary>
        /// Image définie pour l'Maillot de l'équipe SelectedTeam
        /// </summary>
        public BitmapImage Jersey
        {
            get { return _jersey; }
            set
            {
                _jersey = value;
                RaisePropertyChanged("Jersey");
            }
        }
        /// <summary>
        /// Dictionnaire contenant les objectifs possibles
        /// </summary>
        public SqlDictionaryObjective ObjectivesDic
        {
            get { return _objectivesDic; }
            set
            {
                _objectivesDic = value;
                RaisePropertyChanged("ObjectivesDic");

                // The dependent properties are announced before the three per-role lists below are
                // rebuilt from the new dictionary.
                RaisePropertyChanged("CurrentObjectives");
                RaisePropertyChanged("CurrentGoal");

                // GetObjective returns null when the dictionary is null, so assigning null here
                // also clears all three lists.
                ObjectiveHEADCOACH = GetObjective(TypeManager.HEAD_COACH);
                ObjectiveASSIST_ATT = GetObjective(TypeManager.ASSIST_ATT);
                ObjectiveASSIST_DEF = GetObjective(TypeManager.ASSIST_DEF);

            }
        }
        /// <summary>
        /// Retourne les objectifs en fonction du manager choisi
        /// </summary>
        public IEnumerable<SqlObjective> CurrentObjectives
        {
            get
            {
                if (ObjectivesDic == null)
                    return null;
                IEnumerable<SqlObjective> objectives = ObjectivesDic.Data.Values;
                // A lazy filter, evaluated against the current ManagerType each time it is
                // enumerated.
                return objectives.Where(obj => obj.Manager == ManagerType);
            }
        }
        /// <summary>
        /// Retourne l'objectif en fonction du manager choisi
        /// </summary>
        public string CurrentGoal
        {
            get
            {
                // HEAD_COACH and GENERAL_MANAGER get no single goal. For other roles the first
                // matching objective is used, which requires at least one objective for that role;
                // ElementAt(0) throws on an empty sequence.
                if ((CurrentObjectives == null) || (ManagerType == TypeManager.HEAD_COACH || ManagerType == TypeManager.GENERAL_MANAGER))
                    return null;
                return Localization.FormatString(CurrentObjectives.ElementAt(0).Name);
            }
        }
        /// <summary>
        /// Builds a fresh display list of one role's objectives, using each objective's Name as the
        /// display key, then hands the whole list to Parameters.Translate.
        /// </summary>
        private ObservableCollection<DisplayParameter<SqlObjective>> GetObjective(TypeManager typeManager)
        {
            if (ObjectivesDic == null)
                return null;
            ObservableCollection<DisplayParameter<SqlObjective>> objMan = new ObservableCollection<DisplayParameter<SqlObjective>>();
            foreach (SqlObjective obj in ObjectivesDic.Data.Values.Where(obj => obj.Manager == typeManager))
            {
                objMan.Add(new DisplayParameter<SqlObjective>(obj, obj.Name));
            }
            Parameters.Translate(objMan);
            return objMan;
        }
        public ObservableCollection<DisplayParameter<SqlObjective>> ObjectiveHEADCOACH
        {
            get { return _objectiveHEADCOACH; }
            set
            {
                _objectiveHEADCOACH = value;
                RaisePropertyChanged("ObjectiveHEADCOACH");
            }
        }
        public ObservableCollection<DisplayParameter<SqlObjective>> ObjectiveASSIST_ATT
        {
            get { return _objectiveASSIST_ATT; }
            set
            {
                _objectiveASSIST_ATT = value;
                RaisePropertyChanged("ObjectiveASSIST_ATT");
            }
        }
        public ObservableCollection<DisplayParameter<SqlObjective>> ObjectiveASSIST_DEF
        {
            get { return _objectiveASSIST_DEF; }
            set
            {
                _objectiveASSIST_DEF = value;
                RaisePropertyChanged("ObjectiveASSIST_DEF");
            }
        }

        /// <summary>
        /// Tableau clé/valeur des objectifs choisis par manager
        /// </summary>
        public Dictionary<TypeManager, SqlObjective> SelectedObjectives
        {
            get { return _selectedObjectives; }
            set
            {
                _selectedObjectives = value;
                RaisePropertyChanged("SelectedObjectives");
            }
        }

        /// <summary>
        /// Keeps one entry per manager type: a later call for the same type replaces the earlier
        /// objective.
        /// </summary>
        public void SetSelectedObjective(TypeManager manager, SqlObjective obj)
        {
            if (!SelectedObjectives.ContainsKey(manager))
            {
                SelectedObjectives.Add(manager, obj);
            }
            else
            {
                SelectedObjectives[manager] = obj;
            }
        }
        public SqlInfoCurrent WorldInfoCurrent
        {
            get { return _WorldInfoCurrent; }
            set
            {
                _WorldInfoCurrent = value;
                RaisePropertyChanged("WorldInfoCurrent");
            }
        }

        /// <summary>
        /// Visibility du bouton confirmer
        /// </summary>
        public Visibility ConfirmationVisibility
        {
            get { return _confirmationVisibility; }
            set
            {
                _confirmationVisibility = value;
                RaisePropertyChanged("ConfirmationVisibility");
            }
        }

        public LocalizedString ButtonSearchNewTeamLabel { get; private set; }
        public LocalizedString ButtonSearchExistingTeamLabel { get; private set; }
        public LocalizedString ButtonConfirmLabel { get; private set; }
        public LocalizedString ButtonBuyMicrosLabel { get; private set; }
        public LocalizedString ButtonBuy5SeasonsLabel { get; private set; }
        public LocalizedString ButtonBuy10SeasonsLabel { get; private set; }
        public LocalizedString ManagerLabel { get; private set; }
        public LocalizedString SeeTeamLabel { get; private set; }
        public LocalizedString CreateTeamLabel { get; private set; }
        public LocalizedString CityNameLabel { get; private set; }
        public LocalizedString LatitudeLabel { get; private set; }
        public LocalizedString StadiumLabel { get; private set; }
        public LocalizedFormatedString ActualMicrosLabel { get; private set; }
        public LocalizedFormatedString AvailablePositionLabel { get; private set; }
        public LocalizedFormatedString GoalsLabel { get; private set; }
        public string WorldSeasonNumber { get; private set; }
        public string WorldCurrentDay { get; private set; }
        public string WorldDateBegin { get; private set; }

        public Visibility DisplayRank
        {
            get
            {
                return _displayRank;
            }
            set
            {
                _displayRank = value;
                RaisePropertyChanged("DisplayRank");
            }
        }

#endregion

        /// <summary>
        /// The labels are built even in the designer; the request handlers and default images are
        /// set only at run time. ManagerType still holds its GENERAL_MANAGER default here, so the
        /// first label branch is taken.
        /// </summary>
        public CharacterInscriptionView()
        {
            if (ManagerType == TypeManager.HEAD_COACH || ManagerType == TypeManager.GENERAL_MANAGER)
                ButtonSearchNewTeamLabel = new LocalizedString("Create new team", false);
            else
                ButtonSearchNewTeamLabel = new LocalizedString("Search a free position in a new team", false);
            ButtonSearchExistingTeamLabel = new LocalizedString("Search a free position in an existing team", false);
            ManagerLabel = new LocalizedString(ManagerType.ToString(), false);
            ButtonBuy5SeasonsLabel = new LocalizedString("Take this team for 5 seasons : 500 µ", false);
            ButtonBuy10SeasonsLabel = new LocalizedString("Take this team for 10 seasons : 750 µ", false);
            SeeTeamLabel = new LocalizedString("See team details", false);
            CreateTeamLabel = new LocalizedString("Create team", false);
            CityNameLabel = new LocalizedString("City name", false);
            LatitudeLabel = new LocalizedString("Latitude", false);
            StadiumLabel = new LocalizedString("Stadium", false);
            // The placeholder names and the property names of this object are passed as two arrays
            // paired by position: $FREE_POSTE with AvailablePosition, $TypeManager with
            // ManagerLabel.
            AvailablePositionLabel = new LocalizedFormatedString("Information : Actually $FREE_POSTE free positions of $TypeManager to be filled in existing teams", new string[] { "$FREE_POSTE", "$TypeManager" }, this, new string[] { "AvailablePosition", "ManagerLabel" });
            ButtonConfirmLabel = new LocalizedString("Confirm", false);
            ButtonBuyMicrosLabel = new LocalizedString("Buy µ", false);
            ActualMicrosLabel = new LocalizedFormatedString("You have actually $Micro µ", "$Micro", this, "Micros");
            GoalsLabel = new LocalizedFormatedString("Goals for $TypeManager :", "$TypeManager", this, "ManagerLabel");
            // This subscribes to a static event, which holds a reference to this view for as long
            // as the subscription lasts.
            Localization.LanguageChange += Localization_LanguageChange;

            // In design mode the constructor stops here, so the designer never wires request
            // handlers or loads images.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                return;
            selectStatAgrTeamFull.Completed += SelectStatAgrTeamFullCompleted;
            selectWorld.Completed += SelectWorldCompleted;
            selectFullTeam.Completed += SelectFullTeamCompleted;
            selectObjective.Completed += SelectObjectiveCompleted;
            selectInfoCurrent.Completed += _client_SelectInfoCurrentCompleted;
            // With null data both images fall back to the packaged default picture.
            Emblem = GetBitmapImageOrDefault(null);
            Jersey = GetBitmapImageOrDefault(null);
            _statusCallback = null;
        }
        /// <summary>
        /// Resets the screen and starts the loading chain: a non-null Teams becomes an empty list
        /// (AvailablePosition 0), a null Teams stays null, and then all worlds are requested.
        /// </summary>
        public void Init()
        {
            if (Teams != null)
            {
                List<SqlStatAgrTeamFull> teamSqlLight = new List<SqlStatAgrTeamFull>();
                Teams = teamSqlLight;
            }
            LoadingManager.Instance.StartWaiting();
            selectWorld.DoWork(new SqlFilterWorld(), this);
        }
        void SelectObjectiveCompleted(object sender, SelectObjectiveCompletedEventArgs e)
        {
            // Completions tagged with another user state belong to other callers of the same
            // request type and are skipped.
            if (e.UserState != this)
                return;
            if (e.Error == null)
                ObjectivesDic = e.Result;
            else
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
            LoadingManager.Instance.StopWaiting();
        }

        /// <summary>
        /// A new request object is created on every call and given its own handler; the earlier
        /// one's handler is detached, so only the latest request reports to the stored callback.
        /// </summary>
        public void GetFullTeam(ulong id, SelectFullTeamCallBack statusCallback, ulong idWorld)
        {
            LoadingManager.Instance.StartWaiting();
            // Only one callback is kept; a later call replaces the earlier one before its result
            // arrives.
            _statusCallback = statusCallback;
            selectFullTeam.Completed -= SelectFullTeamCompleted;
            selectFullTeam = new SelectFullTeam();
            selectFullTeam.Completed += SelectFullTeamCompleted;
            selectFullTeam.DoWork(this, id, idWorld);
        }

        void SelectFullTeamCompleted(object sender, SelectFullTeamCompletedEventArgs e)
        {
            if (e.UserState != this)
                return;
            if (e.Error == null)
            {
                FullTeam result = e.Result;
                // When the status is false, SelectedTeam stays unchanged and the server's message
                // is shown. On a communication error the callback is not called at all.
                if (result.statusInfo.Status)
                {
                    SelectedTeam = e.Result;
                    if (_statusCallback != null)
                        _statusCallback(true);
                }
                else
                {
                    FootUsPage.CurrentPage.ShowMessageBox(result.statusInfo.Message, true);
                    if (_statusCallback != null)
                        _statusCallback(false);
                }
            }
            else
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
            LoadingManager.Instance.StopWaiting();
        }
        /// <summary>
        /// Non-empty data is decoded from an in-memory stream; null or zero-length data loads the
        /// default image from application resources instead.
        /// </summary>
        private BitmapImage GetBitmapImageOrDefault(byte[] data)
        {
            if (data != null && data.Length > 0)
            {
                var mem = new System.IO.MemoryStream(data);
                var image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = mem;
                image.EndInit();
                return image;
            }
            else
            {
                // A relative pack URI pointing to the GM.png resource inside the Client assembly.
                Uri uri = new Uri("Client;component/Images/GM.png", UriKind.Relative);
                BitmapImage b = new BitmapImage();
                b.BeginInit();
                // OnLoad makes WPF read the whole image during EndInit, so the resource stream is
                // not needed afterwards.
                b.CacheOption = BitmapCacheOption.OnLoad;
                b.StreamSource = Application.GetResourceStream(uri).Stream;
                b.EndInit();

                return b;
            }
        }

        void SelectWorldCompleted(object sender, SelectWorldCompletedEventArgs e)
        {
            if (e.UserState != this)
                return;
            // Setting Worlds continues the loading chain through FilteredWorlds.
            if (e.Error == null)
                Worlds = e.Result;
            else
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
            LoadingManager.Instance.StopWaiting();
        }
        private void Localization_LanguageChange(object sender, LocalizationLib.Localization.LanguageChangeEventArgs e)
        {
            // Translates the objective lists again in place for the new language, then refreshes
            // the two text properties that read localized names.
            Parameters.Translate(ObjectiveHEADCOACH);
            Parameters.Translate(ObjectiveASSIST_ATT);
            Parameters.Translate(ObjectiveASSIST_DEF);

            RaisePropertyChanged("ManagerLabel");
            RaisePropertyChanged("CurrentGoal");
        }

        #region GetTeam
        /// <summary>
        /// Permet d'obtenir les équipes possibles pour la création d'un poste.
        /// </summary>
        public void SelectTeam()
        {
            LoadingManager.Instance.StartWaiting();

            // Before the week's Friday the previous season is listed, unless the world is still in
            // its first season. Example: Season 5, StartSeason 3, Day Wednesday gives 4; with
            // StartSeason 5 it stays 5. Because Day is nullable, a null Day fails the lifted
            // comparison and the season is kept.
            uint season = (uint)WorldInfoCurrent.Season;

            if (WorldInfoCurrent.Day <= TypeDay.Friday && WorldInfoCurrent.StartSeason < WorldInfoCurrent.Season)
                --season;
            // Publishes the season actually queried, which may be one less than the world's
            // current season.
            SelectedSeason = season;
            var filter = new SqlFilterStatAgrTeam
            {
                TypeLeague = FilterLeague,// Get the selected league.
                Season = season,
                TypeMatch = TypeMatch.REGULAR_SEASON
            };			        
			// The world id comes from WorldInfoCurrent, the last info received, not directly from
			// FilterWorld.
			selectStatAgrTeamFull.DoWork(filter, this, (ulong)WorldInfoCurrent.IdWorld);
        }

        void SelectStatAgrTeamFullCompleted(object sender, SelectStatAgrTeamFullCompletedEventArgs e)
        {
            if (e.UserState != this)
                return;
            if (e.Error == null)
            {
                Teams = e.Result.ToList();
				// The rank column is shown only when the first team has a positive AttPtRank; an
				// empty result hides it.
				if (Teams.Count > 0 && Teams[0].SqlStatAgrTeam.AttPtRank > 0)
					DisplayRank = Visibility.Visible;
				else
					DisplayRank = Visibility.Collapsed;
            }
            else
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
            LoadingManager.Instance.StopWaiting();
        }
        #endregion
        #region GetCurrentSeason
        /// <summary>
        /// Does nothing for a null world. Otherwise it calls Invalidate on the ServerData and
        /// TeamCommon singletons, then issues two requests for the world: its current info, and its
        /// objectives.
        /// </summary>
        public void GetCurrentSeason(SqlWorld world)
        {
            if (world == null)
                return;
            ServerData.Instance.Invalidate();
            TeamCommon.Instance.Invalidate();
            selectInfoCurrent.DoWork(new SqlFilterInfoCurrent() { IdWorld = world.Id }, this);
            // The goals a general manager picks (GetTeam), read from the world's objectives.
            LoadingManager.Instance.StartWaiting();
            selectObjective.DoWork(new SqlFilterObjective(), this, world.Id);
        }
        void _client_SelectInfoCurrentCompleted(object sender, SelectInfoCurrentCompletedEventArgs e)
        {
            if (e.UserState != this)
                return;
            if (e.Error == null)
            {
                // Expects at least one info row: FirstOrDefault yields null for an empty result,
                // and the next reads would then throw.
                WorldInfoCurrent = e.Result.Data.Values.FirstOrDefault();
                SqlInfoCurrent infos = WorldInfoCurrent;
                // At Monday hour 0 the start-time message is shown. The date is shifted by the
                // client-minus-server clock offset: with the client at 14:00 and the server at
                // 12:00 the offset is +2 h, so a stored 08:00 is shown as 10:00.
                if (infos.Day == TypeDay.Monday && infos.Hour == 0)
                {
                    TimeSpan clockOffset = Identifier.Instance.ClientTime - Identifier.Instance.ServerTime;
                    double hours = clockOffset.TotalHours;
                    DateTime dateBegin = (DateTime)infos.Date;
                    DateTime hoursBegin = dateBegin.AddHours(hours);
                    WorldDateBegin = hoursBegin.ToString();
                    TextInfoWorld = new LocalizedFormatedString("INFO_SERVEUR_START", new string[] { "$TIME" }, this, new string[] { "WorldDateBegin" });
                }
                else
                {
                    // A 1-based season count for this world, e.g. Season 7 with StartSeason 5
                    // gives 3.
                    var WorldSeasonNumberActual = (((infos.Season - infos.StartSeason) + 1));
                    WorldSeasonNumber = WorldSeasonNumberActual.ToString();
                    // Day.Value throws if Day is null; the cast yields the enum's numeric value,
                    // which becomes the $DAY text.
                    var WorldCurrentDayActual = (uint)infos.Day.Value;
                    WorldCurrentDay = WorldCurrentDayActual.ToString();
                    TextInfoWorld = new LocalizedFormatedString("INFO_SERVEUR_TIME", new string[] { "$DAY", "$SEASON" }, this, new string[] { "WorldCurrentDay", "WorldSeasonNumber" });
                }
                // Reached on both message branches. The waiting indicator is not stopped here,
                // because SelectTeam starts its own wait and its completion handler stops it.
                SelectTeam();
            }
            else
            {
                // On failure the chain ends here, so no team request is made and the waiting
                // indicator is stopped directly.
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                LoadingManager.Instance.StopWaiting();
            }
        }
        #endregion
    }
}
