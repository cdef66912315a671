/*
 * Shows one team's aggregated statistics for a selected game as seven text values, each paired
 * with a localized formatted string for data binding. Setting IdGame runs InitChoice, which builds
 * a filter from the game id and the current team and world, starts the loading indicator and sends
 * an asynchronous query. SelectStatAgrTeamGameCompleted copies the converted raw stats into the
 * value properties, or restores the defaults when nothing came back, and then stops the loading
 * indicator. Each value setter also raises a change for its formatted property, so bindings on
 * either refresh together.
 */
namespace Client
{
    using Utils;
    using System.Linq;
    using Client.DataView;
    using DataBaseLite;
    using Server.Sql.Filter;
    using Server.Sql.Object;
    using System.Collections.Generic;
    using Client.Utils.Stats;
    using System.Windows;

    public class GameStatsView : DataView.DataView
    {
        /// <summary>
        /// Zero means no game is selected; InitChoice sends no query for it.
        /// </summary>
        private uint _idGame;
        /// <summary>
        /// Each formatted string is built in Init around the name of its matching string property
        /// below.
        /// </summary>
        private Utils.LocalizedFormatedString _useDuringLastMatch;
        private Utils.LocalizedFormatedString _useThisSeason;
        private Utils.LocalizedFormatedString _progressionAverageAllTime;
        private Utils.LocalizedFormatedString _progressionAverageSeason;
        private Utils.LocalizedFormatedString _progressionTop;
        private Utils.LocalizedFormatedString _progressionFlop;
        private Utils.LocalizedFormatedString _nbTouchdown;

        /// <summary>
        /// Raw texts shown in the formatted strings: "0" for counts and "-" for progressions until
        /// a result arrives.
        /// </summary>
        private string _useDuringLastMatchValue;
        private string _useThisSeasonValue;
        private string _progressionAverageAllTimeValue;
        private string _progressionAverageSeasonValue;
        private string _progressionTopValue;
        private string _progressionFlopValue;
        private string _nbTouchdownValue;

        /// <summary>
        /// Setting this always starts a fresh query through InitChoice, even when the id is
        /// unchanged.
        /// </summary>
        public uint IdGame
        {
            get { return _idGame; }
            set
            {
                _idGame = value;
                this.InitChoice();
            }
        }

        public Utils.LocalizedFormatedString UseDuringLastMatch
        {
            get { return _useDuringLastMatch; }
            set
            {
                _useDuringLastMatch = value;
                RaisePropertyChanged("UseDuringLastMatch");
            }
        }

        public Utils.LocalizedFormatedString UseThisSeason
        {
            get
            {
                return _useThisSeason;
            }
            set
            {
                _useThisSeason = value;
                RaisePropertyChanged("UseThisSeason");
            }
        }

        public Utils.LocalizedFormatedString ProgressionAverageAllTime
        {
            get
            {
                return _progressionAverageAllTime;
            }
            set
            {
                _progressionAverageAllTime = value;
                RaisePropertyChanged("ProgressionAverageAllTime");
            }
        }
        public Utils.LocalizedFormatedString ProgressionAverageSeason
        {
            get
            {
                return _progressionAverageSeason;
            }
            set
            {
                _progressionAverageSeason = value;
                RaisePropertyChanged("ProgressionAverageSeason");
            }
        }
        public Utils.LocalizedFormatedString ProgressionTop
        {
            get
            {
                return _progressionTop;
            }
            set
            {
                _progressionTop = value;
                RaisePropertyChanged("ProgressionTop");
            }
        }
        public Utils.LocalizedFormatedString ProgressionFlop
        {
            get
            {
                return _progressionFlop;
            }
            set
            {
                _progressionFlop = value;
                RaisePropertyChanged("ProgressionFlop");
            }
        }

        public Utils.LocalizedFormatedString NbTouchdown
        {
            get
            {
                return _nbTouchdown;
            }
            set
            {
                _nbTouchdown = value;
                RaisePropertyChanged("NbTouchdown");
            }
        }

        /// <summary>
        /// The second notification tells bindings on UseDuringLastMatch to refresh when only its
        /// embedded value changes; the setters below follow the same pattern.
        /// </summary>
        public string UseDuringLastMatchValue
        {
            get { return _useDuringLastMatchValue; }
            set
            {
                _useDuringLastMatchValue = value;
                RaisePropertyChanged("UseDuringLastMatchValue");
                RaisePropertyChanged("UseDuringLastMatch");
            }
        }

        public string UseThisSeasonValue
        {
            get
            {
                return _useThisSeasonValue;
            }
            set
            {
                _useThisSeasonValue = value;
                RaisePropertyChanged("UseThisSeasonValue");
                RaisePropertyChanged("UseThisSeason");
            }
        }

        public string ProgressionAverageAllTimeValue
        {
            get
            {
                return _progressionAverageAllTimeValue;
            }
            set
            {
                _progressionAverageAllTimeValue = value;
                RaisePropertyChanged("ProgressionAverageAllTimeValue");
                RaisePropertyChanged("ProgressionAverageAllTime");
            }
        }
        public string ProgressionAverageSeasonValue
        {
            get
            {
                return _progressionAverageSeasonValue;
            }
            set
            {
                _progressionAverageSeasonValue = value;
                RaisePropertyChanged("ProgressionAverageSeasonValue");
                RaisePropertyChanged("ProgressionAverageSeason");
            }
        }
        public string ProgressionTopValue
        {
            get
            {
                return _progressionTopValue;
            }
            set
            {
                _progressionTopValue = value;
                RaisePropertyChanged("ProgressionTopValue");
                RaisePropertyChanged("ProgressionTop");
            }
        }
        public string ProgressionFlopValue
        {
            get
            {
                return _progressionFlopValue;
            }
            set
            {
                _progressionFlopValue = value;
                RaisePropertyChanged("ProgressionFlopValue");
                RaisePropertyChanged("ProgressionFlop");
            }
        }

