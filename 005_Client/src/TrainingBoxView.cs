/*
 * Backs a five-row training planner where each row narrows a training session to a training type
 * and then to a choice, which is a player group, a game or a single player. Row state lives in
 * RowData objects whose property-change events reach _RowChanged, which refills the dependent
 * lists through InitRowTraining and InitRowChoices, resets the downstream selection and recomputes
 * the enable flags before raising OnRowChanged. InitManagerScheme, Players, OpponentPlayers and
 * Selector must all be set before Init, which rebuilds rows from saved trainings by setting
 * session, then type, then choice, so the cascade fills each list before the next step.
 * RegisterTraining sends the new rows plus the loaded trainings to the server, and the reply sets
 * ReloadRequired.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

using DataBaseLite;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Join;
using Server.Sql.FullObject;
using Client.DataView;
using Client.Utils;

namespace Client
{
    /// <summary>
    /// View model for the planner, holding the fixed row array, the manager's session-to-type
    /// scheme and the two player dictionaries from which row choices are built.
    /// </summary>
    public class TrainingBoxView : Client.DataView.DataView
    {
        /// <summary>
        /// Signature of OnRowChanged, which is raised with no arguments after a row change has been
        /// handled.
        /// </summary>
        public delegate void CallbackComplete();

        /// <summary>
        /// Number of rows; it sizes _rows, bounds the loops in the constructor, Init and
        /// InitRowSelectedItem, and matches the five properties Row0 to Row4.
        /// </summary>
        private const int _NB_ROWS = 5;

        #region RowData

        /// <summary>
        /// State of one planner row. Every setter below raises PropertyChanged on each assignment,
        /// even when the value is unchanged, and those notifications are what drive the cascade in
        /// the owning view's _RowChanged.
        /// </summary>
        public class RowData : Client.DataView.DataView
        {
            /// <summary>
            /// Position of the row in the owner's array, fixed at construction.
            /// </summary>
            public int Index { get; private set; }
            /// <summary>
            /// Sessions offered in this row; Init fills it and puts a saved row's own session
            /// first.
            /// </summary>
            public ParameterLocalizedList<TrainingSession> TrainingSessions { get; set; }
            /// <summary>
            /// Training types for the selected session, led by a blank undefined entry;
            /// InitRowTraining fills it.
            /// </summary>
            public ParameterLocalizedList<TypeTraining> Trainings { get; set; }
            /// <summary>
            /// Choices for the selected type, led by an undefined placeholder; filled by
            /// InitRowChoices, or reduced to a single game after a pick in the game selector.
            /// </summary>
            public ObservableCollection<LocalizedDisplayField> Choices { get; set; }

            #region SelectedSession

            private TrainingSession _selectedSession;
            public TrainingSession SelectedSession
            {
                get { return _selectedSession; }
                set { _selectedSession = value; RaisePropertyChanged("SelectedSession"); }
            }

            #endregion


            #region SelectedTraining

            private TypeTraining _selectedTraining;
            public TypeTraining SelectedTraining
            {
                get { return _selectedTraining; }
                set { _selectedTraining = value; RaisePropertyChanged("SelectedTraining"); }
            }

            #endregion

            #region SelectedChoice

            /// <summary>
            /// Typed as the base DisplayField; RegisterTraining reads only its Value, whose meaning
            /// depends on the selected type.
            /// </summary>
            private DisplayField _selectedChoice;
            public DisplayField SelectedChoice
            {
                get { return _selectedChoice; }
                set { _selectedChoice = value; RaisePropertyChanged("SelectedChoice"); }
            }

            #endregion

            #region SelectedEffects

            /// <summary>
            /// Tooltip of the selected session, replaced by the tooltip of the selected type once
            /// one is chosen; null while the session is undefined.
            /// </summary>
            private LocalizedString _selectedEffects;
            public LocalizedString SelectedEffects
            {
                get { return _selectedEffects; }
                set { _selectedEffects = value; RaisePropertyChanged("SelectedEffects"); }
            }

            #endregion

            #region Enabled

            /// <summary>
            /// RegisterTraining turns only enabled rows that have a choice into records; rows built
            /// by the view are switched on right after construction.
            /// </summary>
            private bool _enabled;
            public bool Enabled
            {
                get { return _enabled; }
                set { _enabled = value; RaisePropertyChanged("Enabled"); }
            }

            #endregion

            #region TrainingTypeEnabled

            private bool _typeEnabled;
            public bool TrainingTypeEnabled
            {
                get { return _typeEnabled; }
                set { _typeEnabled = value; RaisePropertyChanged("TrainingTypeEnabled"); }
            }

            #endregion

            #region TrainChoiceEnabled

            private bool _choicesEnabled;
            public bool TrainChoiceEnabled
            {
                get { return _choicesEnabled; }
                set { _choicesEnabled = value; RaisePropertyChanged("TrainChoiceEnabled"); }
            }

            #endregion

            /// <summary>
            /// Enables the type list only when a session is chosen and the list has entries;
            /// InitRowTraining puts a blank entry ahead of the types, so a processed defined
            /// session always has at least one.
            /// </summary>
            public void CheckTrainingType()
            {
                TrainingTypeEnabled = SelectedSession != TrainingSession.TRAINING_SESSION_UNDEFINED && Trainings.Count > 0;
            }

            /// <summary>
            /// Enables the choice list only when a type is chosen and choices exist; InitRowChoices
            /// adds the placeholder first for any defined type, so the count is at least one once
            /// the type has been processed.
            /// </summary>
            public void CheckChoices()
            {
                TrainChoiceEnabled = SelectedTraining != TypeTraining.TYPETRAINING_UNDEFINED && Choices.Count > 0;
            }

            /// <summary>
            /// Starts with every flag off and all lists empty; the owning view then enables the row
            /// and subscribes to its changes.
            /// </summary>
            public RowData(int index)
            {
                Index            = index;
                Enabled          = false;

                TrainingTypeEnabled = false;
                TrainChoiceEnabled  = false;

                TrainingSessions = new ParameterLocalizedList<TrainingSession>();
                Trainings        = new ParameterLocalizedList<TypeTraining>();
                Choices          = new ObservableCollection<LocalizedDisplayField>();
            }
        }

        #endregion

        #region DisplayField

        /// <summary>
        /// Pairs a numeric Value with display text for the choice lists. Value holds whatever the
        /// row's type needs: a player group cast to ulong, a game id or a player id, and
        /// RegisterTraining casts it back according to the training type.
        /// </summary>
        public class DisplayField
        {

            #region Value

			public ulong Value { get; protected set; }

			#endregion

			#region Display

			private string _display;
			/// <summary>
			/// The setter calls OnSetDisplay with the old and new text before storing, so a
			/// subclass can rebuild derived state; this also happens from the constructors below,
			/// before any subclass constructor body has run.
			/// </summary>
			public string Display
			{
				get { return _display; }
				set { OnSetDisplay(_display, value); _display = value; }
			}
			/// <summary>
			/// Hook for subclasses; empty here.
			/// </summary>
			public virtual void OnSetDisplay(string oldString, string nString) { }
			#endregion
			
            public DisplayField( ulong value, string display)
            {
                Value   = value;
                Display = display;
            }         
            /// <summary>
            /// Player entry built from the player's id and its profile-and-type text.
            /// </summary>
            public DisplayField(SqlPlayer sqlPlayer)
            {
                Value   = sqlPlayer.Id;
                Display = sqlPlayer.PlayerProfileAndType;
            }
            public DisplayField(SqlFullGame sqlGame)
            {
                Value   = sqlGame.Id;
                Display = sqlGame.Name;
            }
            /// <summary>
            /// Entry for a training type, built from the enum value and its name.
            /// </summary>
            public DisplayField(TypeTraining training)
            {
                Value   = (ulong)training;
                Display = training.ToString();
            }           
            /// <summary>
            /// Group entry: Value keeps only the first group, and the text joins both groups when
            /// the second is defined, so WR with TE gives Value (ulong)WR and text "WR + TE", while
            /// QB with undefined gives "QB".
            /// </summary>
            public DisplayField(TypePlayerGroup group1, TypePlayerGroup group2)
            {
                Value   = (ulong)group1;
                Display = group1.ToString();
                if (group2 != TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED)
                {
                    Display += " + " + group2.ToString();
                }
            }

            public override string ToString()
            {
               return Display;
            }

            /// <summary>
            /// Equal only when both Value and Display match, so two entries with the same id but
            /// different text are not equal.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj != null && obj is DisplayField)
                {
                    DisplayField o = obj as DisplayField;
                    if (Display == o.Display && Value == o.Value)
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Hashes Value alone; equal fields share Value, so equal objects hash alike, and
            /// fields that differ only in text simply collide.
            /// </summary>
            public override int GetHashCode()
            {
                return (Value.GetHashCode());  
            }
        }

		
        #endregion   


        #region LocalizedDisplayField
        /// <summary>
        /// DisplayField whose text is wrapped in a LocalizedString that is rebuilt on every Display
        /// change, and whose ToString returns the localized value.
        /// </summary>
        public class LocalizedDisplayField : DisplayField
        {
            #region LocalizedDisplay         
            /// <summary>
            /// Assigned first by the base constructor through OnSetDisplay, then rebuilt by later
            /// Display changes and by the UseIDOnly setter.
            /// </summary>
            public LocalizedString LocalizedDisplay { get; set; }
			#endregion

            #region Property

			/// <summary>
			/// Field initializers run before the base constructor, so the OnSetDisplay call made
			/// from that constructor sees false here.
			/// </summary>
			private bool m_UseIDOnly = false;
			public bool UseIDOnly
			{
				get { return m_UseIDOnly; }
				// Only a real change rebuilds LocalizedDisplay, from its current ID and the new
				// flag; assigning the same value does nothing.
				set
				{
					if (m_UseIDOnly != value)
					{
						m_UseIDOnly = value;
						LocalizedDisplay = new LocalizedString(LocalizedDisplay.ID, m_UseIDOnly);
					}
				}

			}
		
            #endregion				
			
				
            /// <summary>
            /// The base constructor wraps the player text with the flag off; switching UseIDOnly on
            /// then rebuilds it from the same ID with the flag set.
            /// </summary>
            public LocalizedDisplayField(SqlPlayer sqlPlayer)
                : base(sqlPlayer)
            {
                this.UseIDOnly = true;
            }

            /// <summary>
            /// Used for game entries, often with empty text that is replaced later through Display;
            /// that assignment rebuilds the localized string with the flag already applied.
            /// </summary>
            public LocalizedDisplayField(ulong value, string display, bool useIDOnly)
                : base(value, display)
            {
                this.UseIDOnly = useIDOnly;
            }

            /// <summary>
            /// The flag is raised when either group is defined, so only the all-undefined
            /// placeholder keeps it off.
            /// </summary>
            public LocalizedDisplayField(TypePlayerGroup group1, TypePlayerGroup group2)
                : base(group1, group2)
            {
                if (group1 != TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED || group2 != TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED)
                {
                    this.UseIDOnly = true;
                }
            }                      
            
            /// <summary>
            /// Ignores the old text and wraps the new text with the current flag.
            /// </summary>
            public override void OnSetDisplay(string oldString, string nString)
            {
                LocalizedDisplay = new LocalizedString(nString, m_UseIDOnly); 
            }
            
            #region ToString
			/// <summary>
			/// Any list that renders entries through ToString shows the localized value rather than
			/// the raw Display text.
			/// </summary>
			public override string ToString()
			{
                return this.LocalizedDisplay.LocalizedValue;
			}
			#endregion
        }
        #endregion
        /// <summary>
        /// In design mode the row array stays null and no rows exist. Otherwise five rows are
        /// created, enabled and wired to _RowChanged, which is the only path by which row edits
        /// refill the lists.
        /// </summary>
        public TrainingBoxView()
        {
            if ( DesignerProperties.GetIsInDesignMode(new DependencyObject()) )
                return;
            _rows = new RowData[_NB_ROWS];
            for (int i = 0; i < _NB_ROWS; ++i)
            {
                _rows[i]         = new RowData(i);
                _rows[i].Enabled = true;
                _rows[i].PropertyChanged += _RowChanged;
            }
        }


        /// <summary>
        /// Raised after every row change that _RowChanged handles; one user edit can raise it
        /// several times, because resetting a downstream selection fires further changes.
        /// </summary>
        public event CallbackComplete OnRowChanged = null;

        /// <summary>
        /// Cascades one row change. A session change refills the types and resets the type to
        /// undefined; that reset re-enters this handler, which clears the choices and leaves the
        /// choice null. A type change refills the choices and selects the first one. Every handled
        /// change then recomputes both enable flags and raises OnRowChanged.
        /// </summary>
        private void _RowChanged(object sender, PropertyChangedEventArgs e)
        {
            // The two flag properties are skipped because CheckChoices and CheckTrainingType below
            // set them, and handling their notifications would re-enter this handler endlessly.
            if(e.PropertyName == "TrainingTypeEnabled" || e.PropertyName == "TrainChoiceEnabled")
                return;
            RowData row = sender as RowData;
            if ( row != null )
            {
                switch (e.PropertyName)
                {
                    case "SelectedSession" : InitRowTraining(row); row.SelectedTraining = TypeTraining.TYPETRAINING_UNDEFINED; break;
                    // For a defined type, Choices[0] is the undefined-group placeholder, so it
                    // becomes the default choice; for an undefined type the list is empty and the
                    // choice becomes null.
                    case "SelectedTraining": InitRowChoices(row);  row.SelectedChoice = row.Choices.Count > 0 ? row.Choices[0] : null; break;
                }
            }
            row.CheckChoices();
            row.CheckTrainingType();
            if (OnRowChanged != null)
            {
                OnRowChanged();
            }
        }

        /// <summary>
        /// Rows in display order; indices 0 to 4 back Row0 to Row4.
        /// </summary>
        private RowData[]              _rows;

        /// <summary>
        /// Row0 to Row4 expose single rows for binding; each setter replaces its array slot
        /// directly.
        /// </summary>
        public RowData Row0
        {
            get { return _rows[0]; }
            set { _rows[0] = value; }
        }

        public RowData Row1
        {
            get { return _rows[1]; }
            set { _rows[1] = value; }
        }

        public RowData Row2
        {
            get { return _rows[2]; }
            set { _rows[2] = value; }
        }

        public RowData Row3
        {
            get { return _rows[3]; }
            set { _rows[3] = value; }
        }

        public RowData Row4
        {
            get { return _rows[4]; }
            set { _rows[4] = value; }
        }

        /// <summary>
        /// Game picker that names saved games in Init and InitRowSelectedItem and is opened by
        /// OpenGameSelector.
        /// </summary>
        public TrainingGameSelector Selector { get; set; }

        /// <summary>
        /// The team's own players, the source of choices for the fit, advise and leader types; Init
        /// returns early while this is null.
        /// </summary>
        public SqlDictionaryPlayerJoin Players
        {
            get { return _players; }
            set { _players = value; }

        }

        /// <summary>
        /// The opponent's players, the source of choices for the two analysis types; Init also
        /// returns early while this is null.
        /// </summary>
        public SqlDictionaryPlayerJoin OpponentPlayers
        {
            get { return _opponentPlayers; }
            set { _opponentPlayers = value; }
        }

        #region ReloadRequired

        bool _reloadRequired = false;
        /// <summary>
        /// Set to true after every save reply, whatever its outcome, and raises a property change
        /// each time it is assigned.
        /// </summary>
        public bool ReloadRequired
        {
            get { return _reloadRequired; }
            set { _reloadRequired = value; RaisePropertyChanged("ReloadRequired"); }
        }
        #endregion

        /// <summary>
        /// Row waiting for a game from the selector; OpenGameSelector sets it and _OnGameSelection
        /// clears it once the pick is handled.
        /// </summary>
        private RowData                         _currentRow;
        private SqlDictionaryPlayerJoin         _players;               
        private SqlDictionaryPlayerJoin         _opponentPlayers;                 
        /// <summary>
        /// Current save request; each RegisterTraining call replaces it.
        /// </summary>
        private RegisterTraining                registerTraining = new RegisterTraining();
        /// <summary>
        /// Training types allowed under each session for this manager; it builds the type lists and
        /// tells which session a saved training belongs to.
        /// </summary>
        private Dictionary
            <TrainingSession,
            ParameterLocalizedList
            <TypeTraining>>                     _managerScheme;
        /// <summary>
        /// Manager kind; it decides whether group choices are offered and is stamped on every saved
        /// record.
        /// </summary>
        private TypeManager                     _managerType;
        private CommonView                      _commonView = CommonView.Instance;
        /// <summary>
        /// Saved trainings last passed to Init; on save they are sent back unchanged as the update
        /// list.
        /// </summary>
        private List<Server.Sql.Object.SqlTraining> _trainings;

        /// <summary>
        /// Must run before Init and before any row gets a defined session, since both index
        /// _managerScheme.
        /// </summary>
        public void InitManagerScheme( TypeManager                                                   typeManager,
                                       Dictionary<TrainingSession,
                                       ParameterLocalizedList<TypeTraining>>                         managerScheme)
        {
            _managerScheme = managerScheme;
            _managerType   = typeManager;
        }

        /// <summary>
        /// Rebuilds the rows from saved trainings: row i shows the i-th saved training, and rows
        /// past the end are reset to an open choice of session. The list is stored even when the
        /// method then returns early because trainings, Players or OpponentPlayers is null. For a
        /// saved row, the session is set and then the type, and each assignment passes through
        /// _RowChanged, so the dependent list is filled before the matching choice is picked.
        /// </summary>
        public void Init(List<SqlTraining> trainings, ParameterLocalizedList<TrainingSession> trainingSession, ParameterLocalizedList<TrainingSession> trainingSessionAvailable)
        {
            _trainings = trainings;

            if (_trainings == null || Players == null || OpponentPlayers == null)
                return;                        
            for (int index = 0; index < _NB_ROWS; ++index)
            {
                // Rows beyond the saved count offer every available session with none selected;
                // that undefined selection clears their types and choices through _RowChanged.
                if (_trainings.Count <= index)
                {
                    _rows[index].TrainingSessions.Clear();
                    _rows[index].SelectedEffects = null;
                    foreach ( ParameterLocalized training in trainingSessionAvailable)
                    {
                        _rows[index].TrainingSessions.Add(training);
                    }                     
                    _rows[index].SelectedSession = TrainingSession.TRAINING_SESSION_UNDEFINED;
                }
                else
                {
                    SqlTraining training = _trainings[index];

                    TrainingSession session = TrainingSession.TRAINING_SESSION_UNDEFINED;

                    ParameterLocalized toSelect = new ParameterLocalized(training.TypeTraining);

                    // The session is the first scheme key whose type list holds the saved type;
                    // when no key matches, FirstOrDefault yields the enum's default value.
                    session = _managerScheme.Keys.FirstOrDefault( key =>
                    _managerScheme[key].FirstOrDefault(
                    value =>
                    (TypeTraining)value.Value == training.TypeTraining) != null);
                    _rows[index].TrainingSessions.Clear();                   
                    // The row's own session comes from the full session list and is placed first,
                    // followed by the available sessions other than that element, so a saved row
                    // still lists its session even when it is not among the available ones.
                    ParameterLocalized forcedElement =
                        trainingSession.FirstOrDefault(
                        value => (TrainingSession)value.Value == session);   
                    _rows[index].TrainingSessions.Add(forcedElement);
                    foreach (var element in trainingSessionAvailable)
                    {
                        if (forcedElement != element)
                            _rows[index].TrainingSessions.Add(element);
                    }

                    _rows[index].SelectedSession = session;

                    // Selects the scheme entry that matches the saved type; the assignment makes
                    // _RowChanged fill Choices and select the placeholder.
                    int idx = _managerScheme[session].IndexOf(toSelect);
                    _rows[index].SelectedTraining = (TypeTraining)_managerScheme[session][idx].Value;
                    // For game types the saved game is appended and named through Selector,
                    // because InitRowChoices adds nothing beyond the placeholder for these types.
                    switch (_rows[index].SelectedTraining)
                    {
                        case TypeTraining.OFFENSIVE_GAME_FIT:
                        case TypeTraining.SPECIAL_TEAM_GAME_FIT:
                        case TypeTraining.DEFENSIVE_GAME_FIT:
                        case TypeTraining.SCRIMMAGE_OFFENSE:
                        case TypeTraining.SCRIMMAGE_SPECIAL_TEAM:
                        case TypeTraining.SCRIMMAGE_DEFENSE:
                        {
                            LocalizedDisplayField gameField = new LocalizedDisplayField((ulong)training.IdGame.Value, string.Empty, true);
                            gameField.Display = Selector.GetFullGameName((uint)gameField.Value);
                            _rows[index].Choices.Add(gameField);
                            break;
                        }
                    }
                    // Picks the choice matching the saved record: the first group for group types,
                    // the game id for game types, the player id for player types. When nothing
                    // matches, the placeholder chosen by _RowChanged stays selected.
                    foreach (DisplayField item in _rows[index].Choices)
                    {
                        switch (training.TypeTraining)
                        {
                            case TypeTraining.TEAM_PLAY:
                            case TypeTraining.ARM_TECHNIC:
                            case TypeTraining.HAND_TECHNIC:
                            case TypeTraining.FOOT_TECHNIC:
                            case TypeTraining.KICK_TECHNIC:
                            case TypeTraining.PROGRESSION:
                            case TypeTraining.RECOVERY:
                            case TypeTraining.STAMINA:
                            case TypeTraining.CHALLENGE:
                            {
                                // Group entries keep the first group in Value, so a saved WR and
                                // TE record matches the "WR + TE" entry.
                                if ((TypePlayerGroup)item.Value == training.TypePlayerGroup1)
                                {
                                    _rows[index].SelectedChoice = item;
                                }
                                break;
                            }
                            case TypeTraining.OFFENSIVE_GAME_FIT:
                            case TypeTraining.SPECIAL_TEAM_GAME_FIT:
                            case TypeTraining.DEFENSIVE_GAME_FIT:
                            case TypeTraining.SCRIMMAGE_OFFENSE:
                            case TypeTraining.SCRIMMAGE_SPECIAL_TEAM:
                            case TypeTraining.SCRIMMAGE_DEFENSE:
                            {
                                if ((uint)item.Value == training.IdGame)
                                {
                                    _rows[index].SelectedChoice = item;
                                }
                                break;
                            }
                            case TypeTraining.OFFENSIVE_PLAYER_ANALYSIS:
                            case TypeTraining.DEFENSIVE_PLAYER_ANALYSIS:
                            case TypeTraining.OFFENSIVE_PLAYER_FIT:
                            case TypeTraining.ADVISE_DEFENSIVE_PLAYER:
                            case TypeTraining.DEFENSIVE_PLAYER_FIT:
                            case TypeTraining.CHOOSE_OFFENSIVE_LEADER:
                            case TypeTraining.ADVISE_OFFENSIVE_PLAYER:
                            case TypeTraining.CHOOSE_DEFENSIVE_LEADER:
                            {
                                if (item.Value == training.IdPlayer)
                                {
                                    _rows[index].SelectedChoice = item;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refills the type list for the row's session. An undefined session leaves the list empty
        /// and clears the effects text. Otherwise the session's tooltip, looked up among the row's
        /// own sessions, becomes the effects text, and the list becomes a blank undefined entry
        /// followed by the scheme's types for that session.
        /// </summary>
        public void InitRowTraining(RowData row)
        {            
            row.Trainings.Clear();
            if (row.SelectedSession == TrainingSession.TRAINING_SESSION_UNDEFINED)
            {
                row.SelectedEffects = null;
                return;
            }
            ParameterLocalized item = row.TrainingSessions.FirstOrDefault(value => ((TrainingSession)value.Value == row.SelectedSession));          
            row.SelectedEffects = item.ToolTip as LocalizedString;

            row.Trainings.Add(new ParameterLocalized(TypeTraining.TYPETRAINING_UNDEFINED, " "));			
            foreach (var training in _managerScheme[row.SelectedSession])
            {
                row.Trainings.Add(training);
            }
        }

        /// <summary>
        /// Refills the choices for the row's type. An undefined type leaves the list empty.
        /// Otherwise the type's tooltip replaces the effects text, the all-undefined group entry
        /// goes first as the placeholder, and the rest depends on the type. Game types get nothing
        /// more here; Init or the selector adds their game.
        /// </summary>
        public void InitRowChoices(RowData row)
        {
            row.Choices.Clear();
            if (row.SelectedTraining == TypeTraining.TYPETRAINING_UNDEFINED)
                return;
            ParameterLocalized item = row.Trainings.FirstOrDefault(value => ((TypeTraining)value.Value == row.SelectedTraining));               
            row.SelectedEffects = item.ToolTip as LocalizedString;
            row.Choices.Add(new LocalizedDisplayField(TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED, TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED));
            
            switch (row.SelectedTraining)
            {
                case TypeTraining.TEAM_PLAY:
                case TypeTraining.ARM_TECHNIC:
                case TypeTraining.HAND_TECHNIC:
                case TypeTraining.FOOT_TECHNIC:
                case TypeTraining.KICK_TECHNIC:
                case TypeTraining.PROGRESSION:
                case TypeTraining.RECOVERY:
                case TypeTraining.STAMINA:
                case TypeTraining.CHALLENGE:
                    // Managers of any other kind see only the placeholder for these types.
                    if (_managerType == TypeManager.HEAD_COACH || _managerType == TypeManager.ASSIST_ATT)
                    {
                        // Eight entries, with WR and TE sharing one and P and K sharing another;
                        // RegisterTraining derives the second group from the first.
                        row.Choices.Add(new LocalizedDisplayField(TypePlayerGroup.QB, TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED));
                        row.Choices.Add(new LocalizedDisplayField(TypePlayerGroup.HB, TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED));
                        row.Choices.Add(new LocalizedDisplayField(TypePlayerGroup.WR, TypePlayerGroup.TE));
                        row.Choices.Add(new LocalizedDisplayField(TypePlayerGroup.OL, TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED));
                        row.Choices.Add(new LocalizedDisplayField(TypePlayerGroup.DL, TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED));
                        row.Choices.Add(new LocalizedDisplayField(TypePlayerGroup.LB, TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED));
                        row.Choices.Add(new LocalizedDisplayField(TypePlayerGroup.DB, TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED));
                        row.Choices.Add(new LocalizedDisplayField(TypePlayerGroup.P, TypePlayerGroup.K));
                    }
                    break;

                case TypeTraining.OFFENSIVE_PLAYER_ANALYSIS:
                    // Only players whose type lies in the QB to P range of the enum are offered;
                    // the three player branches below use the same filter.
                    foreach (SqlPlayer player in OpponentPlayers.Data.Values)
                    {
                        if (player.IdPlayerType >= Player_Type.QB
                         && player.IdPlayerType <= Player_Type.P)
                        {
                            row.Choices.Add(new LocalizedDisplayField(player));
                        }
                    }
                    break;

                case TypeTraining.DEFENSIVE_PLAYER_ANALYSIS:
                    foreach (SqlPlayer player in OpponentPlayers.Data.Values)
                    {
                        if (player.IdPlayerType >= Player_Type.QB
                         && player.IdPlayerType <= Player_Type.P)
                        {
                            row.Choices.Add(new LocalizedDisplayField(player));
                        }
                    }
                    break;

                // These three types, like the three in the next branch, draw from the team's own
                // players rather than the opponent's.
                case TypeTraining.OFFENSIVE_PLAYER_FIT:
                case TypeTraining.DEFENSIVE_PLAYER_FIT:
                case TypeTraining.ADVISE_OFFENSIVE_PLAYER:
                    foreach (SqlPlayer player in Players.Data.Values)
                    {
                        if (player.IdPlayerType >= Player_Type.QB
                         && player.IdPlayerType <= Player_Type.P)
                        {
                            row.Choices.Add(new LocalizedDisplayField(player));
                        }
                    }
                    break;

                case TypeTraining.ADVISE_DEFENSIVE_PLAYER:
                case TypeTraining.CHOOSE_OFFENSIVE_LEADER:
                case TypeTraining.CHOOSE_DEFENSIVE_LEADER:
                    foreach (SqlPlayer player in Players.Data.Values)
                    {
                        if (player.IdPlayerType >= Player_Type.QB
                         && player.IdPlayerType <= Player_Type.P)
                        {
                            row.Choices.Add(new LocalizedDisplayField(player));
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Reapplies saved trainings for one session. Each saved training whose type is in that
        /// session's scheme is written into the current row: its type is set, which refills the
        /// choices, the saved game is added for game types, and the matching choice is selected.
        /// The row index advances only when a choice matched, so an unmatched training's row is
        /// reused by the next training.
        /// </summary>
        public void InitRowSelectedItem(TrainingSession session)
        {
            if (_trainings == null)
                return;
            int index = 0;
            foreach (SqlTraining training in _trainings)
            {               
                ParameterLocalized toSelect = new ParameterLocalized(training.TypeTraining);
                if(_managerScheme[session].Contains(toSelect))                
                {                    
                    int idx = _managerScheme[session].IndexOf(toSelect);
                    _rows[index].SelectedTraining = (TypeTraining)_managerScheme[session][idx].Value;
                    switch (_rows[index].SelectedTraining)
                    {
                        case TypeTraining.OFFENSIVE_GAME_FIT:
                        case TypeTraining.SPECIAL_TEAM_GAME_FIT:
                        case TypeTraining.DEFENSIVE_GAME_FIT:
                        case TypeTraining.SCRIMMAGE_OFFENSE:
                        case TypeTraining.SCRIMMAGE_SPECIAL_TEAM:
                        case TypeTraining.SCRIMMAGE_DEFENSE:
                            {
                                LocalizedDisplayField gameField = new LocalizedDisplayField((ulong)training.IdGame.Value, string.Empty, true);
                            gameField.Display = Selector.GetFullGameName((uint)gameField.Value);
                            _rows[index].Choices.Add(gameField);
                            break;
                            }
                    }
                    foreach( DisplayField item in _rows[index].Choices )
                    {
                        switch( training.TypeTraining )
                        {                           
                            case TypeTraining.TEAM_PLAY:
                            case TypeTraining.ARM_TECHNIC:
                            case TypeTraining.HAND_TECHNIC:
                            case TypeTraining.FOOT_TECHNIC:
                            case TypeTraining.KICK_TECHNIC:
                            case TypeTraining.PROGRESSION:
                            case TypeTraining.RECOVERY:
                            case TypeTraining.STAMINA:
                            case TypeTraining.CHALLENGE:
                                {
                                    if ( (TypePlayerGroup)item.Value == training.TypePlayerGroup1 )
                                    {
                                        _rows[index].SelectedChoice = item;
                                        ++index;
                                    }
                                    break;
                                }
                            case TypeTraining.OFFENSIVE_GAME_FIT:
                            case TypeTraining.SPECIAL_TEAM_GAME_FIT:
                            case TypeTraining.DEFENSIVE_GAME_FIT:
                            case TypeTraining.SCRIMMAGE_OFFENSE:
                            case TypeTraining.SCRIMMAGE_SPECIAL_TEAM:
                            case TypeTraining.SCRIMMAGE_DEFENSE:
                                {
                                    if ( (uint)item.Value == training.IdGame )
                                    {
                                        _rows[index].SelectedChoice = item;
                                        ++index;
                                    }
                                    break;
                                }
                            case TypeTraining.OFFENSIVE_PLAYER_ANALYSIS:
                            case TypeTraining.DEFENSIVE_PLAYER_ANALYSIS:
                            case TypeTraining.OFFENSIVE_PLAYER_FIT:
                            case TypeTraining.ADVISE_DEFENSIVE_PLAYER:
                            case TypeTraining.DEFENSIVE_PLAYER_FIT:
                            case TypeTraining.CHOOSE_OFFENSIVE_LEADER:
                            case TypeTraining.ADVISE_OFFENSIVE_PLAYER:
                            case TypeTraining.CHOOSE_DEFENSIVE_LEADER:
                                {
                                    if ( item.Value == training.IdPlayer )
                                    {
                                        _rows[index].SelectedChoice = item;
                                        ++index;
                                    }
                                    break;
                                }
                        }
                    }
                    // Stops the scan once every row has been filled.
                    if ( index >= _NB_ROWS )
                        break;
                }
            }
        }

        /// <summary>
        /// Defaults to the shared CommonView instance; the setter can replace it.
        /// </summary>
        public CommonView CommonView
        {
            get { return _commonView; }
            set { _commonView = value; }
        }

        /// <summary>
        /// Builds the save request. Every training loaded by Init goes into the update list
        /// unchanged, and each enabled row with a selected choice becomes a new record for the
        /// current team and manager in the creation list. Rows with an undefined type have no
        /// choice and are skipped. Both lists and the world id go to a new request while the
        /// loading indicator runs, and the reply arrives in _RegisterTrainingCompleted.
        /// </summary>
        public void RegisterTraining()
        {            
            ObservableCollection<SqlTraining> creation = new ObservableCollection<SqlTraining>();
            ObservableCollection<SqlTraining> update   = new ObservableCollection<SqlTraining>();
            foreach (var training in _trainings)
            {
                ParameterLocalized toSelect = new ParameterLocalized((object)training.TypeTraining);
                update.Add(training);
            }          
            foreach (RowData row in _rows)
            {
                SqlTraining training;
                if (row.Enabled && row.SelectedChoice != null)
                {
                    training = new SqlTraining();
                    training.IdTeam = (uint)Identifier.Instance.IdTeam;
                    training.TypeManager = _managerType;
                    training.TypeTraining = row.SelectedTraining;

                    // Fills the record's target fields from Value according to the type family;
                    // fields that the family does not use are zeroed or set to undefined.
                    switch (training.TypeTraining)
                    {
                        case TypeTraining.TEAM_PLAY:
                        case TypeTraining.ARM_TECHNIC:
                        case TypeTraining.HAND_TECHNIC:
                        case TypeTraining.FOOT_TECHNIC:
                        case TypeTraining.KICK_TECHNIC:
                        case TypeTraining.PROGRESSION:
                        case TypeTraining.RECOVERY:
                        case TypeTraining.STAMINA:
                        case TypeTraining.CHALLENGE:
                        {
                            training.IdPlayer = 0;
                            training.IdGame = 0;
                            // Value holds the group cast to ulong; it is cast back through int to
                            // the enum.
                            training.TypePlayerGroup1 = (TypePlayerGroup)(int)row.SelectedChoice.Value;
                            // Paired entries store only the first group, so the second is derived
                            // here: WR gives TE, P gives K,
                            // anything else gives undefined.
                            training.TypePlayerGroup2 = training.TypePlayerGroup1 == TypePlayerGroup.WR ? TypePlayerGroup.TE :
                                                        training.TypePlayerGroup1 == TypePlayerGroup.P ? TypePlayerGroup.K : TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED;
                            break;
                        }
                        case TypeTraining.OFFENSIVE_GAME_FIT:
                        case TypeTraining.SPECIAL_TEAM_GAME_FIT:
                        case TypeTraining.DEFENSIVE_GAME_FIT:
                        case TypeTraining.SCRIMMAGE_OFFENSE:
                        case TypeTraining.SCRIMMAGE_SPECIAL_TEAM:
                        case TypeTraining.SCRIMMAGE_DEFENSE:
                        {
                            training.IdPlayer = 0;
                            // Value holds the game id, narrowed to uint as in Init's comparisons.
                            training.IdGame = (uint)row.SelectedChoice.Value;
                            training.TypePlayerGroup1 = TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED;
                            training.TypePlayerGroup2 = TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED;
                            break;
                        }
                        case TypeTraining.OFFENSIVE_PLAYER_ANALYSIS:
                        case TypeTraining.DEFENSIVE_PLAYER_ANALYSIS:
                        case TypeTraining.OFFENSIVE_PLAYER_FIT:
                        case TypeTraining.ADVISE_DEFENSIVE_PLAYER:
                        case TypeTraining.DEFENSIVE_PLAYER_FIT:
                        case TypeTraining.CHOOSE_OFFENSIVE_LEADER:
                        case TypeTraining.ADVISE_OFFENSIVE_PLAYER:
                        case TypeTraining.CHOOSE_DEFENSIVE_LEADER:
                        {
                            // Value holds the player id unchanged.
                            training.IdPlayer = (ulong)row.SelectedChoice.Value;
                            training.IdGame = 0;
                            training.TypePlayerGroup1 = TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED;
                            training.TypePlayerGroup2 = TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED;
                            break;
                        }
                    }
                    creation.Add(training);
                }
            }
            // A fresh request object is created for each save, and its completion handler is
            // attached before DoWork starts.
            registerTraining = new RegisterTraining();            
            registerTraining.Completed += _RegisterTrainingCompleted;
            LoadingManager.Instance.StartWaiting();
            registerTraining.DoWork(creation.ToList(), update.ToList(), Identifier.Instance.IdWorld);
        }

        /// <summary>
        /// Runs when the save reply arrives: it stops the loading indicator and detaches itself
        /// from the finished request.
        /// </summary>
        void _RegisterTrainingCompleted(object sender, RegisterTrainingCompletedEventArgs e)
        {
            LoadingManager.Instance.StopWaiting();
            registerTraining.Completed -= _RegisterTrainingCompleted;
            // A failed save says so (its status message is a Localized id); the stored plan is
            // then shown again.
            if (e.Error != null || e.Result == null || !e.Result.Status)
                FootUsPage.CurrentPage.ShowMessageBox(e.Result != null && e.Result.Message != null ? e.Result.Message : "ERROR_COM", true);
            // Set on success and failure alike.
            ReloadRequired = true;
        }

        /// <summary>
        /// Opens the game picker for the row at index when its type is a game type, closing the
        /// combo's own dropdown first. The picker is filtered to defensive, offensive or
        /// special-team games by type and starts on the row's current choice value, or 0 when
        /// nothing is selected. _currentRow is set first and is cleared only for defined types that
        /// use no game.
        /// </summary>
        public void OpenGameSelector(int index, TrainingComboBox currentCombo )
        {
            _currentRow = _rows[index];
            if ( _currentRow.SelectedTraining != TypeTraining.TYPETRAINING_UNDEFINED )
            {
                switch (_currentRow.SelectedTraining)
                {
                    case TypeTraining.DEFENSIVE_GAME_FIT:
                    case TypeTraining.SCRIMMAGE_DEFENSE:
                        currentCombo.IsDropDownOpen = false;
                        Selector.Show( TypeGameGroup.DEFENSIVE
                                     , new GameValidation( _OnGameSelection )
                                     , (uint)(_currentRow.SelectedChoice != null ? _currentRow.SelectedChoice.Value : 0) );
                        break;
                    case TypeTraining.OFFENSIVE_GAME_FIT:
                    case TypeTraining.SCRIMMAGE_OFFENSE:
                        currentCombo.IsDropDownOpen = false;
                        Selector.Show( TypeGameGroup.OFFENSIVE
                                     , new GameValidation( _OnGameSelection )
                                     , (uint)(_currentRow.SelectedChoice != null ? _currentRow.SelectedChoice.Value : 0) );
                        break;
                    case TypeTraining.SPECIAL_TEAM_GAME_FIT:
                    case TypeTraining.SCRIMMAGE_SPECIAL_TEAM:
                        currentCombo.IsDropDownOpen = false;
                        Selector.Show( TypeGameGroup.SPECIAL
                                     , new GameValidation( _OnGameSelection )
                                     , (uint)(_currentRow.SelectedChoice != null ? _currentRow.SelectedChoice.Value : 0) );
                        break;
                    default:
                        _currentRow = null;
                        break;
                }
            }
        }

        /// <summary>
        /// Handles the picker's result when a row is pending and a game came back: the row's
        /// choices become just that game, named by the picker. The selection passes through null,
        /// so the setter fires twice and the row's handler runs for both. The pending row is then
        /// released, and the whole plan is saved at once through RegisterTraining.
        /// </summary>
        private void _OnGameSelection(SqlFullTeamGame game, string name)
        {
            if (_currentRow != null && game != null)
            {
                LocalizedDisplayField gameField = new LocalizedDisplayField((ulong)game.IdGame.Value, name, true);
                _currentRow.Choices.Clear();
                _currentRow.Choices.Add(gameField);
                _currentRow.SelectedChoice = null;
                _currentRow.SelectedChoice = gameField;
                _currentRow = null;
                RegisterTraining();
            }
        }
    }
}
