/*
 * Loads the team's games asynchronously and files them into a tree: game group, then TypeGame,
 * then FormationName, then a list of games. The selector control walks down this tree through
 * InitFormations, InitVariations, InitGames and InitChoice, in that order. Each step records the
 * key it used in a _current field, and the next step depends on it. A dictionary keyed by game ID
 * backs preselection and GetFullGameName. The properties raise change notifications so that bound
 * lists and selections update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using Client.DataView;
using Client.Utils;
using DataBaseLite;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.FullObject;
using Server.Sql.Join;

namespace Client
{

    public class TrainingGameSelectorView : DataView.DataView
    {
        #region Attributs

        /// <summary>
        /// Stays null until a load succeeds, so InitFormations returns false before then.
        /// </summary>
        PlayBook _playbook;
        Dictionary<uint, SqlFullTeamGame> _gameDictionary;

        /// <summary>
        /// The keys chosen so far. The next level's lookup depends on them, so the Init methods
        /// must be called in order.
        /// </summary>
        TypeGameGroup _currentGroup;
        TypeGame _currentType;
        string _currentVariation;
        #endregion

        #region Properties

        /// <summary>
        /// Path of the chosen game, in the form type/variation/name.
        /// </summary>
        string _currentGame;
        public string CurrentGame
        {
            get{return _currentGame;}
            set
            {
                _currentGame = value;
                RaisePropertyChanged("CurrentGame");
            }
        }

        ObservableCollection<SqlFullTeamGame> _games;
        public ObservableCollection<SqlFullTeamGame> Games
        {
            get { return _games; }
            set
            {
                _games = value;
                RaisePropertyChanged("Games");
            }
        }

        SqlFullTeamGame _selectedGame;
        public SqlFullTeamGame SelectedGame
        {
            get { return _selectedGame; }
            set
            {
                _selectedGame = value;
                RaisePropertyChanged("SelectedGame");
            }
        }


        public ObservableCollection<string> Variations { get; private set; }

        string _selectedVariation;
        public string SelectedVariation
        {
            get { return _selectedVariation; }
            set
            {
                _selectedVariation = value;
                RaisePropertyChanged("SelectedVariation");
            }
        }

        public ParameterLocalizedList<TypeGame> Formations { get; private set; }
        ParameterLocalized _selectedFormation;
        public ParameterLocalized SelectedFormation
        {
            get { return _selectedFormation; }
            set
            {
                _selectedFormation = value;
                RaisePropertyChanged("SelectedFormation");
            }
        }

        public PlaybookDisplay Display { get; set; }

        bool _isInitialized;
        public bool IsInitialized
        {
            get { return _isInitialized; }
            set
            {
                _isInitialized = value;
                RaisePropertyChanged("IsInitialized");
            }
        }
        #endregion

        #region Constructor
        public TrainingGameSelectorView()
        {
            if (DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
                return;
            Formations = new ParameterLocalizedList<TypeGame>();
            Variations = new ObservableCollection<string>();
        }
        #endregion

        /// <summary>
        /// Init replaces this instance, so each load subscribes only the fresh one.
        /// </summary>
        SelectFullTeamGame selectFullTeamGame = new SelectFullTeamGame();

        public void Init()
        {
            // Reset before the request so that bindings show the selector as not ready while
            // loading.
            IsInitialized = false;
            selectFullTeamGame = new SelectFullTeamGame();
            selectFullTeamGame.Completed += new EventHandler<SelectFullTeamGameCompletedEventArgs>(_SelectFullTeamGameCompleted);
            LoadingManager.Instance.StartWaiting();
            selectFullTeamGame.DoWork(new SqlFilterTeamGame { IdTeam = Identifier.Instance.IdTeam }, Identifier.Instance.IdWorld);
        }


        void _SelectFullTeamGameCompleted(object sender, SelectFullTeamGameCompletedEventArgs e)
        {
            // On error the previous playbook and dictionary are kept and IsInitialized stays
            // false. Either way, the waiting indicator is stopped.
            if (e.Error == null)
            {
                _playbook = new PlayBook();
                _gameDictionary = new Dictionary<uint, SqlFullTeamGame>();
                foreach (var data in e.Result.Data.Values)
                {
                    // On a duplicate ID the first entry is kept, and later copies are not added to
                    // the tree either.
                    if (!_gameDictionary.ContainsKey(data.IdGame.Value))
                    {
                        _gameDictionary.Add(data.IdGame.Value, data);
                        _playbook.Add(data);
                    }
                }
                IsInitialized = true;
            }

            LoadingManager.Instance.StopWaiting();
        }

        #region Public methods
        public bool InitFormations(TypeGameGroup gameGroup,uint IdGame)
        {
            // Returns false, changing nothing, if nothing is loaded yet or the team has no games
            // in this group.
            if (_playbook != null && _playbook.Formations.ContainsKey(gameGroup))
            {
                // A preselection happens only for a non-zero ID found in the loaded games.
                // Otherwise all selections start empty.
                SqlFullTeamGame gameToSelect = IdGame!=0 && _gameDictionary.ContainsKey(IdGame)?_gameDictionary[IdGame]:null;
                Games = null;
                Variations.Clear();
                Formations.Clear();
                _currentGroup = gameGroup;

                ParameterLocalized val;
                foreach (TypeGame game in _playbook.Formations[gameGroup].Variations.Keys)
                {
                    val = new ParameterLocalized(game);
                    Formations.Add(val);
                    // Selects the formation entry whose TypeGame matches the preselected game.
                    if (gameToSelect != null && gameToSelect.TypeGame == game)
                        SelectedFormation = val;
                }

                if (gameToSelect != null)
                {
                    SelectedVariation = gameToSelect.FormationName;
                    SelectedGame = gameToSelect;
                }

                // The display is reset for the new group even without a preselection.
                Display.Init(gameGroup);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Relies on _currentGroup from InitFormations. If gameType is not in that group, the
        /// dictionary lookup throws.
        /// </summary>
        public void InitVariations(TypeGame gameType)
        {
            Variation variation = _playbook.Formations[_currentGroup].Variations[gameType]; ;
            Variations.Clear();
            foreach (string varia in variation.Games.Keys)
            {
                Variations.Add(varia);
            }
            _currentType = gameType;
        }

        /// <summary>
        /// Uses _currentType from InitVariations. Lists are shared by reference, so Games shows the
        /// tree's own collection.
        /// </summary>
        public void InitGames(string variationName)
        {
            if (variationName != null)
            {
                Variation variation = _playbook.Formations[_currentGroup].Variations[_currentType]; 
                Games = variation.Games[variationName];
                _currentVariation = variationName;
            }

        }

        /// <summary>
        /// Builds the path from the current type and variation, not from the game's own fields. For
        /// example, type A, variation B and game C give "A/B/C".
        /// </summary>
        public void InitChoice(SqlFullTeamGame game)
        {
            if (game != null)
            {
                CurrentGame = _currentType + "/" + _currentVariation + "/" + game.Name;
                // The IDs are widened to ulong for the SqlFullGame that the display loads.
                Display.UpdateDisplayGame(new SqlFullGame { Id = (ulong)game.IdGame.Value, IdFormation = (ulong)game.IdFormation});
            }
            else
            {
                CurrentGame = string.Empty;
                Display.CleanDisplay();
            }
        }

        /// <summary>
        /// Returns "Error" before any load succeeds or when the ID is unknown.
        /// </summary>
        public string GetFullGameName(uint idGame)
        {
            if (_gameDictionary != null && _gameDictionary.ContainsKey(idGame))
            {
                SqlFullTeamGame game = _gameDictionary[idGame];
                return game.TypeGame + "/" + game.FormationName + "/" + game.Name;
            }
            return "Error";
        }
        #endregion
    }

    /// <summary>
    /// Top of the tree: one Formation per game group, created the first time a game of that group
    /// is added.
    /// </summary>
    public class PlayBook
    {
        public Dictionary<TypeGameGroup, Formation> Formations { get; private set; }

        public PlayBook()
        {
            Formations = new Dictionary<TypeGameGroup, Formation>();
        }

        public void Add(SqlFullTeamGame game)
        {
            TypeGameGroup gameGroup = game.TypeGameGroup;
            if (!Formations.ContainsKey(gameGroup))
                Formations.Add(gameGroup, new Formation());
            Formations[gameGroup].Add(game);
        }
    }

    /// <summary>
    /// Middle level: one Variation per TypeGame, created on first use.
    /// </summary>
    public class Formation
    {
        public Dictionary<TypeGame, Variation> Variations { get; private set; }

        public Formation()
        {
            Variations = new Dictionary<TypeGame, Variation>();
        }

        public void Add(SqlFullTeamGame game)
        {
            TypeGame typegame = game.TypeGame;
            if (!Variations.ContainsKey(typegame))
                Variations.Add(typegame, new Variation());
            Variations[typegame].Add(game);
        }
    }

    /// <summary>
    /// Bottom level: games grouped in lists keyed by FormationName. Insertion order is kept within
    /// each list.
    /// </summary>
    public class Variation
    {
        public Dictionary<string, ObservableCollection<SqlFullTeamGame>> Games { get; private set; }

        public Variation()
        {
            Games = new Dictionary<string, ObservableCollection<SqlFullTeamGame>>();
        }

        public void Add(SqlFullTeamGame game)
        {
            if (!Games.ContainsKey(game.FormationName))
                Games.Add(game.FormationName, new ObservableCollection<SqlFullTeamGame>());
            Games[game.FormationName].Add(game);
        }
    }

}
