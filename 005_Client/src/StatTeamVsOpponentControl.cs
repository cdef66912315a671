namespace Client {
    using Client.DataView;
    using Client.Utils;
    using DataBaseLite;
    using Server.Sql;
    using Server.Sql.Filter;
    using Server.Sql.Join;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;

    /// <summary>
    /// Represents the data of a Stats row.
    /// </summary>
    public class StatRow {

        #region Properties

        public LocalizedString Title {
            get;
            private set;
        }
        public object TeamValue {
            get;
            private set;
        }
        public object OpponentValue {
            get;
            private set;
        }

        #endregion //Properties

        public StatRow(string localizedStringID, object teamValue, object opponentValue) {
            this.Title = new LocalizedString(localizedStringID);
            this.TeamValue = teamValue;
            this.OpponentValue = opponentValue;
        }
    }

    /// <summary>
    /// Represents the main data of this tab.
    /// </summary>
    public class StatTeamVsOpponentView : DataView.DataView {

        #region Properties

        private ulong _IdTeam;
        public ulong IdTeam {
            get {
                return _IdTeam;
            }
            // Each setter below also triggers a fetch, so setting team, type and season one after
            // another can send up to three requests; only the last one set after all three are
            // valid carries the full filter.
            set {
                _IdTeam = value;
                this.RaisePropertyChanged("IdTeam");
                this.GetStatTeam();
            }
        }
        private GetStatTeam getStatTeam = new GetStatTeam();
        private DataView.CommonView _commonView = DataView.CommonView.Instance;
        public DataView.CommonView CommonView {
            get {
                return this._commonView;
            }
            set {
                this._commonView = value;
            }
        }
        
        private TypeMatch _SelectedTypeMatch;
        public TypeMatch SelectedTypeMatch {
            get {
                return _SelectedTypeMatch;
            }
            set {
                _SelectedTypeMatch = value;
                RaisePropertyChanged("SelectedTypeMatch");
                this.GetStatTeam();
            }
        }
        private uint? _SelectedSeason = null;
        /// <summary>
        /// Set the season value of the DataView, this value will be applied to the Sql filter fetching team socies for this season
        /// </summary>
        public uint? SelectedSeason {
            get {
                return _SelectedSeason;
            }
            set {
                _SelectedSeason = value;
                RaisePropertyChanged("SelectedSeason");
                this.GetStatTeam();
            }
        }

        /// <summary>
        /// Communication with the server to get the team stats
        /// </summary>
        private void GetStatTeam() {
            // A request needs a nonzero team, a season and requests to be enabled; otherwise the
            // current Stats stay as they are.
            if (this._IdTeam != 0 && _SelectedSeason.HasValue && this.AreRequestActivated) {
                this.Stats.Clear();
                // A fresh request object is made every time and Completed is hooked on it; the
                // earlier one's handler is detached, so only this call's reply lands here.
                getStatTeam.Completed -= this.GetStatTeamCompleted;
                getStatTeam = new GetStatTeam();
                getStatTeam.Completed += this.GetStatTeamCompleted;
                SqlFilterStatAgrTeam filter = new SqlFilterStatAgrTeam();
                filter.IdTeam = this.IdTeam;
                filter.TypeMatch = this.SelectedTypeMatch;
                filter.Season = this.SelectedSeason;
                // Passing this as the user state lets GetStatTeamCompleted drop replies meant for
                // other views.
                getStatTeam.DoWork(filter, this, Identifier.Instance.IdWorld);
            }
        }

        public ObservableCollection<StatRow> Stats {
            get;
            private set;
        }
        public LocalizedString Team {
            get;
            private set;
        }
        public LocalizedString Opponents {
            get;
            private set;
        }

        #endregion //Properties

        public StatTeamVsOpponentView() {
            this.Stats = new ObservableCollection<StatRow>();
            this.Team = new LocalizedString("Team");
            this.Opponents = new LocalizedString("Opponents");
            // The designer gets nine sample rows; at runtime the list starts empty until the
            // server answers.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject())) {
                this.Stats.Add(new StatRow("Column Title", 1, "Yo!"));
                this.Stats.Add(new StatRow("Column Title", 1, "Yo!"));
                this.Stats.Add(new StatRow("Column Title", 1, "Yo!"));
                this.Stats.Add(new StatRow("Column Title", 1, "Yo!"));
                this.Stats.Add(new StatRow("Column Title", 1, "Yo!"));
                this.Stats.Add(new StatRow("Column Title", 1, "Yo!"));
                this.Stats.Add(new StatRow("Column Title", 1, "Yo!"));
                this.Stats.Add(new StatRow("Column Title", 1, "Yo!"));
                this.Stats.Add(new StatRow("Column Title", 1, "Yo!"));
            }
            else {
                // Hooks the initial instance too, although GetStatTeam replaces it before any
                // request is sent.
                this.getStatTeam.Completed += this.GetStatTeamCompleted;
            }
        }

        /// <summary>
        /// DataBase connection has answered with the team's stats
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetStatTeamCompleted(object sender, GetStatTeamCompletedEventArgs e) {
            // Failed replies and replies for another view are ignored and leave Stats unchanged. A
            // reply for an older filter does not arrive here: its handler was detached from that request.
            if (e.Error == null && e.UserState == this) {
                this.Stats.Clear();
                // Rows are rebuilt in a fixed order, and each row pairs the team's value with the
                // opponents' value.
                this.Stats.Add(new StatRow("TOTAL OFFENSIVE YARDS", e.Result.TeamTotalOffenseYard, e.Result.OpponentTotalOffenseYard));
                this.Stats.Add(new StatRow("OFFENSE (Plays-Average Yards)", e.Result.TeamOffense, e.Result.OpponentOffense));
                this.Stats.Add(new StatRow("TOTAL RUSHING YARDS", e.Result.TeamTotalRushing, e.Result.OpponentTotalRushing));
                this.Stats.Add(new StatRow("RUSHING (Plays-Average Yards)", e.Result.TeamRushing, e.Result.OpponentRushing));
                this.Stats.Add(new StatRow("TOTAL PASSING YARDS", e.Result.TeamTotalPassing, e.Result.OpponentTotalPassing));
                this.Stats.Add(new StatRow("PASSING(Comp-Att-Int-Avg)", e.Result.TeamPassing, e.Result.OpponentPassing));
                this.Stats.Add(new StatRow("SACKS", e.Result.TeamSacks, e.Result.OpponentSacks));
                this.Stats.Add(new StatRow("FIELD GOALS", e.Result.TeamFieldGoal, e.Result.OpponentFieldGoal));
                this.Stats.Add(new StatRow("TOUCHDOWNS", e.Result.TeamTouchDowns, e.Result.OpponentTouchDowns));
            }
        }
    }
}