        public string NbTouchdownValue
        {
            get
            {
                return _nbTouchdownValue;
            }
            set
            {
                _nbTouchdownValue = value;
                RaisePropertyChanged("NbTouchdownValue");
                RaisePropertyChanged("NbTouchdown");
            }
        }

        /// <summary>
        /// Replaced by a new instance on every InitChoice call, so this first instance only holds
        /// the handler attached in Init.
        /// </summary>
        private SelectStatAgrTeamGame selectStatAgrTeamGame = new SelectStatAgrTeamGame();

        public GameStatsView()
            : base()
        {
            // In the designer Init is skipped, so every property stays null and no completion
            // handler is attached.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                this.Init();
            }
        }

        /// <summary>
        /// Values are set before the formatted strings are created, so each string is given a
        /// property that already holds its default text.
        /// </summary>
        public void Init()
        {
            UseDuringLastMatchValue = "0";
            UseThisSeasonValue = "0";
            ProgressionAverageAllTimeValue = "-";
            ProgressionAverageSeasonValue = "-";
            ProgressionTopValue = "-";
            ProgressionFlopValue = "-";
            NbTouchdownValue = "0";
            // Arguments are a localization key, a placeholder token, this view and the name of the
            // property holding the value.
            UseDuringLastMatch = new Utils.LocalizedFormatedString("USE_IN_LAST_MATCH", "$NUMBER", this, "UseDuringLastMatchValue");
            UseThisSeason = new Utils.LocalizedFormatedString("USE_THIS_SEASON", "$NUMBER", this, "UseThisSeasonValue");
            ProgressionAverageAllTime = new Utils.LocalizedFormatedString("ANY_TIME", "$PROGRESSION", this, "ProgressionAverageAllTimeValue");
            ProgressionAverageSeason = new Utils.LocalizedFormatedString("SEASON_TIME", "$PROGRESSION", this, "ProgressionAverageSeasonValue");
            ProgressionTop = new Utils.LocalizedFormatedString("BEST_PROGRESSION", "$PROGRESSION", this, "ProgressionTopValue");
            ProgressionFlop = new Utils.LocalizedFormatedString("WORST_PROGRESSION", "$PROGRESSION", this, "ProgressionFlopValue");
            NbTouchdown = new Utils.LocalizedFormatedString("NB_TOUCHDOWN", "$NUMBER", this, "NbTouchdownValue");
            selectStatAgrTeamGame.Completed += SelectStatAgrTeamGameCompleted;
        }

        /// <summary>
        /// Returns without any effect when the id is zero, leaving the values from the previous
        /// game on screen.
        /// </summary>
        public void InitChoice()
        {
            if (_idGame != 0)
            {
                SqlFilterStatAgrTeamGame filter = new SqlFilterStatAgrTeamGame();
                // In an unchecked context, ids above int.MaxValue wrap to negative, for example
                // 3000000000 becomes -1294967296.
                filter.IdGame = (int)_idGame;
                filter.IdTeam = Utils.Identifier.Instance.IdTeam;

                // Paired with StopWaiting in the completion handler.
                Utils.LoadingManager.Instance.StartWaiting();

                // A new query object with its own handler is used for each request.
                selectStatAgrTeamGame = new SelectStatAgrTeamGame();
                selectStatAgrTeamGame.Completed += SelectStatAgrTeamGameCompleted;
                // The result arrives later through the Completed event, not as a return value.
                selectStatAgrTeamGame.DoWork(filter, this, Identifier.Instance.IdWorld);
            }
        }

        /// <summary>
        /// Ignores the result when CheckDBResult returns false and applies it otherwise.
        /// </summary>
        private void SelectStatAgrTeamGameCompleted(object sender, SelectStatAgrTeamGameCompletedEventArgs e)
        {
            if (DBError.CheckDBResult(e, this))
            {
                // An empty result resets the values to the same defaults Init uses.
                if (e.Result.Data.Count != 0)
                {
                    // Only the first record is read; since the count is not zero here, it is not
                    // null.
                    SqlStatAgrTeamGame statAgrTeamGame = e.Result.Data.Values.FirstOrDefault();
                    // The list must hold at least eight entries: index 1 is never read, and
                    // indexes 0 and 2 through 7 fill the seven values.
                    List<string> stats = StatHelper.ConvertFromRaw(statAgrTeamGame.RawStats);

                    UseDuringLastMatchValue = stats[0];
                    UseThisSeasonValue = stats[2];
                    ProgressionAverageAllTimeValue = stats[3];
                    ProgressionAverageSeasonValue = stats[4];
                    ProgressionTopValue = stats[5];
                    ProgressionFlopValue = stats[6];
                    NbTouchdownValue = stats[7];
                }
                else
                {
                    // Same defaults as Init, so a game with no stats shows "0" for counts and "-"
                    // for progressions.
                    UseDuringLastMatchValue = "0";
                    UseThisSeasonValue = "0";
                    ProgressionAverageAllTimeValue = "-";
                    ProgressionAverageSeasonValue = "-";
                    ProgressionTopValue = "-";
                    ProgressionFlopValue = "-";
                    NbTouchdownValue = "0";
                }

                // Reached on both the found and the empty branch.
                Utils.LoadingManager.Instance.StopWaiting();
            }
        }
    }
}
