/*
 * Builds and stores a season's draft order for one league of a world, and can delete all stored
 * draft rounds of a world. GenerateDraft first fills a pick-order array of team ids. On the first
 * draft that order is a random shuffle; for PRO on later drafts it comes from the previous
 * season's play-offs and standings. It then expands the array into seven rounds of rows, inserts
 * them in one call and adds one DRAFT news item. TeamClassifier is the sort key for teams knocked
 * out in the same play-off week.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolDB.Utils.Sql.Object;
using Server.Sql;
using Server.Tool;
using Tool;
using Tool.Team;
using Server.Sql.Object;
using Server.Sql.Join;
using Server.Sql.Filter;
using Server.Sql.Table;

namespace ToolDB.Tools
{
    public class ToolDraft
    {
        #region Content All
        /// <summary>
        /// Clean all draft rounds of the world
        /// </summary>
        /// <param name="idWorld"></param>
        /// <param name="sqlHandler"></param>
        public static void CleanDraftRoundTable(uint idWorld, SqlHandler sqlHandler)
        {
            // The filter sets only the world id, so rows of every season and league of that world
            // are deleted.
            SqlQuery.Delete<SqlTableDraftRound>(new SqlFilterDraftRound() { IdWorld = idWorld }, sqlHandler);
        }

        /// <summary>
        /// The draft, it affects the round name, the first or the nex draft
        /// </summary>
        /// <param name="idWorld">
        /// The world identifier
        /// </param>
        /// <param name="season">
        /// The seaon
        /// </param>
        /// <param name="firstDraft">
        /// It indicates the first or the next rounds
        /// </param>
        /// <param name="sqlHandler">
        /// The SQL handler
        /// </param>
        public static void GenerateDraft(uint idWorld, uint season, bool firstDraft, TypeLeague typeLeague, SqlHandler sqlHandler)
        {
            SqlFilterTeam filterTeam = new SqlFilterTeam();
            filterTeam.IdWorld = idWorld;
            filterTeam.League = typeLeague;
            SqlDictionaryTeam listTeam = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(filterTeam, sqlHandler);
            int numTeamLast = listTeam.Data.Count;
            // teamTable[i] is the team id making the i-th (0-based) pick of a round, so its length
            // is also the number of picks per round.
            ulong[] teamTable = new ulong[numTeamLast];
            Random random = Rand.GetNewRandom();

            if (firstDraft)
            {
                // listPosition holds every free slot 0..n-1. After the first loop i equals n, so
                // the second loop takes teams from last to first and puts each in a random free
                // slot, giving a random permutation; e.g. with n=3, team 2 may take slot 1, team 1
                // slot 0, and team 0 the last free slot 2.
                int i = 0;
                List<int> listPosition = new List<int>();
                while (i < numTeamLast)
                    listPosition.Add((int)i++);
                while (--i >= 0)
                {
                    // Next(Count) draws uniformly from every remaining slot.
                    int pos = random.Next(listPosition.Count);
                    teamTable[listPosition[pos]] = listTeam.DataList[(int)i].Id;
                    listPosition.RemoveAt(pos);
                }
            }
            else
            {
                // Both filters read the previous season (season - 1) of the same world and league.
                SqlFilterStatMatch filterCurrentStatMatch = new SqlFilterStatMatch();
                filterCurrentStatMatch.IdWorld = idWorld;
                filterCurrentStatMatch.Season = season - 1;
                filterCurrentStatMatch.TypeLeague = typeLeague;
                filterCurrentStatMatch.TypeMatch = TypeMatch.PLAY_OFF;
                SqlFilterChampionship filterChampionship = new SqlFilterChampionship();
                filterChampionship.IdWorld = idWorld;
                filterChampionship.Season = season - 1;
                filterChampionship.League = typeLeague;

                if (typeLeague == TypeLeague.PRO)
                {
                    SqlDictionaryStatMatch listlast = SqlQuery.Select<SqlTableStatMatch, SqlDictionaryStatMatch>(filterCurrentStatMatch, sqlHandler);
                    SqlDictionaryChampionship championShip = SqlQuery.Select<SqlTableChampionship, SqlDictionaryChampionship>(filterChampionship, sqlHandler);
                    List<SqlChampionship> lstPosChampionShip = championShip.DataList;
                    // posTeam counts down from n, so teams fill slots from the last pick toward
                    // the first. Teams left in the standings after the play-off weeks fill the
                    // remaining slots in list order.
                    int posTeam = numTeamLast;
                    // maxDay is treated as the final's week; Min and Max throw
                    // InvalidOperationException on an empty sequence, so at least one play-off
                    // match must exist.
                    uint minDay = listlast.DataList.Min(sqlStat => { return sqlStat.Week.Value; });
                    uint maxDay = listlast.DataList.Max(sqlStat => { return sqlStat.Week.Value; });

                    // Going from the final backwards puts each week's losers just before those of
                    // later weeks; e.g. with 32 teams the final's winner gets slot 31, its loser
                    // slot 30, the previous week's losers 29 and 28.
                    for (uint day = maxDay; day >= minDay; day--)
                    {
                        var sqlStats = listlast.DataList.Where(sqlStat => sqlStat.Week == day).ToList();
                        List<TeamClassifier> lstTeamClassifier = new List<TeamClassifier>();
                        foreach (var sqlStat in sqlStats)
                        {
                            var winner = sqlStat.IdTeamWin;
                            var stringer = sqlStat.IdTeamLocal;
                            // The loser is the local team unless the local team won, in which case
                            // it is the visitor.
                            var idTeamLost = (winner != stringer) ? (uint)sqlStat.IdTeamLocal : (uint)sqlStat.IdTeamVisitor;
                            // Only the final week also ranks its winner; Index -1 sorts it first,
                            // so it takes the last pick.
                            if (day == maxDay)
                            {
                                lstTeamClassifier.Add(new TeamClassifier()
                                {
                                    Index = -1,
                                    IdTeam = (uint)sqlStat.IdTeamWin
                                });
                            }
                            // Index is the loser's position in the standings list as it is now,
                            // after teams placed in later weeks were removed; FindIndex gives -1
                            // if the team is absent.
                            lstTeamClassifier.Add(new TeamClassifier()
                            {
                                Index = lstPosChampionShip.FindIndex(sqlChmp => sqlChmp.IdTeam == idTeamLost),
                                IdTeam = idTeamLost
                            });
                            
                        }

                        // Ascending Index order means the team earlier in the standings list is
                        // written first and so picks later.
                        lstTeamClassifier.Sort();

                        // inserir os times na tabela
                        foreach (TeamClassifier teamClassifier in lstTeamClassifier)
                        {
                            lstPosChampionShip.RemoveAll(sqlChmp => sqlChmp.IdTeam == teamClassifier.IdTeam);
                            teamTable[--posTeam] = teamClassifier.IdTeam;
                        }
                    }

                    // inserir os time o campeonato que não participaram de nenhum jogo
                    foreach (var sqlChampionship in lstPosChampionShip)
                        teamTable[--posTeam] = sqlChampionship.IdTeam.Value;
                }
            }

            // estrutura para a ser inserir as classificação
            SqlDictionaryDraftRound listDraftRound = new SqlDictionaryDraftRound();

            // inserir 7 voltas a serem realizada
            for (int k = 0; k < 7; k++)
            {
                // inserir os times
                for (int l = 0; l < numTeamLast; l++)
                {
                    SqlDraftRound sqlDraft = new SqlDraftRound();
                    sqlDraft.IdWorld = idWorld;
                    sqlDraft.Season = season;
                    sqlDraft.TypeLeague = typeLeague;
                    sqlDraft.Lap = (ushort)(((ushort)l + 1) + (numTeamLast * (ushort)k));
                    // On the first draft odd rounds run in reverse: with 32 teams, pick l=0 of
                    // round k=1 goes to teamTable[31]. Later drafts repeat the same order every
                    // round.
                    sqlDraft.IdTeam = (firstDraft) ? (uint)teamTable[(k % 2 == 0) ? l : numTeamLast - l - 1] : (uint)teamTable[l];
                    sqlDraft.IdPlayer = null;
                    // Id is the row's 0-based position in the batch, 0 to 7n-1; Lap above is the
                    // 1-based overall pick, e.g. the first pick of round k=1 with 32 teams is lap
                    // 33.
                    sqlDraft.Id = (ulong)listDraftRound.Data.Count;
                    listDraftRound.Add(sqlDraft);
                }
            }

            // inserir todas na tabela de classificação
            SqlQuery.Insert<SqlTableDraftRound, SqlDraftRound>(listDraftRound, sqlHandler);

            SqlNews sqlNews = new SqlNews();
            sqlNews.IdWorld = idWorld;
            sqlNews.IdTeam = 0;
            sqlNews.IdPlayer = null;
            sqlNews.TypeNews = TypeNews.DRAFT;
            sqlNews.TypeLeague = typeLeague;
            sqlNews.Week = TypeDay.Thursday;
            // Random.Next excludes its upper bound, so Data starts with a value 1 to 3, then "/"
            // and a value 1 to 2.
            sqlNews.Data = random.Next(1, 4).ToString();
            sqlNews.Data += "/" + random.Next(1, 3).ToString();
            if (typeLeague == TypeLeague.PRO)
            {
                // For PRO, the news appends "City Name" for the first two and last two picks of
                // round one. listTeam.Data is looked up by team id, so at least two teams are
                // needed.
                sqlNews.Data += "/" + listTeam.Data[listDraftRound.DataList[0].IdTeam.Value].City + " " + listTeam.Data[listDraftRound.DataList[0].IdTeam.Value].Name;
                sqlNews.Data += "/" + listTeam.Data[listDraftRound.DataList[1].IdTeam.Value].City + " " + listTeam.Data[listDraftRound.DataList[1].IdTeam.Value].Name;
                sqlNews.Data += "/" + listTeam.Data[listDraftRound.DataList[numTeamLast - 2].IdTeam.Value].City + " " + listTeam.Data[listDraftRound.DataList[numTeamLast - 2].IdTeam.Value].Name;
                sqlNews.Data += "/" + listTeam.Data[listDraftRound.DataList[numTeamLast - 1].IdTeam.Value].City + " " + listTeam.Data[listDraftRound.DataList[numTeamLast - 1].IdTeam.Value].Name;
            }
            SqlQuery.Insert<SqlTableNews>(sqlNews, sqlHandler);
        }
        /// <summary>
        /// Class to help the construction draft round
        /// The team and your position in championchip
        /// </summary>
        private struct TeamClassifier : IComparable<TeamClassifier>
        {
            public uint IdTeam;
            public int Index;
            public int CompareTo(TeamClassifier other)
            {
                // Returns the Index difference, so sorting is ascending by Index. Indexes are list
                // positions or -1, so the subtraction cannot overflow.
                return Index - other.Index;
            }
        };
        #endregion

    }
}
