/*
 * Builds and stores the match schedule of one league season in one world. It first loads or
 * creates the per-season championship rows that place each team in one of eight divisions, two
 * conferences of four. It then inserts planned match rows for a pre-season and a regular season,
 * or, in a separate call, for the end-of-season play-off and exhibition rounds.
 * GenerateSeasonCalendar and GenerateEndSeasonCalendar each load championship rows, call InitData
 * to fill the team list, division lists, free-slot table and home/away counters, and then run
 * league-specific generators that all go through GenerateMatch. Each generator stops at the first
 * failed load or insert and returns false, leaving rows already inserted in place. Rotating rule
 * tables, indexed by the year modulo their length, decide which divisions meet in a given season.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Filter;
using Server.Tool;
using Tool;

namespace Server.Championship
{
    /// <summary>
    /// Holds the working state for one world, league and year, shared by all generators during one
    /// entry-point call.
    /// </summary>
    public class GenerateCalendar
    {
        /// <summary>
        /// Running home and away game counts for one team. InitSpreadLocalVisitor seeds them from
        /// stored matches, and GenerateMatch raises them for every match it creates.
        /// </summary>
        private class SpreadLocalVisitor
        {
            public int CountLocal;
            public int CountVisitor;

            public SpreadLocalVisitor(int nLocal, int nVisitor)
            {
                this.CountLocal = nLocal;
                this.CountVisitor = nVisitor;
            }
        }

        /// <summary>
        /// Number of rows in the within-conference and same-rank rule tables. The year modulo this
        /// value picks the row, so the pattern repeats every three seasons.
        /// </summary>
        private const int _CYCLE_INSIDE_CONF = 3;
        /// <summary>
        /// Number of rows in the between-conference table. The year modulo 4 picks which
        /// second-conference division each first-conference division meets.
        /// </summary>
        private const int _CYCLE_BETWEEN_CONF = 4;
  
        /// <summary>
        /// Divisions per conference. Indexes 0-3 form the first conference and 4-7 the second, so
        /// adding this value maps a division to its counterpart in the other conference.
        /// </summary>
        private const int _N_DIV_BY_CONF = 4;
        private const int _N_DIVISION = _N_DIV_BY_CONF*2;
        /// <summary>
        /// Slot from which the return leg of a PRO in-division pair starts its search for a free
        /// week, so the second meeting lands at slot 7 or later.
        /// </summary>
        private const int _HALF_SEASON = 7;
        /// <summary>
        /// Regular-season week slots per team. FindDayToPlay throws if a pair has no common free
        /// slot among them.
        /// </summary>
        private const int _MAX_DAY_TO_PLAY = 20;

        /// <summary>
        /// Column indexes into a rule row. Each row is an array of division pairs, with column 0
        /// the first division and column 1 the second.
        /// </summary>
        private const int _INDEX_A = 0;
        private const int _INDEX_B = 1;

        /// <summary>
        /// Home/away balance per team id, read by GetTeamLocal and updated by GenerateMatch.
        /// </summary>
        private Dictionary<ulong, SpreadLocalVisitor> _dicSpread;
        private SqlDictionaryChampionship _sqlDictionaryChampionship;
        private int[][,] _matchInsideConference;
        private int[][,] _matchSameRank;
        private int[][,] _matchBetweenConference;
        
        /// <summary>
        /// Team ids per division, indexes 0-7, in the order InitData read the championship rows.
        /// Position 0 is treated as the division leader and position 1 as runner-up in the
        /// play-offs, while positions 2 and 3 go to exhibitions.
        /// </summary>
        private List<ulong>[] _listDivision;
        private List<ulong> _listTeam;
        
        /// <summary>
        /// For each of the 20 slots, whether each team id is still free. InitData rebuilds it with
        /// every team set to true.
        /// </summary>
        private Dictionary<ulong, bool>[] _dayFreeToPlay;

        private int _currentYear;
        private Server.Sql.TypeLeague _currentLeague;
        /// <summary>
        /// Week number added to every generated offset. It stays 1 until GenerateEndSeasonCalendar
        /// sets it, and LoadStatMatch also uses it to query the week before.
        /// </summary>
        private uint _startWeek;
        private ulong _idWorld;
        /// <summary>
        /// Source of the per-match seed value stored by GenerateMatch.
        /// </summary>
        private System.Random _rand;

        private SqlHandler _sqlHandler;

        public GenerateCalendar(SqlHandler sqlHandler, ulong idWorld, int year, Server.Sql.TypeLeague typeLeague)
        {
            _sqlHandler = sqlHandler;
            _idWorld = idWorld;
            _currentYear = year;
            _currentLeague = typeLeague;
            _startWeek = 1;

            _rand = global::Tool.Rand.GetNewRandom();

            _matchInsideConference = new int[_CYCLE_INSIDE_CONF][,];
            // Row 0 pairs divisions 0-1 and 2-3, row 1 pairs 0-2 and 1-3, and row 2 pairs 0-3 and
            // 1-2. Over three years each division meets all three others of its conference.
            _matchInsideConference[0] = new int[,] { { 0, 1 }, { 2, 3 } };
            _matchInsideConference[1] = new int[,] { { 0, 2 }, { 1, 3 } };
            _matchInsideConference[2] = new int[,] { { 0, 3 }, { 1, 2 } };

            _matchBetweenConference = new int[_CYCLE_BETWEEN_CONF][,];
            // Row k pairs division i with 4 + (i + k) mod 4. For example, row 1 sends division 3
            // to division 4. Over four years each first-conference division meets every
            // second-conference division once.
            _matchBetweenConference[0] = new int[,] { { 0, 4 }, { 1, 5 }, { 2, 6 }, { 3, 7 } };
            _matchBetweenConference[1] = new int[,] { { 0, 5 }, { 1, 6 }, { 2, 7 }, { 3, 4 } };
            _matchBetweenConference[2] = new int[,] { { 0, 6 }, { 1, 7 }, { 2, 4 }, { 3, 5 } };
            _matchBetweenConference[3] = new int[,] { { 0, 7 }, { 1, 4 }, { 2, 5 }, { 3, 6 } };

            _matchSameRank = new int[_CYCLE_INSIDE_CONF][,];
            // Each row lists the four within-conference division pairs that the same-index row of
            // _matchInsideConference leaves out, and each division appears in exactly two of them.
            // For year 2023, 2023 % 3 = 1: divisions 0-2 and 1-3 meet in full, while 0-1, 0-3, 2-1
            // and 2-3 meet only by rank.
            _matchSameRank[0] = new int[,] { { 0, 2 }, { 0, 3 }, { 1, 2 }, { 1, 3 } };
            _matchSameRank[1] = new int[,] { { 0, 1 }, { 0, 3 }, { 2, 1 }, { 2, 3 } };
            _matchSameRank[2] = new int[,] { { 0, 1 }, { 0, 2 }, { 3, 1 }, { 3, 2 } };

            // Slot dictionaries are created per call in InitData.
            _dayFreeToPlay = new Dictionary<ulong, bool>[_MAX_DAY_TO_PLAY];

            _listDivision = new List<ulong>[_N_DIVISION];
            for (int nIndexDiv = 0; nIndexDiv < _N_DIVISION; nIndexDiv++)
            {
                _listDivision[nIndexDiv] = new List<ulong>();
            }

            _dicSpread = new Dictionary<ulong, SpreadLocalVisitor>();
        }

        /// <summary>
        /// Scans slots upward from startIndex and takes the first one where both teams are free. It
        /// marks that slot used for both teams so neither can be booked twice in it. The return
        /// value is the slot, not the week, and slots below startIndex are never searched. A team
        /// id missing from the slot dictionaries makes the indexer throw KeyNotFoundException.
        /// </summary>
        private uint FindDayToPlay(ulong idTeam1, ulong idTeam2, uint startIndex)
        {
            for (uint nIndex = startIndex; nIndex < _MAX_DAY_TO_PLAY; nIndex++)
            {
                if (( _dayFreeToPlay[nIndex][idTeam1] == true ) && ( _dayFreeToPlay[nIndex][idTeam2] == true ))
                {
                    _dayFreeToPlay[nIndex][idTeam1] = false;
                    _dayFreeToPlay[nIndex][idTeam2] = false;

                    return nIndex;
                }
            }

            // Reached when no common free slot exists up to slot 19. The exception propagates out
            // of the entry point instead of turning into a false result.
            throw new Exception("Generate Calendar : Too many matches, not enough days ");
        }

        /// <summary>
        /// Picks the home side from each team's surplus of home over away games. A team in deficit
        /// hosts if its deficit is at least as deep as the other's; otherwise a team in surplus
        /// visits if its surplus is larger. With team1 at +1 and team2 at -2, team2 hosts; with +2
        /// and +1, team2 hosts. Equal non-negative balances, such as 0 and 0, fall through to
        /// team1, so argument order decides ties.
        /// </summary>
        private ulong GetTeamLocal(ulong idTeam1, ulong idTeam2)
        {
            int nTeam1 = _dicSpread[idTeam1].CountLocal - _dicSpread[idTeam1].CountVisitor;
            int nTeam2 = _dicSpread[idTeam2].CountLocal - _dicSpread[idTeam2].CountVisitor;

            if (nTeam1 < 0 && nTeam1 <= nTeam2)
            {
                return idTeam1;
            }
            else if (nTeam2 < 0 && nTeam2 <= nTeam1)
            {
                return idTeam2;
            }
            else if (nTeam1 > 0 && nTeam1 > nTeam2)
            {
                return idTeam2;
            }
            else if (nTeam2 > 0 && nTeam2 > nTeam1)
            {
                return idTeam1;
            }

            return idTeam1;
        }

        /// <summary>
        /// Creates one planned match row, inserts it and returns the insert result. For
        /// regular-season games, offsetWeek is only the earliest slot to search and is replaced by
        /// the reserved slot. Other match types use the offset as given and reserve no slot. The
        /// stored week is _startWeek plus the offset, so with _startWeek 1, slot 6 becomes week 7.
        /// </summary>
        private bool GenerateMatch(ulong idTeam1, ulong idTeam2, uint offsetWeek, Server.Sql.TypeMatch typeMatch)
        {
            if (typeMatch == Server.Sql.TypeMatch.REGULAR_SEASON)
            {
                offsetWeek = FindDayToPlay(idTeam1, idTeam2, offsetWeek);
            }
            offsetWeek += _startWeek;

            SqlTableStatMatch sqlTableStatMatch = new SqlTableStatMatch(_sqlHandler);
            SqlStatMatch SqlStatMatch = new SqlStatMatch();

            SqlStatMatch.TypeMatch = typeMatch;
            SqlStatMatch.IdWorld = _idWorld;
            SqlStatMatch.TypeLeague = _currentLeague;
            SqlStatMatch.Season = (uint)_currentYear;
            SqlStatMatch.Week = offsetWeek;
            SqlStatMatch.TypeStatus = Server.Sql.TypeStatus.PLANNED;
            SqlStatMatch.DateEnd = DateTime.Now;
            // Seed is a random value from 0 to 999 stored with the match.
            SqlStatMatch.Seed = (uint)_rand.Next(1000);
            // Play-off rows keep the caller's order, with the first id at home. All other types
            // let GetTeamLocal choose the home side.
            if ( typeMatch == Server.Sql.TypeMatch.PLAY_OFF )
            {
                SqlStatMatch.IdTeamLocal = idTeam1;
                SqlStatMatch.IdTeamVisitor = idTeam2;
            }
            else
            {
                SqlStatMatch.IdTeamLocal = GetTeamLocal(idTeam1, idTeam2);
            	SqlStatMatch.IdTeamVisitor = (SqlStatMatch.IdTeamLocal == idTeam1 ? idTeam2 : idTeam1);
            }

            // Counters rise for every match type, including pre-season, play-off and exhibition,
            // and before Insert runs. Later home choices in the same run therefore already see
            // this game.
            _dicSpread[SqlStatMatch.IdTeamLocal.Value].CountLocal++;
            _dicSpread[SqlStatMatch.IdTeamVisitor.Value].CountVisitor++;

            return sqlTableStatMatch.Insert(SqlStatMatch);
        }

        /// <summary>
        /// Schedules two pre-season weeks in which each team meets a different random opponent each
        /// week. Week offset 0 uses random pairs, and week offset 1 crosses consecutive pairs so no
        /// pair meets twice.
        /// </summary>
        private bool GeneratePreSeasonCalendar()
        {
            List<ulong> listTeam = new List<ulong>();
            List<ulong> listTeamTo1 = new List<ulong>();
            List<ulong> listTeamTo2 = new List<ulong>();

            for (int i = 0; i < _listTeam.Count; i++)
            {
                listTeam.Add(_listTeam[i]);
            }

            Dictionary<ulong, ulong> dictionaryPreShot1 = new Dictionary<ulong, ulong>();
            Dictionary<ulong, ulong> dictionaryPreShot2 = new Dictionary<ulong, ulong>();

            System.Random rand = global::Tool.Rand.GetNewRandom();
            // Draws two distinct teams per pass. This needs an even team count: with an odd count,
            // the last pass reads index 0 of an empty list and throws.
            while (listTeam.Count > 0)
            {
                int indexTeam1 = rand.Next(listTeam.Count);
                ulong team1 = listTeam[indexTeam1];
                listTeam.RemoveAt(indexTeam1);

                int indexTeam2 = rand.Next(listTeam.Count);
                ulong team2 = listTeam[indexTeam2];
                listTeam.RemoveAt(indexTeam2);

                dictionaryPreShot1.Add(team1, team2);

                listTeamTo1.Add(team1);
                listTeamTo2.Add(team2);
            }

            // Pairs (A,B) and (C,D) from consecutive draws give B against C and D against A in the
            // second week. With an odd number of pairs, the last pair gets no second-week game
            // because the loop stops before it.
            for (int i = 0; i < listTeamTo1.Count - 1; i += 2)
            {
                dictionaryPreShot2.Add(listTeamTo2[i], listTeamTo1[i + 1]);
                dictionaryPreShot2.Add(listTeamTo2[i + 1], listTeamTo1[i]);
            }

            // Dictionary order only sets insert order; GetTeamLocal still picks who is at home.
            foreach (ulong team1 in dictionaryPreShot1.Keys)
            {
                if (GenerateMatch(team1, dictionaryPreShot1[team1], 0, Server.Sql.TypeMatch.PRE_SEASON) == false)
                {
                    return false;
                }
            }

            foreach (ulong team1 in dictionaryPreShot2.Keys)
            {
                if (GenerateMatch(team1, dictionaryPreShot2[team1], 1, Server.Sql.TypeMatch.PRE_SEASON) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Round robin within one division. Each pair plays twice in PRO, once in UNIVERSITY and
        /// HIGH_SCHOOL, and not at all for any other league value, since the switch has no default.
        /// </summary>
        private bool GenerateInDivision(List<ulong> division)
        {
            for (int indexTeam1 = 0; indexTeam1 < division.Count - 1; indexTeam1++)
            {
                int countTeam = 0;
                for (int indexTeam2 = indexTeam1 + 1; indexTeam2 < division.Count; indexTeam2++)
                {
                    ulong idteam1 = division[indexTeam1];
                    ulong idteam2 = division[indexTeam2];

                    switch ( _currentLeague )
                    {
                        case Server.Sql.TypeLeague.PRO:
                            if (GenerateMatch(idteam1, idteam2, 0, Server.Sql.TypeMatch.REGULAR_SEASON) == false)
                            {
                                return false;
                            }
                            // The slot search starts at 7. The home side is again chosen by
                            // GetTeamLocal, and the reversed argument order only decides ties.
                            if (GenerateMatch(idteam2, idteam1, _HALF_SEASON, Server.Sql.TypeMatch.REGULAR_SEASON) == false)
                            {
                                return false;
                            }
                            break;
                        case Server.Sql.TypeLeague.UNIVERSITY:
                        case Server.Sql.TypeLeague.HIGH_SCHOOL:
                            // countTeam restarts for each indexTeam1, so its partners alternate
                            // being passed first, starting with the first partner. This only
                            // matters for GetTeamLocal ties.
                            if (countTeam++ % 2 == 0)
                            {
                                idteam1 = division[indexTeam2];
                                idteam2 = division[indexTeam1];
                            }

                            if (GenerateMatch(idteam1, idteam2, 0, Server.Sql.TypeMatch.REGULAR_SEASON) == false)
                            {
                                return false;
                            }
                            break;
                    }
                }
            }

            return true;
        }

        private bool GenerateInsideAllDivision()
        {
            // Runs the round robin for all eight divisions and stops at the first failure.
            for (int nIndexDiv = 0; nIndexDiv < _listDivision.Length; nIndexDiv++)
            {
                if (GenerateInDivision(_listDivision[nIndexDiv]) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Every team of divisionA meets every team of divisionB, twice when twoWay is set; with
        /// four teams each that is 16 or 32 matches. Every game searches for its slot from slot 0.
        /// </summary>
        private bool GenerateBetweenDivision(List<ulong> divisionA, List<ulong> divisionB, bool twoWay)
        {
            for (int indexTeamA = 0; indexTeamA < divisionA.Count; indexTeamA++)
            {
                for (int indexTeamB = 0; indexTeamB < divisionB.Count; indexTeamB++)
                {
                    ulong teamA = divisionA[indexTeamA];
                    ulong teamB = divisionB[indexTeamB];

                    // Alternates which team is passed first by the B team's index. This only
                    // matters for GetTeamLocal ties.
                    if (indexTeamB % 2 == 0)
                    {
                        teamA = divisionB[indexTeamB];
                        teamB = divisionA[indexTeamA];
                    }

                    if (GenerateMatch(teamA, teamB, 0, Server.Sql.TypeMatch.REGULAR_SEASON) == false)
                    {
                        return false;
                    }

                    if (twoWay == true)
                    {
                        if (GenerateMatch(teamB, teamA, 0, Server.Sql.TypeMatch.REGULAR_SEASON) == false)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Takes rule row (year mod row count) and plays each listed division pair in full through
        /// GenerateBetweenDivision. With twoConf, the same pairs shifted by 4 are also played in
        /// the second conference.
        /// </summary>
        private bool GenerateByRule(int[][,] calendarRule, bool twoConf, bool twoWay)
        {
            int indexCalendarRule = _currentYear % (calendarRule.Length);

            // Length of a two-dimensional array counts all its elements, so Length / 2 is the
            // number of pairs: 2 for within-conference rows and 4 for between-conference rows. In
            // year 2025, 2025 % 3 = 0 picks pairs 0-1 and 2-3, and 2025 % 4 = 1 picks 0-5, 1-6,
            // 2-7 and 3-4.
            for (int indexDiv = 0; indexDiv < (calendarRule[indexCalendarRule]).Length / 2; indexDiv++)
            {
                int indexDivA = calendarRule[indexCalendarRule][indexDiv, _INDEX_A];
                int indexDivB = calendarRule[indexCalendarRule][indexDiv, _INDEX_B];

                if (GenerateBetweenDivision(_listDivision[indexDivA], _listDivision[indexDivB], twoWay) == false)
                {
                    return false;
                }

                if (twoConf == true)
                {
                    if (GenerateBetweenDivision(_listDivision[indexDivA + _N_DIV_BY_CONF], _listDivision[indexDivB + _N_DIV_BY_CONF], twoWay) == false)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Matches teams at the same position in two divisions, one game per position. It loops
        /// over divisionA's count, so divisionB must hold at least as many teams. An even indexWay
        /// passes the divisionB team first.
        /// </summary>
        private bool GenerateBetweenDivisionSameRank(List<ulong> divisionA, List<ulong> divisionB, int indexWay)
        {
            for (int indexTeam = 0; indexTeam < divisionA.Count; indexTeam++)
            {
                ulong teamA = divisionA[indexTeam];
                ulong teamB = divisionB[indexTeam];

                if (indexWay % 2 == 0)
                {
                    teamA = divisionB[indexTeam];
                    teamB = divisionA[indexTeam];
                }
                if (GenerateMatch(teamA, teamB, 0, Server.Sql.TypeMatch.REGULAR_SEASON) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Plays this year's same-rank division pairs in both conferences. indexWay counts pairs,
        /// so the first and third pairs pass the B team first, which only matters for GetTeamLocal
        /// ties.
        /// </summary>
        private bool GenerateSameRank()
        {
            int indexCalendarRule = _currentYear % (_matchSameRank.Length);
            int indexWay = 0;

            for (int indexDiv = 0; indexDiv < (_matchSameRank[indexCalendarRule]).Length / 2; indexDiv++)
            {
                int indexDivA = _matchSameRank[indexCalendarRule][indexDiv, _INDEX_A];
                int indexDivB = _matchSameRank[indexCalendarRule][indexDiv, _INDEX_B];

                if (GenerateBetweenDivisionSameRank(_listDivision[indexDivA], _listDivision[indexDivB], indexWay) == false)
                {
                    return false;
                }

                if (GenerateBetweenDivisionSameRank(_listDivision[indexDivA + _N_DIV_BY_CONF], _listDivision[indexDivB + _N_DIV_BY_CONF], indexWay) == false)
                {
                    return false;
                }

                indexWay++;
            }

            return true;
        }

        /// <summary>
        /// With oneMatch (UNIVERSITY), each first-conference division meets only its counterpart i
        /// + 4. Otherwise (HIGH_SCHOOL), it meets all four second-conference divisions by rank, 16
        /// division pairs in all. indexWay rises with every call, across divisions.
        /// </summary>
        private bool GenerateSameRankBetweenConference(bool oneMatch)
        {
            int indexWay = 0;
            for (int indexConfA = 0; indexConfA < _N_DIV_BY_CONF; indexConfA++)
            {
                if (oneMatch == true)
                {
                    int indexConfB = indexConfA + _N_DIV_BY_CONF;
                    if (GenerateBetweenDivisionSameRank(_listDivision[indexConfA], _listDivision[indexConfB], indexWay++) == false)
                    {
                        return false;
                    }
                }
                else
                {
                    for (int indexConfB = _N_DIV_BY_CONF; indexConfB < _N_DIVISION; indexConfB++)
                    {
                        if (GenerateBetweenDivisionSameRank(_listDivision[indexConfA], _listDivision[indexConfB], indexWay++) == false)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Comparison for List.Sort. Returns 0 for the same id; otherwise 1 when A ranks above B by
        /// IsTeam1BetterTeam2 and -1 when it does not. Both rows are looked up in
        /// _sqlDictionaryChampionship, which must be set before any sort.
        /// </summary>
        private int CompareTeam1ToTeam2(ulong idTeamA, ulong idTeamB)
        {
            if (idTeamA == idTeamB)
            {
                return 0;
            }

            SqlChampionship sqlChampionship1 = _sqlDictionaryChampionship.Data.Values.FirstOrDefault( item => item.IdTeam == idTeamA );
            SqlChampionship sqlChampionship2 = _sqlDictionaryChampionship.Data.Values.FirstOrDefault(item => item.IdTeam == idTeamB);

            if (IsTeam1BetterTeam2(sqlChampionship1, sqlChampionship2))
            {
                return 1;
            }

            return -1;
        }

        /// <summary>
        /// True when the team sits at position 0 of any division list. Every division must hold at
        /// least one team, or the index throws.
        /// </summary>
        private bool IsFirstOfDivision(ulong idTeam)
        {
            for (int i = 0; i < _N_DIVISION; i++)
            {
                if (_listDivision[i][0] == idTeam)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ranking rule: a division leader beats any non-leader. Otherwise the order goes by more
        /// Victory, then more Neutral, more PointWin, more PointLost, and finally the larger
        /// IdTeam. Full equality returns false, and a null row makes the IdTeam access throw.
        /// </summary>
        private bool IsTeam1BetterTeam2(SqlChampionship sqlChampionship1, SqlChampionship sqlChampionship2)
        {
            bool team1First = IsFirstOfDivision( sqlChampionship1.IdTeam.Value );
            bool team2First = IsFirstOfDivision( sqlChampionship2.IdTeam.Value );
            if (team1First == true && team2First == false)
            {
                return true;
            }
            if (team1First == false && team2First == true)
            {
                return false;
            }

            if (sqlChampionship1.Victory > sqlChampionship2.Victory)
            {
                return true;
            }
            else if (sqlChampionship1.Victory == sqlChampionship2.Victory)
            {
                if (sqlChampionship1.Neutral > sqlChampionship2.Neutral)
                {
                    return true;
                }
                else if (sqlChampionship1.Neutral == sqlChampionship2.Neutral)
                {
                    if (sqlChampionship1.PointWin > sqlChampionship2.PointWin)
                    {
                        return true;
                    }
                    else if (sqlChampionship1.PointWin == sqlChampionship2.PointWin)
                    {
                        if (sqlChampionship1.PointLost > sqlChampionship2.PointLost)
                        {
                            return true;
                        }
                        else if (sqlChampionship1.PointLost == sqlChampionship2.PointLost)
                        {
                            if (sqlChampionship1.IdTeam > sqlChampionship2.IdTeam)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// For each conference, collects the four division leaders and four runners-up. Leaders are
        /// sorted best first and runners-up worst first, then paired by index. The best leader
        /// hosts the weakest runner-up and the weakest leader hosts the best runner-up, giving four
        /// play-off games per conference.
        /// </summary>
        private bool GenerateEndSeasonCalendarPlayOffFirstRound()
        {
            List<ulong> listPlayOffTeam1 = new List<ulong>();
            List<ulong> listPlayOffTeam2 = new List<ulong>();

            for (int indexConf = 0; indexConf < 2; indexConf++)
            {
                // Lists are cleared per conference so each conference pairs only its own teams.
                listPlayOffTeam1.Clear();
                listPlayOffTeam2.Clear();

                // sort team
                for (int indexDiv = ( indexConf * _N_DIV_BY_CONF ); indexDiv < ( ( indexConf + 1 ) * _N_DIV_BY_CONF ); indexDiv++ )
                {
                    // i = 0 takes each division's position 0 into listPlayOffTeam1, and i = 1
                    // takes its position 1 into listPlayOffTeam2.
                    for (int i = 0; i < 2; i++)
                    {
                        List<ulong> listPlayOffTeam = null;
                        switch (i)
                        {
                            case 0: listPlayOffTeam = listPlayOffTeam1; break;
                            case 1: listPlayOffTeam = listPlayOffTeam2; break;
                        }

                        listPlayOffTeam.Add(_listDivision[indexDiv][i]);
                    }
                }

                // Sort places x after y when the comparer returns 1. Passing (y, x) sorts leaders
                // best first, and passing (x, y) sorts runners-up worst first.
                listPlayOffTeam1.Sort(delegate(ulong x, ulong y) { return CompareTeam1ToTeam2(y, x); });
                listPlayOffTeam2.Sort(delegate(ulong x, ulong y) { return CompareTeam1ToTeam2(x, y); });

                // generate match
                for (int indexPlayOff = 0; indexPlayOff < listPlayOffTeam1.Count; indexPlayOff++)
                {
                    // Play-off rows keep argument order, so the listPlayOffTeam1 team is at home.
                    if (GenerateMatch(listPlayOffTeam1[indexPlayOff], listPlayOffTeam2[indexPlayOff], 0, Server.Sql.TypeMatch.PLAY_OFF) == false)
                    {
                        return false;
                    }
                }
            }
            
            return true;
        }

        /// <summary>
        /// Inserts one later-round play-off game with the better-ranked team at home. When
        /// IsTeam1BetterTeam2(B, A) is false, including a full tie, A hosts.
        /// </summary>
        private bool GeneratePlayOffMatchNext(ulong idTeamA, ulong idTeamB)
        {
            SqlChampionship championshipTeamA = _sqlDictionaryChampionship.Data.Values.FirstOrDefault(item => item.IdTeam == idTeamA);
            SqlChampionship championshipTeamB = _sqlDictionaryChampionship.Data.Values.FirstOrDefault(item => item.IdTeam == idTeamB);

            ulong localTeamID = idTeamA;
            ulong visitorTeamID = idTeamB;
            if (IsTeam1BetterTeam2(championshipTeamB, championshipTeamA))
            {
                localTeamID = idTeamB;
                visitorTeamID = idTeamA;
            }

            if (GenerateMatch(localTeamID, visitorTeamID, 0, Server.Sql.TypeMatch.PLAY_OFF) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// With one winner left per conference, the two winners meet in the final. Otherwise each
        /// conference's winners, sorted best first, are paired outside-in: with four winners 0
        /// plays 3 and 1 plays 2, and with two, 0 plays 1. Both conferences use the first
        /// conference's count, so they must hold equally many winners.
        /// </summary>
        private bool GenerateEndSeasonCalendarPlayOffNextRound(List<ulong> listPlayOffConf1, List<ulong> listPlayOffConf2)
        {
            if (listPlayOffConf1.Count == 1)
            {
                if (GeneratePlayOffMatchNext(listPlayOffConf1[0], listPlayOffConf2[0]) == false)
                {
                    return false;
                }
            }
            else
            {
                int nCount = listPlayOffConf1.Count;
                for (int indexPlayOff = 0; indexPlayOff < nCount / 2; indexPlayOff++)
                {
                    if (GeneratePlayOffMatchNext(listPlayOffConf1[indexPlayOff], listPlayOffConf1[nCount - indexPlayOff - 1]) == false)
                    {
                        return false;
                    }

                    if (GeneratePlayOffMatchNext(listPlayOffConf2[indexPlayOff], listPlayOffConf2[nCount - indexPlayOff - 1]) == false)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Pairs every team in listExhibition for one exhibition game. Last time's host (a
        /// dicExhibitionPast key) now visits a random partner, and last time's visitor (the value)
        /// now hosts one, so both home roles flip. Each team is removed before its partner is
        /// drawn, so it cannot meet itself. The list is consumed and must hold an even number of
        /// teams.
        /// </summary>
        private bool GenerateEndSeasonCalendarExhibition(List<ulong> listExhibition, Dictionary<ulong, ulong> dicExhibitionPast)
        {
            Random rand = global::Tool.Rand.GetNewRandom();

            foreach (ulong TeamSource in dicExhibitionPast.Keys)
            {
                if (listExhibition.Contains(TeamSource))
                {
                    listExhibition.Remove(TeamSource);

                    int nIndexRand = rand.Next(listExhibition.Count);
                    ulong TeamDest = listExhibition[nIndexRand];
                    listExhibition.RemoveAt(nIndexRand);

                    if (GenerateMatch(TeamDest, TeamSource, 0, Server.Sql.TypeMatch.EXHIBITION) == false)
                    {
                        return false;
                    }
                }

                // Checked separately because the key's random partner may have been this very
                // team, in which case it is no longer in the list.
                ulong TeamSource2 = dicExhibitionPast[TeamSource];
                if (listExhibition.Contains(TeamSource2))
                {
                    listExhibition.Remove(TeamSource2);

                    int nIndexRand = rand.Next(listExhibition.Count);
                    ulong TeamDest = listExhibition[nIndexRand];
                    listExhibition.RemoveAt(nIndexRand);

                    if (GenerateMatch(TeamSource2, TeamDest, 0, Server.Sql.TypeMatch.EXHIBITION) == false)
                    {
                        return false;
                    }
                }
            }

            // Teams with no past pairing are paired at random, with the first team drawn at home.
            while ( listExhibition.Count > 0 )
            {
                int nIndexRand = rand.Next(listExhibition.Count);
                ulong TeamSource = listExhibition[nIndexRand];
                listExhibition.RemoveAt(nIndexRand);

                int nIndexRand2 = rand.Next(listExhibition.Count);
                ulong TeamSource2 = listExhibition[nIndexRand2];
                listExhibition.RemoveAt(nIndexRand2);

                if (GenerateMatch(TeamSource, TeamSource2, 0, Server.Sql.TypeMatch.EXHIBITION) == false)
                {
                    return false;
                }
            }

            return true;
        }
        
        /// <summary>
        /// True when the team belongs to any of divisions 0 to 3, the first conference.
        /// </summary>
        private bool IsTeamConf1(ulong idTeam)
        {
            for (int i = 0; i < ( _N_DIV_BY_CONF ) ; i++)
            {
                if (_listDivision[i].Contains( idTeam ) )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks at play-off games stored for the week before _startWeek. If there are none, the
        /// play-offs have not begun: the first round takes positions 0 and 1 of each division, and
        /// positions 2 and 3 of all eight divisions, 16 teams, play exhibitions. Otherwise the
        /// winners move on, and the losers join last week's exhibition teams in a new exhibition
        /// round.
        /// </summary>
        private bool GenerateEndSeasonCalendarProUni()
        {
            SqlDictionaryStatMatch sqlDictionaryStatMatchFinalPast = LoadStatMatch(Server.Sql.TypeMatch.PLAY_OFF);
            if ( sqlDictionaryStatMatchFinalPast.StatusInfoValue.Status == false )
            {
                return false;
            }

            if (sqlDictionaryStatMatchFinalPast.Data.Count == 0)
            {
                if (GenerateEndSeasonCalendarPlayOffFirstRound() == false)
                {
                    return false;
                }

                List<ulong> listExhibition = new List<ulong>();
                for (int indexDiv = 0; indexDiv < _listDivision.Length; indexDiv++)
                {
                    listExhibition.Add(_listDivision[indexDiv][2]);
                    listExhibition.Add(_listDivision[indexDiv][3]);
                }

                if (GenerateEndSeasonCalendarExhibition(listExhibition, new Dictionary<ulong, ulong>()) == false)
                {
                    return false;
                }
            }
            else
            {
                List<ulong> listPlayOffConf1 = new List<ulong>();
                List<ulong> listPlayOffConf2 = new List<ulong>();
                foreach (SqlStatMatch sqlStatMatch in sqlDictionaryStatMatchFinalPast.Data.Values)
                {
                    // IdTeamWin is cast from its nullable form. Each play-off game of that week
                    // contributes one winner, filed by conference.
                    ulong idTeam = (ulong)sqlStatMatch.IdTeamWin;
                    if (IsTeamConf1(idTeam) == true)
                    {
                        listPlayOffConf1.Add(idTeam);
                    }
                    else
                    {
                        listPlayOffConf2.Add(idTeam);
                    }
                }


                // Both lists are sorted best first, which the outside-in pairing of the next round
                // relies on.
                listPlayOffConf1.Sort(delegate(ulong x, ulong y) { return CompareTeam1ToTeam2(y, x); });
                listPlayOffConf2.Sort(delegate(ulong x, ulong y) { return CompareTeam1ToTeam2(y, x); });

                // generate match
                if (GenerateEndSeasonCalendarPlayOffNextRound(listPlayOffConf1, listPlayOffConf2) == false)
                {
                    return false;
                }

                SqlDictionaryStatMatch sqlDictionaryStatMatchExhibitionPast = LoadStatMatch(Server.Sql.TypeMatch.EXHIBITION);
                if (sqlDictionaryStatMatchExhibitionPast.StatusInfoValue.Status == false)
                {
                    return false;
                }

                // Maps last week's exhibition host to its visitor so the next exhibition round can
                // flip home roles. A team hosting twice in that week would make Add throw.
                Dictionary<ulong, ulong> dicExhibitionPast = new Dictionary<ulong, ulong>();
                List<ulong> listExhibition = new List<ulong>();
                foreach (SqlStatMatch sqlStatMatch in sqlDictionaryStatMatchExhibitionPast.Data.Values)
                {
                    listExhibition.Add(sqlStatMatch.IdTeamLocal.Value);
                    listExhibition.Add(sqlStatMatch.IdTeamVisitor.Value);
                    dicExhibitionPast.Add(sqlStatMatch.IdTeamLocal.Value, sqlStatMatch.IdTeamVisitor.Value);
                }

                foreach (SqlStatMatch sqlStatMatch in sqlDictionaryStatMatchFinalPast.Data.Values)
                {
                    // The loser is the visitor when the home team won, and the home team
                    // otherwise. Losers have no past pairing, so they are paired at random.
                    ulong idTeamLost = (sqlStatMatch.IdTeamLocal == sqlStatMatch.IdTeamWin ? sqlStatMatch.IdTeamVisitor : sqlStatMatch.IdTeamLocal).Value;
                    listExhibition.Add(idTeamLost);
                }

                if (GenerateEndSeasonCalendarExhibition(listExhibition, dicExhibitionPast) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// HIGH_SCHOOL ends with a single play-off game and exhibitions for all other teams. The
        /// first team in _listTeam hosts the first later team from the other conference, told apart
        /// by a Division below 4 or at least 4. Both conferences need at least one team, since
        /// sqlChampionshipTeam2 is read without a null check.
        /// </summary>
        private bool GenerateEndSeasonCalendarHigh()
        {
            // An empty team list returns false and inserts nothing.
            if (_listTeam.Count == 0)
            {
                return false;
            }

            SqlChampionship sqlChampionshipTeam1 = _sqlDictionaryChampionship.Data.Values.FirstOrDefault(item => item.IdTeam == _listTeam[0]);
            SqlChampionship sqlChampionshipTeam2 = null;

            for (int i = 1; i < _listTeam.Count(); i++)
            {
                SqlChampionship itemSql = _sqlDictionaryChampionship.Data.Values.FirstOrDefault(item => item.IdTeam == _listTeam[i]);

                if ((sqlChampionshipTeam1.Division < 4 && itemSql.Division >= 4) || (sqlChampionshipTeam1.Division >= 4 && itemSql.Division < 4))
                {
                    sqlChampionshipTeam2 = itemSql;
                    break;
                }
            }

            if (GenerateMatch(sqlChampionshipTeam1.IdTeam.Value, sqlChampionshipTeam2.IdTeam.Value, 0, Server.Sql.TypeMatch.PLAY_OFF) == false)
            {
                return false;
            }

            List<ulong> listTeamToPlay = new List<ulong>();
            _listTeam.ForEach(delegate(ulong item) { listTeamToPlay.Add(item); });
            
            listTeamToPlay.Remove( sqlChampionshipTeam1.IdTeam.Value );
            listTeamToPlay.Remove(sqlChampionshipTeam2.IdTeam.Value);
            // Teams are removed by value after each game, so indexes 0 and 1 always hold the next
            // pair. An odd remainder makes index 1 throw.
            while (listTeamToPlay.Count > 0)
            {
                ulong idteam1 = listTeamToPlay[0];
                ulong idteam2 = listTeamToPlay[1];
                if (GenerateMatch(idteam1, idteam2, 0, Server.Sql.TypeMatch.EXHIBITION) == false)
                {
                    return false;
                }

                listTeamToPlay.Remove(idteam1);
                listTeamToPlay.Remove(idteam2);
            }

            return true;
        }

        /// <summary>
        /// PRO regular season: home-and-away division round robin, one full division pairing inside
        /// each conference, one full pairing between conferences, and same-rank games. With four
        /// teams per division, each team gets 6 + 4 + 4 + 2 = 16 games within the 20 slots.
        /// </summary>
        private bool GenerateSeasonCalendarPro()
        {
            if (GenerateInsideAllDivision() == false)
            {
                return false;
            }

            if (GenerateByRule(_matchInsideConference, true, false) == false)
            {
                return false;
            }

            if (GenerateByRule(_matchBetweenConference, false, false) == false)
            {
                return false;
            }

            if (GenerateSameRank() == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// UNIVERSITY regular season: with four teams per division, each team gets 3 division
        /// games, 4 against the paired division of its conference and 1 against its counterpart
        /// rank in the other conference, 8 in all.
        /// </summary>
        private bool GenerateSeasonCalendarUni()
        {
            if (GenerateInsideAllDivision() == false)
            {
                return false;
            }

            if (GenerateByRule(_matchInsideConference, true, false) == false)
            {
                return false;
            }

            if (GenerateSameRankBetweenConference(true) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// HIGH_SCHOOL regular season: 3 division games plus one game against the same-position
        /// team of each of the four other-conference divisions, 7 in all with four teams per
        /// division.
        /// </summary>
        private bool GenerateSeasonCalendarHigh()
        {
            if (GenerateInsideAllDivision() == false)
            {
                return false;
            }

            if (GenerateSameRankBetweenConference(false) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies last season's rows to the next season with the same world, league, team and
        /// division, inserting each one; a null Season stays null. The first failed insert sets the
        /// status to ERROR and skips the remaining rows. Rows are keyed by the Id read after
        /// Insert.
        /// </summary>
        public SqlDictionaryChampionship GenerateChampionship(SqlDictionaryChampionship championshipPreviousYear)
        {
            SqlTableChampionship sqlTableChampionship = new SqlTableChampionship(_sqlHandler);
            SqlDictionaryChampionship sqlDictionaryChampionship = new SqlDictionaryChampionship();
            sqlDictionaryChampionship.Data = new Dictionary<ulong, SqlChampionship>();

            foreach (SqlChampionship sqlChampionshipItem in championshipPreviousYear.Data.Values)
            {
                SqlChampionship sqlChampionship = new SqlChampionship();
                sqlChampionship.IdWorld = sqlChampionshipItem.IdWorld;
                sqlChampionship.League = sqlChampionshipItem.League;
                sqlChampionship.IdTeam = sqlChampionshipItem.IdTeam;
                sqlChampionship.Division = sqlChampionshipItem.Division;

                sqlChampionship.Season = (sqlChampionshipItem.Season == null) ? null : (uint?)(sqlChampionshipItem.Season + 1);

                if (sqlTableChampionship.Insert(sqlChampionship) == false)
                {
                    sqlDictionaryChampionship.StatusInfoValue = new StatusInfo("ERROR");
                    break;
                }

                sqlDictionaryChampionship.Data.Add(sqlChampionship.Id, sqlChampionship);
            }
            return sqlDictionaryChampionship;
        }

        /// <summary>
        /// Creates first-season rows from every team of this world and league, cut in enumeration
        /// order into eight divisions of Count / 8 teams. With 32 teams, teams 1-4 go to division
        /// 0, 5-8 to division 1, and so on. nCount wraps to 1 each time it passes the quota.
        /// </summary>
        public SqlDictionaryChampionship GenerateChampionship()
        {
            SqlFilterTeam sqlFilterTeam = new SqlFilterTeam();
            sqlFilterTeam.IdWorld = this._idWorld;
            sqlFilterTeam.League = this._currentLeague;

            SqlTableTeam sqlTableTeam = new SqlTableTeam(_sqlHandler);
            SqlDictionaryTeam sqlDictionaryTeam = sqlTableTeam.Select(sqlFilterTeam) as SqlDictionaryTeam;

            SqlTableChampionship sqlTableChampionship = new SqlTableChampionship(_sqlHandler);

            int nDivisionIndex = 0;
            int nTeamCount = sqlDictionaryTeam.Data.Count / _N_DIVISION;
            int nCount = 0;

            SqlDictionaryChampionship sqlDictionaryChampionship = new SqlDictionaryChampionship();
            sqlDictionaryChampionship.Data = new Dictionary<ulong, SqlChampionship>();

            foreach (SqlTeam sqlTeam in sqlDictionaryTeam.Data.Values)
            {
                SqlChampionship sqlChampionship = new SqlChampionship();
                sqlChampionship.IdWorld = this._idWorld;
                sqlChampionship.Season = (uint)this._currentYear;
                sqlChampionship.League = this._currentLeague;

                nCount++;
                if (nCount > nTeamCount)
                {
                    nCount = 1;
                    nDivisionIndex++;
                }

                sqlChampionship.IdTeam = sqlTeam.Id;
                sqlChampionship.Division = (uint)nDivisionIndex;

                // On the first failed insert, the status is set to ERROR and the remaining teams
                // are skipped.
                if (sqlTableChampionship.Insert(sqlChampionship) == false)
                {
                    sqlDictionaryChampionship.StatusInfoValue = new StatusInfo( "ERROR" );
                    break;
                }
                sqlDictionaryChampionship.Data.Add(sqlChampionship.Id, sqlChampionship);
            }

            return sqlDictionaryChampionship;
        }

        /// <summary>
        /// Seeds each team's home/away counters from the match rows that LoadStatMatch returns with
        /// no type filter. Clearing first means a later call does not add counts from an earlier
        /// one.
        /// </summary>
        private void InitSpreadLocalVisitor()
        {
            SqlDictionaryStatMatch sqlDictionaryStatMatch = LoadStatMatch(Server.Sql.TypeMatch.Undefined);

            _dicSpread.Clear();
            foreach (ulong idTeam in _listTeam)
            {
                int countLocal = sqlDictionaryStatMatch.Data.Values.Where(item => item.IdTeamLocal.Value == idTeam).Count();
                int countVisitor = sqlDictionaryStatMatch.Data.Values.Where(item => item.IdTeamVisitor.Value == idTeam).Count();
                _dicSpread.Add(idTeam, new SpreadLocalVisitor(countLocal, countVisitor));
            }
        }

        /// <summary>
        /// Resets the 20 free-slot tables and the team list, then adds each row's team to the list,
        /// to its Division list and to every slot as free. Division values must be 0 to 7 to index
        /// _listDivision. The division lists are created in the constructor and not cleared here,
        /// so each call appends to them.
        /// </summary>
        private void InitData(SqlDictionaryChampionship championship)
        {
            int i;
            for ( i = 0; i < _MAX_DAY_TO_PLAY; i++)
            {
                _dayFreeToPlay[i] = new Dictionary<ulong, bool>();
            }

            _listTeam = new List<ulong>();

            SqlDictionaryChampionship sqlDictionaryChampionship = championship as SqlDictionaryChampionship;
            foreach (SqlChampionship sqlChampionship in sqlDictionaryChampionship.Data.Values)
            {
                _listTeam.Add(sqlChampionship.IdTeam.Value);
                _listDivision[sqlChampionship.Division.Value].Add(sqlChampionship.IdTeam.Value);
                for (i = 0; i < _MAX_DAY_TO_PLAY; i++)
                {
                    _dayFreeToPlay[i].Add(sqlChampionship.IdTeam.Value, true);
                }
            }

            // Must run after _listTeam is filled, because it creates one counter per listed team.
            InitSpreadLocalVisitor();
        }

        /// <summary>
        /// Selects championship rows of this world and league for the current season, or for the
        /// season before when previousYear is set.
        /// </summary>
        private SqlDictionaryChampionship LoadChampionship(bool previousYear)
        {
            SqlTableChampionship sqlTableChampionship = new SqlTableChampionship(_sqlHandler);
            SqlFilterChampionship sqlFilterChampionship = new SqlFilterChampionship();
            sqlFilterChampionship.League = this._currentLeague;
            sqlFilterChampionship.IdWorld = this._idWorld;
            sqlFilterChampionship.Season = (uint)this._currentYear;
            if (previousYear == true)
            {
                sqlFilterChampionship.Season = (sqlFilterChampionship.Season == null ) ? null : ( uint? )(sqlFilterChampionship.Season - 1 );
            }
            SqlDictionaryChampionship championship = sqlTableChampionship.Select(sqlFilterChampionship) as SqlDictionaryChampionship;

            return championship;
        }

        /// <summary>
        /// Selects match rows of this season, league and world for week _startWeek - 1, the week
        /// before the first one being written. Undefined leaves the match type unfiltered.
        /// _startWeek is unsigned, so in the default unchecked context a value of 0 wraps to
        /// 4294967295.
        /// </summary>
        private SqlDictionaryStatMatch LoadStatMatch(Server.Sql.TypeMatch typeMatch)
        {
            SqlTableStatMatch sqlTableStatMatch = new SqlTableStatMatch(_sqlHandler);
            SqlFilterStatMatch sqlFilterStatMatch = new SqlFilterStatMatch();

            sqlFilterStatMatch.Season = (uint)this._currentYear;
            sqlFilterStatMatch.TypeLeague = this._currentLeague;
            sqlFilterStatMatch.IdWorld = this._idWorld;
            sqlFilterStatMatch.Week = _startWeek - 1;

            if (typeMatch != Server.Sql.TypeMatch.Undefined)
            {
                sqlFilterStatMatch.TypeMatch = typeMatch;
            }

            SqlDictionaryStatMatch sqlDictionaryStatMathPast = sqlTableStatMatch.Select(sqlFilterStatMatch) as SqlDictionaryStatMatch;
            return sqlDictionaryStatMathPast;
        }

        /// <summary>
        /// End-of-season entry point. It sets the first week to write, loads this season's
        /// championship rows, fills the shared state and keeps the rows for ranking, then builds
        /// play-off and exhibition games. Any other league value does nothing and returns true.
        /// </summary>
        public bool GenerateEndSeasonCalendar( uint startWeek )
        {
            _startWeek = startWeek;

            SqlDictionaryChampionship sqlDictionaryChampionship = LoadChampionship(false);
            if (sqlDictionaryChampionship.StatusInfoValue.Status == false)
            {
                return false;
            }
            InitData(sqlDictionaryChampionship);
            // Must be set before generation, since CompareTeam1ToTeam2, GeneratePlayOffMatchNext
            // and GenerateEndSeasonCalendarHigh read it.
            _sqlDictionaryChampionship = sqlDictionaryChampionship;

            switch ( this._currentLeague )
            {
                case Server.Sql.TypeLeague.PRO:
                case Server.Sql.TypeLeague.UNIVERSITY:
                    if (GenerateEndSeasonCalendarProUni() == false)
                    {
                        return false;
                    }
                    break;

                case Server.Sql.TypeLeague.HIGH_SCHOOL:
                    if (GenerateEndSeasonCalendarHigh() == false)
                    {
                        return false;
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// New-season entry point. It carries last season's divisions forward when rows exist, or
        /// builds divisions from the team table, then writes the pre-season and the league's
        /// regular season. _startWeek keeps its constructor value of 1 here.
        /// </summary>
        public bool GenerateSeasonCalendar()
        {
            SqlDictionaryChampionship sqlDictionaryChampionship = LoadChampionship(true);
            if (sqlDictionaryChampionship.StatusInfoValue.Status == false)
            {
                return false;
            }

            if (sqlDictionaryChampionship.Data.Count > 0)
            {
                SqlDictionaryChampionship championship = GenerateChampionship(sqlDictionaryChampionship);
                if (championship.StatusInfoValue.Status == false)
                {
                    return false;
                }
                // InitData reads only team ids and divisions, which the copies keep unchanged, so
                // last season's rows serve to fill the state.
                InitData(sqlDictionaryChampionship);
            }
            else
            {
                SqlDictionaryChampionship championship = GenerateChampionship();
                if (championship.StatusInfoValue.Status == false)
                {
                    return false;
                }
                InitData(championship);
            }

            if (GeneratePreSeasonCalendar() == false)
            {
                return false;
            }

            switch (this._currentLeague)
            {
                case Server.Sql.TypeLeague.PRO:
                    if (GenerateSeasonCalendarPro() == false)
                    {
                        return false;
                    }
                    break;

                case Server.Sql.TypeLeague.UNIVERSITY:
                    if (GenerateSeasonCalendarUni() == false)
                    {
                        return false;
                    }
                    break;

                case Server.Sql.TypeLeague.HIGH_SCHOOL:
                    if (GenerateSeasonCalendarHigh() == false)
                    {
                        return false;
                    }
                    break;
            }

            return true;
        }
    }
}
