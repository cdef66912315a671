/*
 * Builds aggregated match, team and player statistics from raw per-match stat rows and writes them
 * to aggregate tables, with every select, insert, update, delete and truncate going through one
 * shared SqlHandler. Most methods follow the same path: select raw rows with a filter, feed them
 * to a StatCalculator or group them per player as PlayerAndStat, then either reuse an existing
 * aggregate row after ClearAllExceptId or build a new one, inserting when its Id is 0 and updating
 * otherwise. Ranking is done in separate passes. Per-team and per-match writers store only a
 * RankCriteria and a Rank of 0, and UpdatePlayerRanck, UpdateStatAgrPlayerMatchRank and
 * UpdateStatAgrTeamRank later sort the stored rows and write ranks from 1. Those passes therefore
 * only give complete rankings once every row in their scope has been written. Leader tables are
 * rebuilt by deleting their scope first and reinserting fresh ranked lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SLReplay;
using Server.Sql.FullObject;
using Server.Sql.Tool.Stat;
using Server.Sql.Object;
using Server.Sql.Filter;
using Server.Sql.Table;
using Server.Sql.Join;
using System.Web.UI;

namespace Server.Sql.Tool.Stat
{
   
    /// <summary>
    /// This class performs all agregation
    /// It uses some calculation class to get stat and insert them into table
    /// </summary>
    public class StatAgregator
    {
        /// <summary>
        /// The only state in the class; every query in every method runs through this handler, so
        /// the aggregator acts on whatever connection or context the caller supplies.
        /// </summary>
        private SqlHandler _sqlHandler;

        #region Consructor

        /// <summary>
        /// Only stores the handler; no query runs until one of the methods is called.
        /// </summary>
        public StatAgregator(SqlHandler sqlHandler)
        {
            _sqlHandler = sqlHandler;
        }

        #endregion

        #region  ClearStatAction

        /// <summary>
        /// Empties the stat action, stat game and stat quarter tables in that order and stops at
        /// the first truncate whose status is false, returning that status. A failure on the game
        /// table therefore leaves the action table already empty and the quarter table untouched.
        /// When all three succeed, the status of the quarter truncate is returned.
        /// </summary>
        public Server.Tool.StatusInfo ClearStatActions()
        {
            Server.Tool.StatusInfo res = SqlQuery.Truncate<SqlTableStatAction>(this._sqlHandler);
            // Returning here keeps the later truncates from running after a failure, so the caller
            // sees the first error rather than a later one.
            if (!res.Status)
                return res;
            res = SqlQuery.Truncate<SqlTableStatGame>(this._sqlHandler);
            if (!res.Status)
                return res;
            res = SqlQuery.Truncate<SqlTableStatQuarter>(this._sqlHandler);
            return res;

        }



        #endregion






        #region private Select

        /// <summary>
        /// Runs the joined player-to-team-and-match select. The match summary methods call it once
        /// per side, with the match id and that side's team id.
        /// </summary>
        private SqlDictionaryStatPlayerToTeamAndMatch SelectStatPlayerToTeamAndMatch(SqlFilterStatPlayerToTeamAndMatch filter)
        {
            SqlDictionaryStatPlayerToTeamAndMatch dic = SqlQuery.Select<SqlJoinStatPlayerToTeamAndMatch, SqlDictionaryStatPlayerToTeamAndMatch>(filter, this._sqlHandler);
            return dic;

        }


        #endregion


        /// <summary>
        /// Game StatSummmary
        /// </summary>
       
        public void AggregateMatchSummary(SqlStatMatch match,SqlTeam teamLocal ,SqlTeam teamVisitor)
        {

            // The visitor side is loaded first: its roster, and its stat rows for this match, feed
            // one calculator for team totals and one player/stat list for the category tables. The
            // same four steps then run for the local side. Each .Value on the nullable team ids,
            // scores and possession throws if the match row lacks it.
            var teamPlayerDic = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(new SqlFilterPlayer() { IdTeam = match.IdTeamVisitor.Value }, _sqlHandler);
            var teamStatDic = SelectStatPlayerToTeamAndMatch(new SqlFilterStatPlayerToTeamAndMatch() { IdStatMatch = match.Id, IdTeam = match.IdTeamVisitor.Value });

            // This calculator sees only the visitor's rows, so every total it exposes belongs to
            // the visitor.
            var calculator = new StatCalculator<SqlStatPlayerToTeamAndMatch>(teamStatDic.Data.Values);
            var GeneralInfo = SLReplayTools.InitStatAndPlayerList(teamStatDic, teamPlayerDic);


            // The local side repeats the visitor steps with IdTeamLocal, producing its own roster,
            // stat rows, calculator and player list.
            var LocalteamPlayerDic = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(new SqlFilterPlayer() { IdTeam = match.IdTeamLocal.Value }, _sqlHandler);
            var LocalteamStatDic = SelectStatPlayerToTeamAndMatch(new SqlFilterStatPlayerToTeamAndMatch() { IdStatMatch = match.Id, IdTeam = match.IdTeamLocal.Value });

            var localCalculator = new StatCalculator<SqlStatPlayerToTeamAndMatch>(LocalteamStatDic.Data.Values);
            var LocalGeneralInfo = SLReplayTools.InitStatAndPlayerList(LocalteamStatDic, LocalteamPlayerDic);

            // The summary is filled in three parts: general stat lines for each side, category
            // lists for each side, and one scoring timeline merged from both teams.
            MatchSummary matchSummary = new MatchSummary();

            //General Stat
            InitGeneralStats(matchSummary.GeneralStats.LocalStats, 
                localCalculator, match.ScoreLocal.Value, TimeSpan.FromSeconds((double)match.PossessionLocal.Value));

            // Possession is stored as whole seconds. For example, 1830 becomes a TimeSpan of
            // 00:30:30, which InitGeneralStats prints on its POSSESSION_TIME line.
            InitGeneralStats(matchSummary.GeneralStats.VisitorStats, 
                calculator, match.ScoreVisitor.Value, TimeSpan.FromSeconds((double)match.PossessionVisitor.Value));

            //Player Stat
            matchSummary.TeamStats.LocalStatList = SLReplayTools.InitStatCategoryList(LocalGeneralInfo);
            // Each side's category list is built only from that side's player/stat list, so local
            // and visitor tables never mix players.
            matchSummary.TeamStats.VisitorStatList = SLReplayTools.InitStatCategoryList(GeneralInfo);

            //Quarter Stat
            List<QuarterScoringStat> QuarterScoringStatList = SLReplayTools.InitQuarterScoringStat(teamVisitor, teamStatDic, teamPlayerDic);
            // Each side's scoring events are built against its own SqlTeam and its own rows before
            // the two lists are merged.
            List<QuarterScoringStat> LocalQuarterScoringStatList = SLReplayTools.InitQuarterScoringStat(teamLocal, LocalteamStatDic, LocalteamPlayerDic);
            List<QuarterScoringStat> TempQuarterScoringStatList = new List<QuarterScoringStat>() ;
            TempQuarterScoringStatList.AddRange(QuarterScoringStatList);
            TempQuarterScoringStatList.AddRange(LocalQuarterScoringStatList);
            // Visitor events are added before local ones, and OrderBy is stable. Two events on the
            // same Second therefore stay in visitor-then-local order. Second.Value throws if an
            // event has no time.
            matchSummary.QuarterScoringStat = TempQuarterScoringStatList.OrderBy(quarterScoringStat => quarterScoringStat.Second.Value).ToList<QuarterScoringStat>();

            //Insert in db
            SqlStatAgrMatch agrStatMatch = new SqlStatAgrMatch() { IdStatMatch = match.Id, Data = matchSummary.ToByteArray() };
            // The summary is serialized to bytes and stored under the stat match id. This method
            // only inserts; it never looks for an existing row for the match.
            SqlQuery.Insert<SqlTableStatAgrMatch>(agrStatMatch, this._sqlHandler);

        }




        /// <summary>
        /// Builds the same MatchSummary as AggregateMatchSummary, step for step, but returns it
        /// instead of serializing and inserting it. The result reflects the stat rows as they stand
        /// at call time, and nothing is written.
        /// </summary>
        public MatchSummary GetActualMatchSummary(SqlStatMatch match, SqlTeam teamLocal, SqlTeam teamVisitor)
        {

            var teamPlayerDic = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(new SqlFilterPlayer() { IdTeam = match.IdTeamVisitor.Value }, _sqlHandler);
            var teamStatDic = SelectStatPlayerToTeamAndMatch(new SqlFilterStatPlayerToTeamAndMatch() { IdStatMatch = match.Id, IdTeam = match.IdTeamVisitor.Value });

            // As in AggregateMatchSummary, this calculator sees only the visitor's rows.
            var calculator = new StatCalculator<SqlStatPlayerToTeamAndMatch>(teamStatDic.Data.Values);
            var GeneralInfo = SLReplayTools.InitStatAndPlayerList(teamStatDic, teamPlayerDic);


            var LocalteamPlayerDic = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(new SqlFilterPlayer() { IdTeam = match.IdTeamLocal.Value }, _sqlHandler);
            var LocalteamStatDic = SelectStatPlayerToTeamAndMatch(new SqlFilterStatPlayerToTeamAndMatch() { IdStatMatch = match.Id, IdTeam = match.IdTeamLocal.Value });

            var localCalculator = new StatCalculator<SqlStatPlayerToTeamAndMatch>(LocalteamStatDic.Data.Values);
            var LocalGeneralInfo = SLReplayTools.InitStatAndPlayerList(LocalteamStatDic, LocalteamPlayerDic);

            // The general lines, category lists and merged timeline below are filled exactly as in
            // AggregateMatchSummary.
            MatchSummary matchSummary = new MatchSummary();

            //General Stat
            InitGeneralStats(matchSummary.GeneralStats.LocalStats,
                localCalculator, match.ScoreLocal.Value, TimeSpan.FromSeconds((double)match.PossessionLocal.Value));

            InitGeneralStats(matchSummary.GeneralStats.VisitorStats,
                calculator, match.ScoreVisitor.Value, TimeSpan.FromSeconds((double)match.PossessionVisitor.Value));

            //Player Stat
            matchSummary.TeamStats.LocalStatList = SLReplayTools.InitStatCategoryList(LocalGeneralInfo);
            matchSummary.TeamStats.VisitorStatList = SLReplayTools.InitStatCategoryList(GeneralInfo);

            //Quarter Stat
            List<QuarterScoringStat> QuarterScoringStatList = SLReplayTools.InitQuarterScoringStat(teamVisitor, teamStatDic, teamPlayerDic);
            List<QuarterScoringStat> LocalQuarterScoringStatList = SLReplayTools.InitQuarterScoringStat(teamLocal, LocalteamStatDic, LocalteamPlayerDic);
            List<QuarterScoringStat> TempQuarterScoringStatList = new List<QuarterScoringStat>();
            TempQuarterScoringStatList.AddRange(QuarterScoringStatList);
            TempQuarterScoringStatList.AddRange(LocalQuarterScoringStatList);
            // Stable ordering on Second keeps visitor events ahead of local ones when both happen
            // at the same second.
            matchSummary.QuarterScoringStat = TempQuarterScoringStatList.OrderBy(quarterScoringStat => quarterScoringStat.Second.Value).ToList<QuarterScoringStat>();

            return matchSummary;

        }


        /// <summary>
        /// Replaces the contents of the given list with a fixed sequence of labelled lines built
        /// from the calculator, plus the final score and possession passed in. The first StatLine
        /// argument is true on each row that opens a group, such as TOTAL_FIRST_DOWN, and false on
        /// the rows that follow it. Labels are uppercase keys, and values are preformatted strings.
        /// </summary>
        private void InitGeneralStats(List<StatLine> generalLineList, StatCalculator<SqlStatPlayerToTeamAndMatch> statCalculator, uint finalScore, TimeSpan possesionTime)
        {



            // Clearing first lets the same list be refilled without duplicating lines. It also
            // means the caller's list holds exactly these rows afterwards.
            generalLineList.Clear();
            // Concatenating with "" turns each number into its default string form.
            generalLineList.Add(new StatLine(true, @"TOTAL_FIRST_DOWN", "" + statCalculator.FirstDownCom_Total));
            generalLineList.Add(new StatLine(false, @"BY_RUSHING", "" + statCalculator.FirstDownCom_Run));
            generalLineList.Add(new StatLine(false, @"BY_PASSING", "" + statCalculator.FirstDownCom_Pass));
            generalLineList.Add(new StatLine(false, @"BY_PENALITY", "" + statCalculator.FirstDownCom_Pen));
            // Formatted as made/attempts - percent. For example, 4, 11 and 36 give "4/11 - 36%".
            // The percent is printed exactly as the calculator returns it; no rounding happens
            // here.
            generalLineList.Add(new StatLine(true, @"THIRD_DOWN_EFFICIENCY", string.Format("{0}/{1} - {2}%", statCalculator.FirstDown_3, statCalculator.FirstDown_3_Att, statCalculator.FirstDown_3_AVG_Percent)));
            // Same made/attempts - percent layout as the third-down line, using the fourth-down
            // counters.
            generalLineList.Add(new StatLine(true, @"FOURTH_DOWN_EFFICIENCY", string.Format("{0}/{1} - {2}%", statCalculator.FirstDown_4, statCalculator.FirstDown_4_Att, statCalculator.FirstDown_4_AVG_Percent)));

            // The int cast truncates toward zero, so 312.8 yards show as 312 and -3.6 show as -3.
            // The same truncation applies to every other (int) line below.
            generalLineList.Add(new StatLine(true, @"TOTAL_NET_YARD", "" + (int)statCalculator.TotalNetYard));
            generalLineList.Add(new StatLine(false, @"TOTAL_RUSHING_PASSING_PLAYS", "" + statCalculator.OffensivePlay_Total));
            // The per-play average is truncated, not rounded, so 5.9 shows as 5.
            generalLineList.Add(new StatLine(false, @"AVERAGE_GAIN_PER_OFFENSE_PLAY", "" + (int)statCalculator.OffensivePlay_AVG));

            generalLineList.Add(new StatLine(true, @"NET_YARD_RUSHING", "" + (int)statCalculator.RbFbHb_YDS));
            generalLineList.Add(new StatLine(false, @"TOTAL_RUSHING_PLAYS", "" + statCalculator.RbFbHb_CAR));
            generalLineList.Add(new StatLine(false, @"AVERAGE_GAIN_PER_RUSHING_PLAYS", "" + (int)statCalculator.RbFbHb_AVG));

            // Passing yards are truncated to int like the other yard lines.
            generalLineList.Add(new StatLine(true, @"NET_YARD_PASSING", "" + (int)statCalculator.Qb_YDS));
            generalLineList.Add(new StatLine(false, @"TIMES_SACKED", "" + statCalculator.SackSuffered));
            // Order in the string is completions, attempts, interceptions, for example "18 - 27 -
            // 1".
            generalLineList.Add(new StatLine(true, @"PASS_COMP_ATT_INT", string.Format("{0} - {1} - {2}", statCalculator.Qb_COMP, statCalculator.Qb_ATT, statCalculator.Qb_INT)));

            generalLineList.Add(new StatLine(false, @"AVERAGE_GAIN_PER_PASING_PLAYS", "" + (int)statCalculator.Qb_AVG));
        

            // Punt count, then the average punt truncated to int, for example 6 and 42.7 give "6 -
            // 42".
            generalLineList.Add(new StatLine(true, @"PUNTS_NB_AVG", string.Format("{0} - {1}", statCalculator.P_Punts, (int)statCalculator.P_AVG)));
            generalLineList.Add(new StatLine(false, @"NET_PUNTING_AVERAGE", "" + (int)statCalculator.P_AVG_NET));
            // Count of punt returns followed by their truncated yardage.
            generalLineList.Add(new StatLine(false, @"PUNT_RETURN_NB_YDS", string.Format("{0} - {1}", statCalculator.P_PReturn, (int)statCalculator.P_PReturn_YARD)));
            // Count of kickoff returns followed by their truncated yardage.
            generalLineList.Add(new StatLine(false, @"KICKOFF_RETURN_NB_YDS", string.Format("{0} - {1}", statCalculator.K_KOFF_R_ATT, (int)statCalculator.K_KOFF_R_YDS)));
            generalLineList.Add(new StatLine(false, @"INTERCEPTION_RETURN_NB_YDS", "" + statCalculator.Interception));

            // Penalty count, then penalty yards truncated to int, for example "7 - 55".
            generalLineList.Add(new StatLine(true, @"PENALTIES_NB_YDS", string.Format("{0} - {1}", statCalculator.Penalties, (int)statCalculator.Penalties_YDS)));
            // Fumbles, then fumbles lost, both printed as counts.
            generalLineList.Add(new StatLine(true, @"FUMBLES_NB_LOST", string.Format("{0} - {1}", statCalculator.Fumbles, statCalculator.Fumbles_Lost)));

            // The total touchdown line is followed by six breakdown lines flagged false.
            generalLineList.Add(new StatLine(true, @"TOUCHDOWNS", "" + statCalculator.Total_TD));
            generalLineList.Add(new StatLine(false, @"PASSING", "" + statCalculator.Qb_TDS));
            generalLineList.Add(new StatLine(false, @"RUSHING", "" + statCalculator.RbFbHb_TDS));
            generalLineList.Add(new StatLine(false, @"INTERCEPTION", "" + statCalculator.TD_INT));
            generalLineList.Add(new StatLine(false, @"KICKOFF_RETURNS", "" + statCalculator.TD_KRET));
            generalLineList.Add(new StatLine(false, @"FUMBLE_RETURNS", "" + statCalculator.TD_FUM));
            generalLineList.Add(new StatLine(false, @"PUNT_RETURNS", "" + statCalculator.TD_PRET));

            // Extra points are written made first, then attempted.
            generalLineList.Add(new StatLine(true, @"EXTRA_POINTS_MADE_ATTEMPT", string.Format("{0} - {1}", statCalculator.K_XP, statCalculator.K_XP_Att)));
            // Order is two-point attempts, then completions, then the SCORE_ExtraPoint value, for
            // example "2 - 1 - 2".
            generalLineList.Add(new StatLine(false, @"TWO_POINTS_ATTEMPT_COMPLETED_POINTS", string.Format("{0} - {1} - {2}", statCalculator.TwoPoint_Att, statCalculator.TwoPoint_Comp, statCalculator.SCORE_ExtraPoint)));
            // Field goals are written attempts first, then made, for example "3 - 2".
            generalLineList.Add(new StatLine(true, @"FIELD_GOALS", string.Format("{0} - {1}", statCalculator.K_FGAtt, statCalculator.K_FG)));
            generalLineList.Add(new StatLine(true, @"SAFETIES", "" + statCalculator.Safety));

            // The final score comes from the match row passed in, not from the calculator.
            generalLineList.Add(new StatLine(true, @"FINAL_SCORE", "" + finalScore));
            // TimeSpan's default string is hh:mm:ss, with a day count prefixed once it reaches 24
            // hours.
            generalLineList.Add(new StatLine(true, @"POSSESSION_TIME", "" + possesionTime));
        }




        #region SqlStatLeaderCollection








        /// <summary>
        /// Rebuilds the team leader table for one league, season and match type. The scope's
        /// existing rows are deleted first, then six top lists are computed and inserted with
        /// ranks. Defensive lists query each team as opponent, offensive lists query each team as
        /// itself, across every team of the league.
        /// </summary>
        public void AggregateLeaderTeams(TypeLeague league, ushort season, TypeMatch typeMatch)
        {
            SqlFilterStatAgrLeaderTeam filterDelete = new SqlFilterStatAgrLeaderTeam() { League = league, Season = season, TypeMatch = typeMatch };
            // Deleting the scope before recomputing keeps a rerun from stacking a second set of
            // rows for the same league, season and match type.
            SqlQuery.Delete<SqlTableStatAgrLeaderTeam>(filterDelete, this._sqlHandler);

            // Teams are filtered by league only. Each Select* call below then runs one query per
            // team, so building the six lists costs six times the league's team count in queries.
            var teamdic = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(new SqlFilterTeam() { League = league}, this._sqlHandler);
            // TOTAL_OFFENSE entries set both a main and a secondary stat type, while PASSING and
            // RUSHING entries set only the main one. The initializer runs every select eagerly, so
            // all six lists exist before the first insert.
            Dictionary<TypeLeaderTeam, SqlDictionaryStatLeaderTeam> leaderTeamTypeStatDictionary = new Dictionary<TypeLeaderTeam, SqlDictionaryStatLeaderTeam>()
            {
                {TypeLeaderTeam.TOTAL_OFFENSE_DEF,SelectLeaderTeamsDef(new SqlFilterStatAction() { TypeMatch = typeMatch, League = league, Season = season,SecondaryStatType=TypeStat.RUSH_YDS, MainStatType = TypeStat.PASSING_COM_TOT },teamdic)},
                {TypeLeaderTeam.PASSING_DEF,SelectLeaderTeamsDef(new SqlFilterStatAction() {TypeMatch = typeMatch, League = league, Season = season, MainStatType = TypeStat.PASSING_COM_TOT },teamdic) },
                {TypeLeaderTeam.RUSHING_DEF,SelectLeaderTeamsDef(new SqlFilterStatAction() {TypeMatch = typeMatch, League = league, Season = season, MainStatType = TypeStat.RUSH_YDS },teamdic) },

                {TypeLeaderTeam.TOTAL_OFFENSE_OFF,SelectLeaderTeamsOff(new SqlFilterStatAction() { TypeMatch = typeMatch, League = league, Season = season, SecondaryStatType = TypeStat.RUSH_YDS,MainStatType = TypeStat.PASSING_COM_TOT },teamdic) },
                {TypeLeaderTeam.PASSING_OFF,SelectLeaderTeamsOff(new SqlFilterStatAction() {TypeMatch = typeMatch, League = league, Season = season, MainStatType = TypeStat.PASSING_COM_TOT },teamdic) },
                {TypeLeaderTeam.RUSHING_OFF,SelectLeaderTeamsOff(new SqlFilterStatAction() {TypeMatch = typeMatch, League = league, Season = season, MainStatType = TypeStat.RUSH_YDS },teamdic) },
            };

            // Walks TypeLeaderTeam values from 1 upward and stops at the first integer the enum
            // does not define. A member with value 0, or any member after a gap in the numbering,
            // is never reached. A defined value with no entry in the dictionary above throws
            // KeyNotFoundException.
            int index = 1;
            while (Enum.IsDefined(typeof(TypeLeaderTeam), index))
            {
                // Rank restarts at 1 for each list and follows the order in which Data.Values
                // yields the entries.
                ushort rank = 1;
                TypeLeaderTeam currentTypeLeaderTeam = (TypeLeaderTeam)index;
                foreach (SqlStatLeaderTeam statLeader in (leaderTeamTypeStatDictionary[currentTypeLeaderTeam]).Data.Values)
                {
                    // Rank and leader type are stamped on the selected object itself, which is
                    // then inserted as an aggregate row.
                    statLeader.Rank = rank;
                    statLeader.TypeLeaderTeam = currentTypeLeaderTeam;
                    SqlQuery.Insert<SqlTableStatAgrLeaderTeam>(statLeader, this._sqlHandler);
                    rank++;
                }
                index++;
            }
            


        }

        /// <summary>
        /// Collects, for every team in teamdic, the rows the defensive join returns with that team
        /// set as the opponent. It then keeps the five with the lowest Total. With fewer than five
        /// rows, all of them are returned in collection order, unsorted.
        /// </summary>
        public SqlDictionaryStatLeaderTeam  SelectLeaderTeamsDef(SqlFilterStatAction filter,SqlDictionaryTeam teamdic)
        {

            // The accumulator is local, so rows from every team's query end up in one collection
            // before any sorting.
            var _teamDicRes = new  SqlDictionaryStatLeaderTeam();
             
            foreach (SqlTeam team in teamdic.Data.Values)
            {
                // The caller's filter object is reused and mutated. After the loop it holds the
                // last team's id in OpponentTeamID.
                filter.OpponentTeamID = team.Id;
                var teamdicRes = SqlQuery.Select<SqlJoinStatLeaderTeamDef,SqlDictionaryStatLeaderTeam>(filter, this._sqlHandler);
                foreach(SqlStatLeaderTeam leader in  teamdicRes.Data.Values)
                {
                    _teamDicRes.Add(leader);
                }
            }
            
            // Below five rows the unsorted collection is returned as is. At five or more, sorting
            // plus GetRange(0,5) keeps the first five; for example, 12 rows yield the 5 smallest
            // totals.
            if (_teamDicRes.Data.Values.Count < 5)
                return _teamDicRes;

            //extrat the 5 first
            var limResDic = new SqlDictionaryStatLeaderTeam();
            // Ascending order puts the smallest Total first. OrderBy is stable, so ties keep their
            // collection order, and ToList is needed because GetRange is a List method.
            var list =_teamDicRes.Data.Values.OrderBy(stat => stat.Total).ToList().GetRange(0,5);
            foreach (SqlStatLeaderTeam elt in list)
                limResDic.Add(elt);

            return limResDic;

            
        }

        /// <summary>
        /// A single query against the offensive leader join with the filter as given. There is no
        /// per-team loop and no top-five cut.
        /// </summary>
        public SqlDictionaryStatLeaderTeam SelectLeaderTeams(SqlFilterStatAction filter)
        {
            SqlDictionaryStatLeaderTeam dic = SqlQuery.Select<SqlJoinStatLeaderTeam, SqlDictionaryStatLeaderTeam>(filter, this._sqlHandler);

            return dic;
        }


        /// <summary>
        /// Mirrors SelectLeaderTeamsDef, but sets the team's own id in IdTeam instead of
        /// OpponentTeamID, uses the offensive join, and keeps the five largest totals.
        /// </summary>
        public SqlDictionaryStatLeaderTeam SelectLeaderTeamsOff(SqlFilterStatAction filter, SqlDictionaryTeam teamdic)
        {

            var _teamDicRes = new SqlDictionaryStatLeaderTeam();

            foreach (SqlTeam team in teamdic.Data.Values)
            {
                // The shared filter is mutated here too, so IdTeam is left set to the last team
                // after the loop.
                filter.IdTeam = team.Id;
                var teamdicRes = SqlQuery.Select<SqlJoinStatLeaderTeam, SqlDictionaryStatLeaderTeam>(filter, this._sqlHandler);
                foreach (SqlStatLeaderTeam leader in teamdicRes.Data.Values)
                {
                    _teamDicRes.Add(leader);
                }
            }

            // The fewer-than-five rule matches the defensive version: short collections come back
            // unsorted.
            if (_teamDicRes.Data.Values.Count < 5)
                return _teamDicRes;

            //extrat the 5 first
            var limResDic = new SqlDictionaryStatLeaderTeam();
            // Descending order puts the largest Total first. For example, totals 410, 380, 395,
            // 300, 420 and 390 keep 420, 410, 395, 390 and 380.
            var list = _teamDicRes.Data.Values.OrderByDescending(stat => stat.Total).ToList().GetRange(0, 5);
            foreach (SqlStatLeaderTeam elt in list)
                limResDic.Add(elt);

            return limResDic;
        }


        #endregion













        /// <summary>
        /// Selects player leader rows for one filter, sorts them by Total descending, and inserts
        /// every row with ranks 1, 2, 3 and so on. There is no five-row cap here.
        /// </summary>
        private void ComputAndInserLeaderPlayers(TypeLeaderPlayer typeLeaderPlayer, SqlFilterStatAction filter)
        {
            SqlDictionaryStatLeaderPlayer dic = SelectLeaderPlayers(filter);
            ushort rank = 1;
            // OrderByDescending is stable, so players with equal totals keep the order the select
            // returned them in and still receive consecutive, distinct ranks.
            foreach (SqlStatLeaderPlayer statLeader in dic.DataList.OrderByDescending(leader => leader.Total))
            {
                statLeader.Rank = rank;
                statLeader.TypeLeaderPlayer = typeLeaderPlayer;
                // Id is set to 0 before the insert, so the id read from the join is not the one
                // written to the aggregate row.
                statLeader.Id = 0;
                SqlQuery.Insert<SqlTableStatAgrLeaderPlayer>(statLeader, this._sqlHandler);
                rank++;
            }

        }

        /// <summary>
        /// Deletes the scope's player leader rows, then fills six categories. Each call inserts its
        /// complete ranked list, so the scope ends up holding all six.
        /// </summary>
        public void AggregateLeaderPlayer(TypeLeague league, ushort season, TypeMatch typeMatch)
        {
            SqlQuery.Delete<SqlTableStatAgrLeaderPlayer>(new SqlFilterStatAgrPlayer() { League = league, Season = season, TypeMatch = typeMatch }, this._sqlHandler);


            ComputAndInserLeaderPlayers(TypeLeaderPlayer.PASSING_COM_TOT, new SqlFilterStatAction()
            {
                TypeMatch = typeMatch,
                League = league,
                Season = season,
                MainStatType = TypeStat.PASSING_COM_TOT
            });

            ComputAndInserLeaderPlayers(TypeLeaderPlayer.RUSH_YDS, new SqlFilterStatAction()
            {
                TypeMatch = typeMatch,
                League = league,
                Season = season,
                MainStatType = TypeStat.RUSH_YDS
            });


            ComputAndInserLeaderPlayers(TypeLeaderPlayer.RECEPT_YDS_TOT, new SqlFilterStatAction()
            {
                TypeMatch = typeMatch,
                League = league,
                Season = season,
                MainStatType = TypeStat.RECEPT_YDS_TOT
            });

            // Only tackles combine IsCount with StatValueCriteria 1. Sacks and interceptions set
            // IsCount without a value criterion, and the three yard categories set neither.
            ComputAndInserLeaderPlayers(TypeLeaderPlayer.TACKLE, new SqlFilterStatAction()
            {
                TypeMatch = typeMatch,
                League = league,
                Season = season,
                MainStatType = TypeStat.TACKLE,
                IsCount = true,
                StatValueCriteria = 1
            });

            ComputAndInserLeaderPlayers(TypeLeaderPlayer.SACK, new SqlFilterStatAction()
            {
                TypeMatch = typeMatch,
                League = league,
                Season = season,
                MainStatType = TypeStat.SACK,
                IsCount = true,
            });

            ComputAndInserLeaderPlayers(TypeLeaderPlayer.INTERCEPTION_PASS, new SqlFilterStatAction()
                {
                    TypeMatch = typeMatch,
                    League = league,
                    Season = season,
                    MainStatType = TypeStat.INTERCEPTION_PASS,
                    IsCount = true,
                });

        }

        /// <summary>
        /// Thin wrapper over the player leader join select; the rows come back unsorted and
        /// unranked.
        /// </summary>
        public SqlDictionaryStatLeaderPlayer SelectLeaderPlayers(SqlFilterStatAction filter)
        {

            SqlDictionaryStatLeaderPlayer dic = SqlQuery.Select<SqlJointStatLeaderPlayer, SqlDictionaryStatLeaderPlayer>(filter, this._sqlHandler);

            return dic;
        }














        #region StatTeam And StatTeamChampion

        #region StatTeam

        /// <summary>
        /// Recomputes the season aggregate for both teams of the match, twice each. The first pass
        /// is scoped to this match's type; the second uses TypeMatch.Undefined, which the overload
        /// treats as every match type of the season together.
        /// </summary>
        public void ComputeAndUpdateStatTeam(SqlStatMatch sqlStatMatch)
        {
            ComputeAndUpdateStatTeam(sqlStatMatch.IdTeamLocal.Value, sqlStatMatch.TypeMatch.Value, sqlStatMatch);
            ComputeAndUpdateStatTeam(sqlStatMatch.IdTeamLocal.Value, TypeMatch.Undefined, sqlStatMatch);
            ComputeAndUpdateStatTeam(sqlStatMatch.IdTeamVisitor.Value, sqlStatMatch.TypeMatch.Value, sqlStatMatch);
            ComputeAndUpdateStatTeam(sqlStatMatch.IdTeamVisitor.Value, TypeMatch.Undefined, sqlStatMatch);   
        }


        /// <summary>
        /// Rebuilds one team's season aggregate row for a given scope. Season always comes from
        /// lastStatMatch. The team's own rows give its offense, and the rows selected with
        /// LookForOpponent give the defense half. Both are reduced per played match, then the row
        /// is inserted or updated.
        /// </summary>
        public void ComputeAndUpdateStatTeam(ulong idTeam, TypeMatch typeMatch, SqlStatMatch lastStatMatch)
        {
            uint season = lastStatMatch.Season.Value;
            SqlTeam sqlTeam = SqlQuery.SelectUnique<SqlTeam, SqlTableTeam>(new SqlFilterTeam() { Id = idTeam }, this._sqlHandler);
            SqlFilterStatMatch filterStatMatch = new SqlFilterStatMatch() { IdTeam = idTeam, Season = season };

            // Undefined leaves TypeMatch off the filter, so the count covers every match type of
            // the season.
            if (typeMatch != TypeMatch.Undefined)
                filterStatMatch.TypeMatch = typeMatch;

            var statMatchDic = SqlQuery.Select<SqlTableStatMatch, SqlDictionaryStatMatch>(filterStatMatch, this._sqlHandler);
            // Only matches in DONE, PLAYED, AGREGATING or AGREGATED status count as played. The
            // count is the argument handed to OffTeamStatPerMatch and DefTeamStatPerMatch.
            int matchPlayedCount = statMatchDic.DataList.Count(statMatch =>
                statMatch.TypeStatus == TypeStatus.DONE 
                || statMatch.TypeStatus == TypeStatus.PLAYED
                || statMatch.TypeStatus == TypeStatus.AGREGATING
                || statMatch.TypeStatus == TypeStatus.AGREGATED);
            SqlTeam opponent = null;
            if (lastStatMatch != null)
            {
                // The opponent is whichever side of lastStatMatch is not idTeam. If idTeam matches
                // neither side, the local team is taken.
                ulong opponentID=idTeam;
                if(lastStatMatch.IdTeamLocal.Value==idTeam)
                    opponentID=lastStatMatch.IdTeamVisitor.Value;
                else
                    opponentID=lastStatMatch.IdTeamLocal.Value;
                opponent = SqlQuery.SelectUnique<SqlTeam, SqlTableTeam>(new SqlFilterTeam() { Id = opponentID }, this._sqlHandler);
            }

            // This lookup keeps TypeMatch even when it is Undefined. The all-types row and each
            // per-type row are therefore kept apart under the same team and season.
            SqlDictionaryStatAgrTeam GetAgregateStatTeam= SqlQuery.Select<SqlTableStatAgrTeam, SqlDictionaryStatAgrTeam>
                (new SqlFilterStatAgrTeam() { IdTeam = idTeam, TypeMatch = typeMatch, Season = season },this._sqlHandler);
            SqlStatAgrTeam sqlStatTeam;
            // With no row yet, a new one is built carrying the team's league and default ranks.
            // Otherwise the first existing row is reused and passed through ClearAllExceptId
            // before its fields are set again.
            if (GetAgregateStatTeam.Data.Count == 0)
            {
                sqlStatTeam = new SqlStatAgrTeam()
                {
                    IdTeam = idTeam,
                    TypeMatch = typeMatch,
                    Season = season,
                    TypeLeague =sqlTeam.League,
                    RawDefRank = SqlStatAgrTeam.DefaultRank(),
                    RawOffRank = SqlStatAgrTeam.DefaultRank()
                };
            }
            else
            {
                sqlStatTeam = GetAgregateStatTeam.Data.Values.First();
                sqlStatTeam.ClearAllExceptId();
            }
            // Same scope rule as the match count: TypeMatch is added only for a specific type.
            SqlFilterStatPlayerToTeamAndMatch filterMatchStat = new SqlFilterStatPlayerToTeamAndMatch() { IdTeam = idTeam, Season = season };

            if (typeMatch != TypeMatch.Undefined)
                filterMatchStat.TypeMatch = typeMatch;

            var matchStatOffense = SqlQuery.Select<SqlJoinStatPlayerToTeamAndMatch, SqlDictionaryStatPlayerToTeamAndMatch>(filterMatchStat, this._sqlHandler);

            // This calculator covers the team's own rows across the scope.
            var teamStatOffense = new StatCalculator<SqlStatPlayerToTeamAndMatch>(matchStatOffense.Data.Values);

            // The defensive select differs from the offensive one only by LookForOpponent = true;
            // its calculator supplies the other half of the raw stats.
            SqlFilterStatPlayerToTeamAndMatch filterMatchStatopponent = new SqlFilterStatPlayerToTeamAndMatch() { IdTeam = idTeam,Season = season,LookForOpponent = true };

            if (typeMatch != TypeMatch.Undefined)
                filterMatchStatopponent.TypeMatch = typeMatch;

            var matchStatDefense = SqlQuery.Select<SqlJoinStatPlayerToTeamAndMatch, SqlDictionaryStatPlayerToTeamAndMatch>(filterMatchStatopponent, this._sqlHandler);

            var teamStatDefense = new StatCalculator<SqlStatPlayerToTeamAndMatch>(matchStatDefense.Data.Values);


            // Profile text is city followed by name, separated by a space.
            sqlStatTeam.TeamProfile = string.Format("{0} {1}", sqlTeam.City, sqlTeam.Name);
            sqlStatTeam.Stadium = sqlTeam.StadiumName;
            // LastGame reads like "(V) 24 - 17 VS City Name". It shows V when IdTeamWin equals
            // idTeam and D otherwise, including ties, and the scores are always written local then
            // visitor.
            sqlStatTeam.LastGame = string.Format("({0}) {1} - {2} VS {3}", lastStatMatch.IdTeamWin == idTeam ? "V" : "D",lastStatMatch.ScoreLocal,lastStatMatch.ScoreVisitor, string.Format("{0} {1}", opponent.City, opponent.Name));
            
            // The offensive raw list is the team's offensive per-match values followed by the
            // opponents' defensive ones. The defensive raw list swaps the sources: opponents'
            // offensive values, then the team's defensive ones.
            List<float> offRawStat = new List<float>();
            offRawStat.AddRange(teamStatOffense.OffTeamStatPerMatch(matchPlayedCount));
            offRawStat.AddRange(teamStatDefense.DefTeamStatPerMatch(matchPlayedCount));

            List<float> defRawStat = new List<float>();
            defRawStat.AddRange(teamStatDefense.OffTeamStatPerMatch(matchPlayedCount));
            defRawStat.AddRange(teamStatOffense.DefTeamStatPerMatch(matchPlayedCount));

            sqlStatTeam.RawOffStat = StatHelper.ConvertToRaw(offRawStat);
            sqlStatTeam.RawDefStat = StatHelper.ConvertToRaw(defRawStat);

            // The full team and opponent stat lists are stored as well, converted with
            // SqlStatAgrTeam's own converter.
            sqlStatTeam.RawTeamVsOpponent = SqlStatAgrTeam.ConvertToRaw(teamStatOffense.StatTeamList);
            sqlStatTeam.RawOpponentVsTeam = SqlStatAgrTeam.ConvertToRaw(teamStatDefense.StatTeamList);


            // A new row gets position 0 and placeholder text for the record fields, which
            // UpdateStatAgrTeamChampionShipData replaces when it runs. An existing row is updated
            // and keeps its id.
            if (sqlStatTeam.Id == 0)
            {
                sqlStatTeam.Position = 0;
                sqlStatTeam.VictoryDefeatNeutral = "Waiting for championship day end ";
                sqlStatTeam.RawSeasonWin = "Waiting for championship day end ";
                SqlQuery.Insert<SqlTableStatAgrTeam>(sqlStatTeam, this._sqlHandler);
            }
            else
            { 
                SqlQuery.Update<SqlTableStatAgrTeam>(sqlStatTeam, this._sqlHandler);
            }
        }

        #endregion






        #region StatChampionShip

        /// <summary>
        /// Holds past seasons' leaders. Despite the property name, its keys are season numbers, as
        /// filled in UpdateStatAgrTeamChampionShipData.
        /// </summary>
        public class HistoricChampionShipLeaders
        {
            public Dictionary<uint, ChampionShipLeaders> DivisionLeaders { get; private set; }
            public HistoricChampionShipLeaders()
            {
                DivisionLeaders = new Dictionary<uint, ChampionShipLeaders>();
            }
        }

        /// <summary>
        /// One season's leaders, mapping each division number to the first championship row seen
        /// for it.
        /// </summary>
        public class ChampionShipLeaders
        {
            public uint Season { get; private set; }
            public Dictionary<uint, SqlChampionship> DivisionLeaders { get; private set; }

            public ChampionShipLeaders(uint season, Dictionary<uint, SqlChampionship> leaders)
            {
                this.Season = season;
                this.DivisionLeaders = leaders;
            }
        }

        

        /// <summary>
        /// Result of ComputeChampionShipPosition. Every counter stays 0 when the team has no
        /// standings row and no qualifying playoff match.
        /// </summary>
        public struct ChampionShipStatus
        {

            public ushort Position;
            public ushort Victory;
            public ushort Defeat;
            public ushort Neutral;
            public ushort BowlWin; //Main super bowl
            public ushort ConfWin; //Conference
            public ushort DivisionWin; //National
            public ushort PlayOffWin; //Play OFF
        }


        /// <summary>
        /// Keeps the first row encountered for each division, so the leader is whichever row
        /// Data.Values yields first for that division. Later rows of the same division are ignored.
        /// An empty dictionary gives an empty leader map.
        /// </summary>
        public ChampionShipLeaders GetChampionShipLeaders(SqlDictionaryChampionship dicChampionship, uint season)
        {
            var divisionLeader = new Dictionary<uint, SqlChampionship>();

            foreach (SqlChampionship championship in dicChampionship.Data.Values)
            {
                uint division =championship.Division.Value;
                if (!divisionLeader.ContainsKey(division))
                {
                    divisionLeader.Add(division, championship);
                }
            }
            return new ChampionShipLeaders(season, divisionLeader);
        }

        

        /// <summary>
        /// Position is the team's 1-based index in DataList, so a third entry gives 3; it stays 0
        /// when the team is absent. DivisionWin counts past seasons in which the team led a
        /// division. The playoff counters come from matches in matchPlayOffDic that involve the
        /// team and have a finished status.
        /// </summary>
        public ChampionShipStatus ComputeChampionShipPosition(SqlDictionaryChampionship dicChampionship, ulong idTeam, HistoricChampionShipLeaders historicLeaders, SqlDictionaryStatMatch matchPlayOffDic)
        {
            ChampionShipStatus statDash = new ChampionShipStatus();
            //Position
            var matchingChampionShip = dicChampionship.DataList.FirstOrDefault(championShip => championShip.IdTeam == idTeam);
            if (matchingChampionShip != null)
            {
                // IndexOf finds the same object FirstOrDefault returned, so position and record
                // both come from the team's first row.
                statDash.Position = (ushort)(1 + dicChampionship.DataList.IndexOf(matchingChampionShip));
                statDash.Victory = (ushort)matchingChampionShip.Victory.Value;
                statDash.Defeat = (ushort)matchingChampionShip.Defeat.Value;
                statDash.Neutral = (ushort)matchingChampionShip.Neutral.Value;
            }
            
            //DivisionWin
            statDash.DivisionWin = 0;
            // Sums over every past season held in historicLeaders. A team that led one division in
            // each of 3 seasons gets 3.
            foreach (var championShipLeaders in historicLeaders.DivisionLeaders.Values)
                statDash.DivisionWin += (ushort)championShipLeaders.DivisionLeaders.Values.Count(championship => championship.IdTeam == idTeam);

            //PlayOff OR BowlWin
            var matchPlayOff = matchPlayOffDic.Data.Values.Where(item => (item.IdTeamLocal == idTeam || item.IdTeamVisitor == idTeam) &&
                                (item.TypeStatus==TypeStatus.DONE ||
                                item.TypeStatus==TypeStatus.AGREGATED ||
                                item.TypeStatus==TypeStatus.DISPLAY)).ToList();
            // Only DONE, AGREGATED and DISPLAY statuses count here. BowlWin counts week-20 wins,
            // PlayOffWin counts every win among these matches, and ConfWin counts every week-20
            // match the team played, won or lost. For example, winning weeks 18 and 19 and losing
            // week 20 gives BowlWin 0, PlayOffWin 2 and ConfWin 1.
            if (matchPlayOff.Count() > 0)
            {
                statDash.BowlWin = (ushort)matchPlayOff.Count(statMatch => statMatch.Week == 20 && statMatch.IdTeamWin == idTeam);
                statDash.PlayOffWin = (ushort)matchPlayOff.Count(statMatch => statMatch.IdTeamWin == idTeam);
                statDash.ConfWin = (ushort)matchPlayOff.Count(statMatch => statMatch.Week == 20);
            }
            return statDash;
        }

        #endregion

        #endregion

        #region StatPlayerAgregate
        
        #region StatPlayerAgregate
        /// <summary>
        /// Runs the per-team aggregation for the local team, then the visitor.
        /// </summary>
        public void AgregatePlayerStat(SqlStatMatch sqlStatMatch)
        {
            this.AgregatePlayerStat(sqlStatMatch.IdTeamLocal.Value, sqlStatMatch);
            this.AgregatePlayerStat(sqlStatMatch.IdTeamVisitor.Value, sqlStatMatch);
        }

        /// <summary>
        /// Calculate for each stat a ranking between all selected players and update the table StatAgrPlayer in base
        /// </summary>
        /// <param name="teamID"></param>
        /// <param name="sqlStatMatch"></param>
        public void AgregatePlayerStat(ulong teamID, SqlStatMatch sqlStatMatch)
        {
            // The first pass covers every match type of the season and is stored under
            // TypeMatch.Undefined; the second pass narrows to this match's type. Season is passed
            // as the nullable value here, while the Value accesses below throw if it is missing.
            SqlFilterStatRanking filter = new SqlFilterStatRanking() { TeamId = teamID, Season = sqlStatMatch.Season};

            //list all player and there stat for the wanted scope
            var statPerPlayerDic = GetPlayerStatDic(filter);

            //sort and update by group insted a player
            SortAndUpdateStatAgrPlayer(teamID, statPerPlayerDic, sqlStatMatch.TypeLeague.Value, sqlStatMatch.Season.Value, TypeMatch.Undefined);

            //sort and update by group insted a player
            filter = new SqlFilterStatRanking() { TeamId = teamID, Season = sqlStatMatch.Season , TypeMatch =sqlStatMatch.TypeMatch.Value};
            statPerPlayerDic = GetPlayerStatDic(filter);
            //sort and update by group insted a player
            SortAndUpdateStatAgrPlayer(teamID, statPerPlayerDic, sqlStatMatch.TypeLeague.Value, sqlStatMatch.Season.Value, sqlStatMatch.TypeMatch.Value);

        }


        /// <summary>
        /// Select and order player for each group
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public Dictionary<ulong, PlayerAndStat> GetPlayerStatDic(SqlFilterStatRanking filter)
        {
            // Groups ranking rows by player. The first time a player id appears, its joined player
            // record is fetched with one query, so n distinct players cost n extra selects.
            // Indexing Data by that id throws KeyNotFoundException if the player is not returned.
            var sqlStatRankingDic = SqlQuery.Select<SqlJointStatRanking, SqlDictionaryStatRanking>(filter, _sqlHandler);
            Dictionary<ulong, PlayerAndStat> statPerPlayer = new Dictionary<ulong, PlayerAndStat>();
            // The join descriptor combines the player table with the extra player join and is
            // built once, then reused for every lookup.
            var joinObjectDesriptor = new SqlTablePlayerJoin();
            joinObjectDesriptor.AddJoin(new SqlJoinPlayerMore());
            foreach (SqlStatRanking sqlStatRanking in sqlStatRankingDic.Data.Values)
            {
                if (statPerPlayer.ContainsKey(sqlStatRanking.IdPlayer) == false)
                {
                    var playerPlayerJoin =SqlQuery.Select<SqlDictionaryPlayerJoin>(joinObjectDesriptor, new SqlFilterPlayer() { Id = sqlStatRanking.IdPlayer }
                    ,this._sqlHandler).Data[sqlStatRanking.IdPlayer];
                    statPerPlayer.Add(sqlStatRanking.IdPlayer, new PlayerAndStat(playerPlayerJoin));
                }
                // Every ranking row is appended to its player's list, including the row that
                // triggered the player lookup.
                statPerPlayer[sqlStatRanking.IdPlayer].StatList.Add(sqlStatRanking);
            }

            return statPerPlayer;
        }



        /// <summary>
        /// For each stat group, keeps the players that IsQualified for it, sorts them by that
        /// group's rank criterion, and writes each one's row. Existing rows for the team and scope
        /// are loaded once, up front. Rank itself is not set here; UpdatePlayerRanck assigns it
        /// later from the stored RankCriteria.
        /// </summary>
        public void SortAndUpdateStatAgrPlayer(ulong teamID, Dictionary<ulong, PlayerAndStat> statPerPlayer, TypeLeague league, uint season, TypeMatch typeMatch)
        {
            Dictionary<SqlStatGroup, List<PlayerAndStat>> statGroupOrderedList = new Dictionary<SqlStatGroup, List<PlayerAndStat>>();
            // Groups are walked from 0 upward until the first integer SqlStatGroup does not
            // define.
            int enumIndex = 0;

            // One select covers every group for this team and scope; each group then takes its
            // slice in memory.
            var sqlStatAgrPlayerDic = SqlQuery.Select<SqlTableStatAgrPlayer, SqlDictionaryStatAgrPlayer>(new SqlFilterStatAgrPlayer() { League = league, Season = season ,TypeMatch = typeMatch, IdTeam = teamID}, this._sqlHandler);
            while (Enum.IsDefined(typeof(SqlStatGroup), enumIndex))
            {
                SqlStatGroup currentGroup = (SqlStatGroup)enumIndex;
                statGroupOrderedList.Add(
                    currentGroup,
                    statPerPlayer.Values
                        .Where(playerAndStat => playerAndStat.StatCalculator.IsQualified(currentGroup))
                        .OrderByDescending(playerAndStat => playerAndStat.StatCalculator.GetRanckingCriteria(currentGroup)).ToList());

                // Narrowing existing rows to this group lets UpdateStatAgrPlayer match on player
                // id alone.
                List<SqlStatAgrPlayer> sqlStatAgrPlayerList = sqlStatAgrPlayerDic.Data.Values.Where(item => item.StatGroup==currentGroup).ToList();

                foreach (var playerAndStat in statGroupOrderedList[currentGroup])
                {
                    UpdateStatAgrPlayer(playerAndStat, currentGroup,season, league, typeMatch, sqlStatAgrPlayerList);
                }

                enumIndex++;
            }

            #region Compute And Update Stat Agr Player Main

            // Main-stat rows are written only in the all-types pass, so the per-type pass skips
            // them. Every player in the dictionary gets one, whether or not they qualify for any
            // group.
            if (typeMatch == TypeMatch.Undefined)
            {
                var dicyStatAgrPlayerMain = SqlQuery.Select<SqlTableStatAgrPlayerMain, SqlDictionaryStatAgrPlayerMain>(new SqlFilterStatAgrPlayerMain() { IdTeam = teamID, League = league, Season = season }, this._sqlHandler);
                foreach (var playerAndStat in statPerPlayer.Values)
                {
                    UpdateStatAgrPlayerMain(playerAndStat, season, league, dicyStatAgrPlayerMain);
                }
            }

            #endregion
        }



        /// <summary>
        /// Inserts or updates a player's row for one group. New rows start with Rank 0. Stats,
        /// headers and RankCriteria are recomputed in both cases.
        /// </summary>
        public void UpdateStatAgrPlayer(PlayerAndStat playerAndStat, SqlStatGroup group, uint season, TypeLeague league, TypeMatch typeMatch, List<SqlStatAgrPlayer> listStatAgrPlayer)
        {
            // The match is on player id only, because the list passed in is already limited to
            // this team, scope and group.
            SqlStatAgrPlayer sqlStatAgrPlayer = listStatAgrPlayer.FirstOrDefault(item=> item.IdPlayer == playerAndStat.Player.Id);
            if (sqlStatAgrPlayer == null)
            {

                sqlStatAgrPlayer = new SqlStatAgrPlayer()
                {
                    IdPlayer = playerAndStat.Player.Id,
                    IdTeam = playerAndStat.Player.IdTeam,
                    League = league,
                    Season = season,
                    Rank = 0,
                    StatGroup = group,
                    PlayerProfile = playerAndStat.PlayerProfile,
                    TypeMatch = typeMatch
                };

            }
            else
            {
                sqlStatAgrPlayer.ClearAllExceptId();
            }

            sqlStatAgrPlayer.RawStats = SqlStatAgrPlayer.ConvertToRaw(playerAndStat.GetStats(group));
            sqlStatAgrPlayer.RawStatsHeader = SqlStatAgrPlayer.ConvertToRaw(playerAndStat.GetHeader(group));
            sqlStatAgrPlayer.RankCriteria = playerAndStat.StatCalculator.GetRanckingCriteria(group);
            // Id 0 marks a row not yet stored, which covers every row built in the branch above.
            if (sqlStatAgrPlayer.Id == 0)
                SqlQuery.Insert<SqlTableStatAgrPlayer>(sqlStatAgrPlayer, _sqlHandler);
            else
                SqlQuery.Update<SqlTableStatAgrPlayer>(sqlStatAgrPlayer, _sqlHandler);
            
        }


        /// <summary>
        /// The main-stat row is keyed by player and player type. A player whose type has changed
        /// gets a new row, and this method leaves the old one untouched.
        /// </summary>
        public void UpdateStatAgrPlayerMain(PlayerAndStat playerAndStat, uint season, TypeLeague league, SqlDictionaryStatAgrPlayerMain dicyStatAgrPlayerMain)
        {


            SqlStatAgrPlayerMain sqlStatAgrPlayerMain = dicyStatAgrPlayerMain.Data.Values.FirstOrDefault(item => item.IdPlayer == playerAndStat.Player.Id && item.PlayerType == playerAndStat.Player.IdPlayerType);



            if (sqlStatAgrPlayerMain == null)
            {
                sqlStatAgrPlayerMain = new SqlStatAgrPlayerMain()
                {
                    IdPlayer = playerAndStat.Player.Id,
                    PlayerType = playerAndStat.Player.IdPlayerType.Value,
                    PlayerProfile = playerAndStat.PlayerProfile,
                    League = league,
                    Season = season,
                    IdTeam = playerAndStat.Player.IdTeam
                };
            }
            else
            {
                sqlStatAgrPlayerMain.ClearAllExceptId();
            }

            // MainStat is called twice, once for values and once for names. The two lists line up
            // only if it yields the same order on both calls.
            sqlStatAgrPlayerMain.RawMainStats = SqlStatAgrPlayer.ConvertToRaw(playerAndStat.StatCalculator.MainStat(playerAndStat.Player.IdPlayerType.Value).Select(propdesc => propdesc.Value.ToString()).ToList<string>());
            sqlStatAgrPlayerMain.RawMainStatsHeader = SqlStatAgrPlayer.ConvertToRaw(playerAndStat.StatCalculator.MainStat(playerAndStat.Player.IdPlayerType.Value).Select(propdesc => propdesc.Name).ToList<string>());

            if(sqlStatAgrPlayerMain.Id ==0)
                SqlQuery.Insert<SqlTableStatAgrPlayerMain>(sqlStatAgrPlayerMain, _sqlHandler);
            else
                SqlQuery.Update<SqlTableStatAgrPlayerMain>(sqlStatAgrPlayerMain, _sqlHandler);
        }

        #endregion

        #region StatPlayerMatch

        /// <summary>
        /// Per-match player aggregation. Ranking rows are filtered by stat match id only, so
        /// players from both teams go into one dictionary.
        /// </summary>
        public void AgregatePlayerStatMatch(SqlStatMatch sqlStatMatch, SqlTeam teamLocal, SqlTeam teamVisitor)
        {

            SqlFilterStatRanking filter = new SqlFilterStatRanking() { IdStatMatch = sqlStatMatch.Id };

            //list all player and there stat for the wanted scope
            var statPerPlayerDic = GetPlayerStatDic(filter);

            //sort and update by group insted a player
            ComputeStatAgrPlayerMatch(statPerPlayerDic,  sqlStatMatch, teamLocal, teamVisitor);
        }

        /// <summary>
        /// For each stat group, qualified players are sorted and each writes its per-match row.
        /// Unlike SortAndUpdateStatAgrPlayer, existing rows are reloaded once per group, with the
        /// group and match id in the filter.
        /// </summary>
        public void ComputeStatAgrPlayerMatch(Dictionary<ulong, PlayerAndStat> statPerPlayer, SqlStatMatch sqlStatMatch, SqlTeam teamLocal, SqlTeam teamVisitor)
        {
            Dictionary<SqlStatGroup, List<PlayerAndStat>> statGroupOrderedList = new Dictionary<SqlStatGroup, List<PlayerAndStat>>();
            int enumIndex = 0;

            while (Enum.IsDefined(typeof(SqlStatGroup), enumIndex))
            {
                SqlStatGroup currentGroup = (SqlStatGroup)enumIndex;
                statGroupOrderedList.Add(
                    currentGroup,
                    statPerPlayer.Values
                        .Where(playerAndStat => playerAndStat.StatCalculator.IsQualified(currentGroup))
                        .OrderByDescending(playerAndStat => playerAndStat.StatCalculator.GetRanckingCriteria(currentGroup)).ToList());

                // The filter includes this match's id, so each player's row for this group and
                // match is found if it exists.
                var stagAgrPlayerMatchDic = SqlQuery.Select<SqlTableStatAgrPlayerMatch, SqlDictionaryStatAgrPlayerMatch>(new SqlFilterStatAgrPlayerMatch() { League = sqlStatMatch.TypeLeague, Season =sqlStatMatch.Season,StatGroup=currentGroup,TypeMatch = sqlStatMatch.TypeMatch, IdStatMatch = sqlStatMatch.Id}, this._sqlHandler);

                foreach (var playerAndStat in statGroupOrderedList[currentGroup])
                {
                    UpdateStatAgrPlayerMatch(playerAndStat, currentGroup, sqlStatMatch, teamLocal, teamVisitor, stagAgrPlayerMatchDic);
                }

                enumIndex++;
            }
        }

        /// <summary>
        /// Assigns ranks 1, 2, 3 and so on within each group across every team of the league,
        /// season and match type, by descending RankCriteria. OrderByDescending is stable, so ties
        /// keep the order the rows were returned in and still get distinct ranks.
        /// </summary>
        public void UpdatePlayerRanck(TypeLeague league, uint season, TypeMatch typeMatch)
        {
            var sqlStatAgrPlayerDic = SqlQuery.Select<SqlTableStatAgrPlayer, SqlDictionaryStatAgrPlayer>(new SqlFilterStatAgrPlayer() { League = league, Season = season, TypeMatch = typeMatch }, this._sqlHandler);
            SqlStatGroup group;
                    
            for (int enumIndex = 0;  Enum.IsDefined(typeof(SqlStatGroup), enumIndex); enumIndex++)
            {

                group = (SqlStatGroup)enumIndex;
                // The lambda captures the loop variable group. ToList evaluates the filter before
                // group changes on the next iteration.
                var currentGroupList = sqlStatAgrPlayerDic.Data.Values.Where(item => item.StatGroup == group).ToList();
                var currentGroupSortedList = currentGroupList.OrderByDescending(sqlStatAgrPlayer => sqlStatAgrPlayer.RankCriteria).ToList<SqlStatAgrPlayer>();


                #region Compute And Update StatAgrPlayer

                uint rank = 1;
                foreach (var statAgrPlayer in currentGroupSortedList)
                {
                    // Rank is set after ClearAllExceptId on the row that is then updated.
                    statAgrPlayer.ClearAllExceptId();
                    statAgrPlayer.Rank = rank;
                    SqlQuery.Update<SqlTableStatAgrPlayer>(statAgrPlayer, this._sqlHandler);
                    rank++;
                }
                #endregion
            }
        }


        /// <summary>
        /// Builds or reuses a player's per-match row for one group. Opponent name, week, scores and
        /// victory flag are set only when a new row is created. Stats, header and RankCriteria are
        /// refreshed either way.
        /// </summary>
        public void UpdateStatAgrPlayerMatch(PlayerAndStat playerAndStat, SqlStatGroup group, SqlStatMatch sqlStatMatch, SqlTeam teamLocal, SqlTeam teamVisitor, SqlDictionaryStatAgrPlayerMatch dicStatAgrPlayerMatch)
        {
            SqlStatAgrPlayerMatch statAgrPlayerMatch = dicStatAgrPlayerMatch.Data.Values.FirstOrDefault(item => item.IdPlayer == playerAndStat.Player.Id);

            if (statAgrPlayerMatch == null)
            {
                // If the player's team is the local team, the opponent is the visitor; any other
                // team id gets the local team's name.
                string opTeamName = playerAndStat.Player.IdTeam == teamLocal.Id ? teamVisitor.Name : teamLocal.Name;
                // A tie, or a match with no IdTeamWin, makes IsVictory false.
                bool isVictory = playerAndStat.Player.IdTeam == sqlStatMatch.IdTeamWin;
                statAgrPlayerMatch = new SqlStatAgrPlayerMatch()
                {
                    IdPlayer = playerAndStat.Player.Id,
                    IdTeam = playerAndStat.Player.IdTeam,
                    League = sqlStatMatch.TypeLeague,
                    Season = sqlStatMatch.Season,
                    Rank = 0,
                    StatGroup = group,
                    PlayerProfile = playerAndStat.PlayerProfile,
                    IdStatMatch = sqlStatMatch.Id,
                    TypeMatch = sqlStatMatch.TypeMatch,
                    Week = sqlStatMatch.Week,
                    ScoreLocal = sqlStatMatch.ScoreLocal,
                    ScoreVisitor = sqlStatMatch.ScoreVisitor,
                    OpponentTeamName = opTeamName,
                    IsVictory = isVictory

                };

            }
            else
            {
                statAgrPlayerMatch.ClearAllExceptId();
            }



            statAgrPlayerMatch.RawStats = SqlStatAgrPlayer.ConvertToRaw(playerAndStat.GetStats(group));
            statAgrPlayerMatch.RawStatsHeader = SqlStatAgrPlayer.ConvertToRaw(playerAndStat.GetHeader(group));
            statAgrPlayerMatch.RankCriteria = playerAndStat.StatCalculator.GetRanckingCriteria(group);

            if (statAgrPlayerMatch.Id == 0)
                SqlQuery.Insert<SqlTableStatAgrPlayerMatch>(statAgrPlayerMatch, this._sqlHandler);
            else
                SqlQuery.Update<SqlTableStatAgrPlayerMatch>(statAgrPlayerMatch, this._sqlHandler);
        }

        /// <summary>
        /// Maps a scheduler task to a filter for that week's matches, by world, season and league.
        /// The two preseason days pin weeks 1 and 2 with PRE_SEASON type. Any other day gives week
        /// equal to the numeric day value minus 7, with match type left unset; for example, a day
        /// value of 12 gives week 5.
        /// </summary>
        public SqlFilterStatMatch GetStatMatchWeek(SqlSchedulerTask sqlSchedulerTask)
        {
            SqlFilterStatMatch sqlFilterStatMatch = new SqlFilterStatMatch() { IdWorld = sqlSchedulerTask.IdWorld, Season = sqlSchedulerTask.Season, TypeLeague = sqlSchedulerTask.TypeLeague };
            switch (sqlSchedulerTask.Day)
            {
                case TypeDay.SATURDAY:
                    sqlFilterStatMatch.Week = 1;
                    sqlFilterStatMatch.TypeMatch = TypeMatch.PRE_SEASON;
                    break;
                case TypeDay.PreSeason2:
                    sqlFilterStatMatch.Week = 2;
                    sqlFilterStatMatch.TypeMatch = TypeMatch.PRE_SEASON;
                    break;
                default:
                    sqlFilterStatMatch.Week = (uint)(sqlSchedulerTask.Day - 7);
                    break;
            }

            return sqlFilterStatMatch;
        }

        /// <summary>
        /// Re-ranks per-match rows for every PLAY_MATCH task currently in the scheduler table.
        /// </summary>
        public void UpdateStatAgrPlayerMatchRank()
        {
            var schedulerTaskDic = SqlQuery.Select<SqlTableSchedulerTask, SqlDictionarySchedulerTask>(new SqlFilterSchedulerTask() { TypeTask = TypeTask.PLAY_MATCH }, _sqlHandler);
            foreach (SqlSchedulerTask sqlSchedulerTask in schedulerTaskDic.Data.Values)
            {
                UpdateStatAgrPlayerMatchRank(sqlSchedulerTask);
            }
        }

        /// <summary>
        /// The type check repeats the filter above, so a task of another type passed directly does
        /// nothing.
        /// </summary>
        public void UpdateStatAgrPlayerMatchRank(SqlSchedulerTask task)
        {
            if (task.TypeTask == TypeTask.PLAY_MATCH)
            {
                var statMatchDic = SqlQuery.Select<SqlTableStatMatch, SqlDictionaryStatMatch>(GetStatMatchWeek(task), this._sqlHandler);
                UpdateStatAgrPlayerMatchRank(statMatchDic);
            }
        }

        /// <summary>
        /// Gathers every per-match row for all matches in the given dictionary, then ranks each
        /// group across all of them. Rank 1 is the best in the group over the whole set, not within
        /// a single match.
        /// </summary>
        public void UpdateStatAgrPlayerMatchRank(SqlDictionaryStatMatch sqlDictionaryStatMatch)
        {




            List<SqlStatAgrPlayerMatch> listSqlStatAgrPlayerMatch = new List<SqlStatAgrPlayerMatch>();
            foreach (SqlStatMatch sqlStatMatch in sqlDictionaryStatMatch.DataList)
            {
                // One select per match, each filtered by its stat match id.
                var sqlDictionaryStatAgrPlayerMatch = SqlQuery.Select<SqlTableStatAgrPlayerMatch, SqlDictionaryStatAgrPlayerMatch>(new SqlFilterStatAgrPlayerMatch() { IdStatMatch = sqlStatMatch.Id }, this._sqlHandler);
                listSqlStatAgrPlayerMatch.AddRange(sqlDictionaryStatAgrPlayerMatch.DataList);
            }



            Dictionary<SqlStatGroup, List<SqlStatAgrPlayerMatch>> statGroupOrderedList = new Dictionary<SqlStatGroup, List<SqlStatAgrPlayerMatch>>();
            int enumIndex = 0;

            while (Enum.IsDefined(typeof(SqlStatGroup), enumIndex))
            {
                SqlStatGroup currentGroup = (SqlStatGroup)enumIndex;
                statGroupOrderedList.Add(
                    currentGroup,
                    listSqlStatAgrPlayerMatch
                        .Where(statAgrPlayerMatch=>statAgrPlayerMatch.StatGroup==currentGroup)
                        .OrderByDescending(statAgrPlayerMatch => statAgrPlayerMatch.RankCriteria).ToList());

                // Rank restarts at 1 for every group and is written through an update after
                // ClearAllExceptId.
                uint rank = 1;
                foreach (var statAgrPlayerMatch in statGroupOrderedList[currentGroup])
                {
                    statAgrPlayerMatch.ClearAllExceptId();
                    statAgrPlayerMatch.Rank = rank;
                    SqlQuery.Update<SqlTableStatAgrPlayerMatch>(statAgrPlayerMatch, this._sqlHandler);

                    rank++;
                }

                enumIndex++;
            }

        }



        #endregion









        /// <summary>
        /// For each stat index below SqlStatAgrTeam.StatCount, sorts every row of the scope and
        /// appends a 1-based position to that row's rank list. Offensive stats sort descending, so
        /// the highest gets 1; defensive stats sort ascending, so the lowest gets 1. With offensive
        /// values 300, 250 and 410, the ranks appended are 2, 3 and 1.
        /// </summary>
        public void UpdateStatAgrTeamRank(TypeLeague league, TypeMatch typeMatch, uint season)
        {
            SqlFilterStatAgrTeam filter = new SqlFilterStatAgrTeam() { TypeMatch = typeMatch, Season = season, TypeLeague = league};
            var sqlDicStatAgrTeam = SqlQuery.Select<SqlTableStatAgrTeam, SqlDictionaryStatAgrTeam>(filter, _sqlHandler);
            int statOffIndex, statDffIndex;
            for (statOffIndex = 0; statOffIndex < SqlStatAgrTeam.StatCount; statOffIndex++)
            {
                // statDffIndex is the running rank in both loops, and statOffIndex is the stat
                // index in both.
                statDffIndex = 1;
                // The lambda captures statOffIndex, and ToList forces the sort before the index
                // changes. Ranks are appended to whatever GetOffRank returns, one per stat index,
                // in index order.
                var descendingList = sqlDicStatAgrTeam.Data.Values.OrderByDescending(statAgrTeam => statAgrTeam.GetOffStat(statOffIndex)).ToList();
                foreach (SqlStatAgrTeam statAgrTeam in descendingList)
                {
                    statAgrTeam.GetOffRank().Add(statDffIndex.ToString());
                    statDffIndex += 1;
                }
            }
            for (statOffIndex = 0; statOffIndex < SqlStatAgrTeam.StatCount; statOffIndex++)
            {
                statDffIndex = 1;
                // Ascending order gives rank 1 to the smallest defensive value, and OrderBy is
                // stable for ties.
                var ascendingList = sqlDicStatAgrTeam.Data.Values.OrderBy(statAgrTeam => statAgrTeam.GetDefStat(statOffIndex)).ToList();
                foreach (SqlStatAgrTeam statAgrTeam in ascendingList)
                {
                    statAgrTeam.GetDefRank().Add(statDffIndex.ToString());
                    statDffIndex += 1;
                }

            }
            // Each row is written once, after both passes, with both rank lists converted to their
            // raw form.
            foreach (SqlStatAgrTeam statAgrTeam in sqlDicStatAgrTeam.Data.Values)
            {
                statAgrTeam.RawOffRank = StatHelper.ConvertToRaw(statAgrTeam.GetOffRank());
                statAgrTeam.RawDefRank = StatHelper.ConvertToRaw(statAgrTeam.GetDefRank());
                SqlQuery.Update<SqlTableStatAgrTeam>(statAgrTeam, _sqlHandler);
            }

        }

        /// <summary>
        /// Refreshes the record fields of the aggregate team rows for every team that appears in
        /// the given matches. Past-season division leaders are gathered first. Then one status per
        /// team is computed and written to every row that team has in the current season.
        /// </summary>
        public void UpdateStatAgrTeamChampionShipData(SqlDictionaryChampionship dicChampionship, SqlDictionaryStatMatch sqlDictionaryStatMatch, SqlSchedulerTask task)
        {
            // Union drops duplicates, so a team appearing in several matches is processed once.
            List<ulong> teamIdList = sqlDictionaryStatMatch.DataList.Select(statMatch => statMatch.IdTeamLocal.Value).Union(sqlDictionaryStatMatch.DataList.Select(statMatch => statMatch.IdTeamVisitor.Value)).ToList<ulong>();
            // The world's current info supplies StartSeason, the lower bound of the history loop
            // below.
            var infoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilterInfoCurrent() { IdWorld = task.IdWorld }, _sqlHandler);

            HistoricChampionShipLeaders historicLeaders = new HistoricChampionShipLeaders();
            // The loop walks back from the season before the current one down to the world's start
            // season; with a uint counter, the upper bound ends the loop once the counter wraps
            // below 0, and a current season equal to the start season adds no history at
            // all.
            for (uint i = task.Season - 1; i >= infoCurrent.StartSeason && i < task.Season; i--)
            {
                SqlFilterChampionship filterChampionship = new SqlFilterChampionship() { League = task.TypeLeague, IdWorld = task.IdWorld, Season = i };
                SqlDictionaryChampionship championshipDic = SqlQuery.Select<SqlTableChampionship, SqlDictionaryChampionship>(filterChampionship, _sqlHandler);
                ChampionShipLeaders leaderOfTheSeason = GetChampionShipLeaders(championshipDic, i);
                historicLeaders.DivisionLeaders.Add(leaderOfTheSeason.Season, leaderOfTheSeason);
            }

            // Loads every aggregate team row of the season and league, across all match types.
            SqlDictionaryStatAgrTeam sqlStatTeamDic = SqlQuery.Select<SqlTableStatAgrTeam, SqlDictionaryStatAgrTeam>(new SqlFilterStatAgrTeam() { Season = task.Season, TypeLeague = task.TypeLeague }, this._sqlHandler);
            // Playoff matches are filtered by league and match type only, not by season or world.
            // ComputeChampionShipPosition therefore counts playoff results from every season these
            // rows cover.
            SqlDictionaryStatMatch statMatchPlayOff = SqlQuery.Select<SqlTableStatMatch, SqlDictionaryStatMatch>(new SqlFilterStatMatch() { TypeLeague = task.TypeLeague, TypeMatch = TypeMatch.PLAY_OFF }, _sqlHandler);
            foreach (ulong idTeam in teamIdList)
            {
                UpdateStatAgrTeamChampionShipData(dicChampionship, historicLeaders, idTeam, task.Season, sqlStatTeamDic, statMatchPlayOff);
            }
        }

        /// <summary>
        /// Computes the team's status once and writes it to every row the team has in statTeamDic,
        /// one per match-type scope.
        /// </summary>
        public void UpdateStatAgrTeamChampionShipData(SqlDictionaryChampionship dicChampionship, HistoricChampionShipLeaders historicLeaders, ulong idTeam, uint currentSeason, SqlDictionaryStatAgrTeam statTeamDic, SqlDictionaryStatMatch matchPlayOffDic)
        {
            ChampionShipStatus championShipStatus = ComputeChampionShipPosition(dicChampionship, idTeam, historicLeaders, matchPlayOffDic);    
            List<SqlStatAgrTeam> sqlStatAgrTeam = statTeamDic.Data.Values.Where(item => item.IdTeam == idTeam).ToList();
            foreach (var statTeam in sqlStatAgrTeam)
            {
                statTeam.ClearAllExceptId();
                // RawSeasonWin is bowl|conf|division|playoff, for example "1|1|2|3".
                // VictoryDefeatNeutral reads like "10-5-1".
                statTeam.RawSeasonWin = string.Format("{0}|{1}|{2}|{3}", championShipStatus.BowlWin, championShipStatus.ConfWin, championShipStatus.DivisionWin, championShipStatus.PlayOffWin);
                statTeam.VictoryDefeatNeutral = string.Format("{0}-{1}-{2}", championShipStatus.Victory, championShipStatus.Defeat, championShipStatus.Neutral);
                statTeam.Position = championShipStatus.Position;
                SqlQuery.Update<SqlTableStatAgrTeam>(statTeam, this._sqlHandler);
            }
        }


        #endregion


        #region StatWorldPlayer



        /// <summary>
        /// Writes precomputed rank lines into the player aggregate table. Each header's lines are
        /// processed in list order, and the rank counter runs from 1 per header. One select runs
        /// per line.
        /// </summary>
        public void UpdateStatPlayer(
            Dictionary<RanckHeader, List<RankLine>> statDic,
            TypeLeague league, uint season,
            bool DoRank)
        {


            uint rank;
            foreach (RanckHeader ranckheader in statDic.Keys)
            {
                rank = 1;
                foreach (RankLine line in statDic[ranckheader])
                {
                   // The lookup uses player, league and season, and the first row of the same
                   // group is reused, whatever its match type.
                   var statAgrPlayerDic = SqlQuery.Select<SqlTableStatAgrPlayer, SqlDictionaryStatAgrPlayer>(new SqlFilterStatAgrPlayer()
                    { IdPlayer = line.IdPlayer, League = league, Season = season }, this._sqlHandler);
                   // Only rows of the header's group are considered, and if several exist the
                   // first is reused.
                   var sameGroupRows = statAgrPlayerDic.Data.Values.Where(item => item.StatGroup == ranckheader.StatGroup).ToList();


                   SqlStatAgrPlayer sqlStatPlayer;
                   if (sameGroupRows.Count == 0)
                   {
                       sqlStatPlayer = new SqlStatAgrPlayer()
                       {
                           IdPlayer = line.IdPlayer,
                           IdTeam = line.IdTeam,
                           League = league,
                           Season = season,
                           StatGroup = ranckheader.StatGroup,
                           PlayerProfile = line.PlayerProfile,
                       };
                   }
                   else
                   {
                       sqlStatPlayer = sameGroupRows.First();
                       sqlStatPlayer.ClearAllExceptId();
                   }
                   // Without DoRank the counter still advances, but the rank is not written to the
                   // row.
                   if (DoRank)
                       sqlStatPlayer.Rank = rank;
                   // Stat values and headers are copied into new lists before conversion.
                   sqlStatPlayer.RawStats = SqlStatAgrPlayer.ConvertToRaw(new List<string>(line.StatList));
                   sqlStatPlayer.RawStatsHeader = SqlStatAgrPlayer.ConvertToRaw(new List<string>(ranckheader.StatHeader));
                   sqlStatPlayer.RankCriteria = line.RankCriteria;

                   if (sqlStatPlayer.Id == 0)
                       SqlQuery.Insert<SqlTableStatAgrPlayer>(sqlStatPlayer, _sqlHandler);
                   else
                       SqlQuery.Update<SqlTableStatAgrPlayer>(sqlStatPlayer, _sqlHandler);

                   // The rank advances once per line, so equal criteria still get distinct ranks.
                   rank++;
               }
                
            }
        }




        #endregion


        #region TeamGameStat
        /// <summary>
        /// Update all team based on stat game
        /// </summary>
        public void UpdateTeamGameStats(TypeLeague typeLeague, TypeDay day, ushort season)
        {
            //Get StatGame for this week
            SqlFilterStatGame filter = new SqlFilterStatGame(); 
            // Loads the week's game stats and every aggregate team-game row of the league.
            // Existing rows get NbUseLastMatch reset, and on SATURDAY their season values are
            // reset as well. Each game's local and visitor entries are then found or created by
            // game and team id, and progression is copied from the game stat.
            filter.Week = day; filter.Season = season; filter.TypeLeague = typeLeague;
            // Aggregate rows are filtered by league only, so every stored row of the league is
            // loaded and later written back.
            SqlFilterStatAgrTeamGame filterStatAgrTeamGame = new SqlFilterStatAgrTeamGame() { TypeLeague = typeLeague };
            var dicGameStat = SqlQuery.Select<SqlTableStatGame, SqlDictionaryStatGame>(filter, this._sqlHandler);
            var listStatAgrTeamGame = SqlQuery.Select<SqlTableStatAgrTeamGame, SqlDictionaryStatAgrTeamGame>(filterStatAgrTeamGame, this._sqlHandler);
            var dicAgrTeamGameStat = listStatAgrTeamGame.DataList;

            
            //Agroup stat for the same team
            foreach (SqlStatAgrTeamGame statagrTeamGame in dicAgrTeamGameStat)
            {
                // NbUseLastMatch is set to 0 for every row here, and this method does not set it
                // again.
                statagrTeamGame.NbUseLastMatch = 0;
                // SATURDAY is also the day GetStatMatchWeek maps to the first preseason week.
                if (day == TypeDay.SATURDAY)
                    statagrTeamGame.resetSeason();
            }
            foreach (var statGame in dicGameStat.DataList)
            {
                #region Init statgameat
                // Rows created earlier in this loop are added to the same list, so a team and game
                // pair seen twice in the week reuses one row.
                var localStatgameAgr = dicAgrTeamGameStat.FirstOrDefault(obj => obj.IdGame == statGame.IdGameLocal && obj.IdTeam == statGame.IdTeamLocal);
                var visiStatgameAgr = dicAgrTeamGameStat.FirstOrDefault(obj => obj.IdGame == statGame.IdGameVisitor && obj.IdTeam == statGame.IdTeamVisitor);

                if (localStatgameAgr == null)
                {
                    localStatgameAgr = new SqlStatAgrTeamGame();
                    localStatgameAgr.IdTeam = statGame.IdTeamLocal;
                    localStatgameAgr.IdGame = statGame.IdGameLocal;
                    localStatgameAgr.TypeLeague = typeLeague;
                    dicAgrTeamGameStat.Add(localStatgameAgr);
                }
                // Progression is overwritten for each game, so the last game in the list sets the
                // final value.
                localStatgameAgr.Progression = statGame.ProgressionLocal.Value;

                if (visiStatgameAgr == null)
                {
                    visiStatgameAgr = new SqlStatAgrTeamGame();
                    visiStatgameAgr.IdTeam = statGame.IdTeamVisitor;
                    visiStatgameAgr.IdGame = statGame.IdGameVisitor;
                    visiStatgameAgr.TypeLeague = typeLeague;
                    dicAgrTeamGameStat.Add(visiStatgameAgr);
                }
                visiStatgameAgr.Progression = statGame.ProgressionVisitor.Value;
                #endregion

            }
            //compute touch down
            foreach (var statgameat in dicAgrTeamGameStat)
            {
                // Every row in the list, including rows with no game this week, gets a touchdown
                // query for this week's actions of its team and game.
                SqlFilterStatActionJoin filterTouchdown = new SqlFilterStatActionJoin();

                filterTouchdown.Week = day;
                filterTouchdown.Season = season;
                filterTouchdown.TypeLeague = typeLeague;

                filterTouchdown.IdTeam = statgameat.IdTeam;
                filterTouchdown.IdGame = (uint)statgameat.IdGame;

                // Each returned action whose type falls in the range from SCORE_TD_RUSH to
                // SCORE_TD_BLKP counts as one touchdown.
                filterTouchdown.StatTypeBeetween = new Pair() { First = TypeStat.SCORE_TD_RUSH, Second=TypeStat.SCORE_TD_BLKP};

                var sqlDictionaryTouchDown = SqlQuery.Select<SqlTableStatActionJoin, SqlDictionaryStatActionJoin>(filterTouchdown, this._sqlHandler);
                // The count is added to the stored total. Running this method twice for the same
                // week adds that week's touchdowns twice.
                statgameat.NbTouchDown += sqlDictionaryTouchDown.Data.Count;

                if (statgameat.Id == 0)
                {
                    SqlQuery.Insert<SqlTableStatAgrTeamGame>(statgameat, this._sqlHandler);
                }
                else
                {
                    // Before an update, IdTeam, IdGame and TypeLeague are set to null on the
                    // object. It is not read again in this method afterwards.
                    statgameat.IdTeam = null;
                    statgameat.IdGame = null;
                    statgameat.TypeLeague = null;
                    SqlQuery.Update<SqlTableStatAgrTeamGame>(statgameat, this._sqlHandler);
                }

            }
        }
        #endregion
    }
}
