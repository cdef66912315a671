using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Client.Utils;
using Client.Utils.Abstract;
using DataBaseLite;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>
    /// View model of MatchCalendar: a season's matches of the world, read through SelectStatMatch,
    /// and the lines of the week shown (teams, scores, status). Day 6 and 7 are the pre-season
    /// weeks 1 and 2; from day 8 a match day is seven above its week. The pre-season weeks share
    /// their numbers with regular weeks 1 and 2, so a week's lines are of one match type: the one
    /// the page sets in StatMatch (AutomaticMatch), else the day's (pre-season to day 7, regular
    /// season to day 23, any type in the play-offs, whose weeks hold exhibitions too).
    /// </summary>
    public class MatchCalendarView : DataView
    {
        public class MatchCalendarLine : AbstractNotityPropertyChanged
        {
            private readonly ulong _id;
            private uint _scoreLocal;
            private uint _scoreVisitor;
            private TypeStatus _statusMatch;

            public MatchCalendarLine(ulong id)
            {
                _id = id;
            }

            public string TeamLocal { get; set; }
            public string TeamVisitor { get; set; }
            public TypeMatch TypeMatch { get; set; }

            public uint ScoreLocal
            {
                get { return _scoreLocal; }
                set { _scoreLocal = value; RaisePropertyChanged("ScoreLocal"); }
            }

            public uint ScoreVisitor
            {
                get { return _scoreVisitor; }
                set { _scoreVisitor = value; RaisePropertyChanged("ScoreVisitor"); }
            }

            public TypeStatus StatusMatch
            {
                get { return _statusMatch; }
                set { _statusMatch = value; RaisePropertyChanged("StatusMatch"); }
            }

            public ulong GetId()
            {
                return _id;
            }
        }

        public delegate void DataGridFilterDone();

        private readonly Dictionary<ulong, SqlStatMatch> _matches = new Dictionary<ulong, SqlStatMatch>();
        private SqlDictionaryTeam _teams = new SqlDictionaryTeam();
        private string _dateMatch;
        private TypeLeague _league;
        private uint _season;
        private uint _idTeam;
        private uint _day;
        private uint _idWorld;
        private TypeLeague _teamLeague;
        private uint _loadedSeason;

        public event DataGridFilterDone OnDataGridFilterDone;

        public ObservableCollection<MatchCalendarLine> ListMatchCalendarLine { get; private set; }
        public SqlStatMatch StatMatch { get; set; }

        /// <summary>Set to "Refresh", it names the week of the lines shown, in the current language.</summary>
        public string DateMatch
        {
            get { return _dateMatch; }
            set { _dateMatch = value == "Refresh" ? WeekText() : value; RaisePropertyChanged("DateMatch"); }
        }

        public MatchCalendarView()
        {
            ListMatchCalendarLine = new ObservableCollection<MatchCalendarLine>();
        }

        /// <summary>
        /// Loads a season's matches of the world, and the names of its teams; the ones already
        /// loaded for this world and season are kept unless force is set. The team's league is shown
        /// while FilterDataGrid names none.
        /// </summary>
        public void Init(uint idWorld, uint idTeam, bool force, uint season)
        {
            if (idWorld == 0)
                return;
            if (!force && idWorld == _idWorld && season == _loadedSeason)
            {
                Filter();
                return;
            }
            _idWorld = idWorld;
            _loadedSeason = season;
            TeamCommon.Instance.GetDictionary((dic, param) =>
            {
                _teams = dic;
                SqlTeam team;
                if (_teams.Data.TryGetValue(idTeam, out team) && team.League != null)
                    _teamLeague = team.League.Value;
                SelectStatMatch select = new SelectStatMatch();
                select.Completed += (sender, e) =>
                {
                    if (e.Error != null || e.Result == null)
                        return;
                    _matches.Clear();
                    foreach (SqlStatMatch match in e.Result.Data.Values)
                        _matches[match.Id] = match;
                    Filter();
                };
                select.DoWork(new SqlFilterStatMatch { IdWorld = idWorld, Season = season }, this);
            });
        }

        /// <summary>Shows the matches of a day's week, of one team unless idTeam is 0.</summary>
        public void FilterDataGrid(TypeLeague league, uint season, uint idTeam, uint day)
        {
            _league = league;
            _season = season;
            _idTeam = idTeam;
            _day = day;
            Filter();
        }

        public SqlStatMatch GetStatMatch(MatchCalendarLine line)
        {
            SqlStatMatch match;
            return line != null && _matches.TryGetValue(line.GetId(), out match) ? match : null;
        }

        private void Filter()
        {
            uint week = Week;
            TypeMatch? type = StatMatch != null ? StatMatch.TypeMatch
                : _day < 8 ? TypeMatch.PRE_SEASON : _day < 24 ? TypeMatch.REGULAR_SEASON : (TypeMatch?)null;
            ListMatchCalendarLine.Clear();
            foreach (SqlStatMatch match in _matches.Values.Where(m => m.Season == _season && m.Week == week
                && (type == null || m.TypeMatch == type)
                && m.TypeLeague == (_league != TypeLeague.Undefined ? _league : _teamLeague)
                && (_idTeam == 0 || m.IdTeamLocal == _idTeam || m.IdTeamVisitor == _idTeam)))
            {
                ListMatchCalendarLine.Add(new MatchCalendarLine(match.Id)
                {
                    TeamLocal = TeamName(match.IdTeamLocal),
                    TeamVisitor = TeamName(match.IdTeamVisitor),
                    TypeMatch = match.TypeMatch ?? TypeMatch.Undefined,
                    ScoreLocal = match.ScoreLocal ?? 0,
                    ScoreVisitor = match.ScoreVisitor ?? 0,
                    StatusMatch = match.TypeStatus ?? TypeStatus.Undefined
                });
            }
            if (OnDataGridFilterDone != null)
                OnDataGridFilterDone();
        }

        /// <summary>The week of the day FilterDataGrid shows.</summary>
        private uint Week
        {
            get { return _day < 8 ? _day - 5 : _day - 7; }
        }

        private string WeekText()
        {
            string id = _day < 8 ? "MATCH_WEEK_PRE_SEASON" : _day < 24 ? "MATCH_WEEK" : "MATCH_WEEK_PLAYOFFS";
            return LocalizationLib.Localization.FormatString(id, new Dictionary<string, string> { { "$WEEK", Week.ToString() } });
        }

        private string TeamName(ulong? idTeam)
        {
            SqlTeam team;
            return idTeam != null && _teams.Data.TryGetValue(idTeam.Value, out team) ? team.Name : "";
        }
    }
}
