/*
 * Runs a draft for one world, season and league, either on the caller's thread with the caller's
 * SqlHandler or on a new thread with its own connection. The draft moves round by round through
 * DraftScheduler. It waits in half-second sleeps until a round is complete, then processes that
 * round. When toLap is 7 and every round succeeded, it clears turn exchanges and the draft info
 * tables for the league's teams. It then inserts a DRAFT_FIRST news row that summarises the first
 * three picks and the player-type counts. A connection opened here is committed after each round,
 * and the remaining work is committed or rolled back at the end depending on the outcome.
 */
using System;
using System.Linq;
using System.Threading;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Join;
using Server.Sql.Object;
using Server.Sql.Table;
using Tool;

namespace ShadowScheduler
{
    internal class DraftSchedulerThread
    {
        /// <summary>
        /// Static, so one setting serves every instance. When false, the draft runs synchronously
        /// and its result is returned to the caller.
        /// </summary>
        public static bool RunDraftInAThread = false;
        /// <summary>
        /// Holds the scheduler only while the rounds run; it is released and set to null before the
        /// post-draft steps.
        /// </summary>
        private DraftScheduler _scheduler;
        /// <summary>
        /// In threaded mode this always returns true, so the draft's own result is not passed back.
        /// The given handler is also ignored there and StartDraft creates a fresh connection.
        /// </summary>
        public bool StartDraftThread(uint idWorld, ushort season, TypeLeague typeLeague, ushort toLap,
                                    SqlHandler sqlHandler)
        {
            if (!RunDraftInAThread)
                return StartDraft(idWorld, season, typeLeague, toLap, sqlHandler);
            Thread draftThread = new Thread(() => StartDraft(idWorld, season, typeLeague, toLap, null));
            draftThread.Start();
            return true;
        }

        private bool StartDraft(uint idWorld, ushort season, TypeLeague typeLeague, ushort toLap, SqlHandler sqlHandler)
        {
            Program.Logger.LogInfo("Start Draft on : world =" + idWorld + " season =" + season);
            // ownsConnection decides who opens, commits and closes. A caller's handler is used as
            // is, without being opened here, and its transaction is left to the caller.
            bool ownsConnection = false;
            if (sqlHandler == null)
            {
                sqlHandler = new SqlHandler(Program.SqlConnectionParameters);
                ownsConnection = true;
            }
            bool hr = true;
            if (ownsConnection)
            {
                sqlHandler.OpenConnection();
            }
            _scheduler = new DraftScheduler(idWorld, season, typeLeague, toLap);
            _scheduler.Init(sqlHandler);
            if (ownsConnection)
            {
                sqlHandler.StartTransaction();
            }
            // Each pass prepares a round, waits for it and processes it. A failed ProcessRound
            // leaves hr false and stops the loop, so the post-draft block is skipped.
            while (_scheduler.MoveNextRound())
            {
                _scheduler.InitRound();
                while (!_scheduler.IsRoundCompleted())
                    Thread.Sleep(500);
                Program.Logger.LogInfo("Draft : Last Round " + toLap + " Lap " + _scheduler.LastLapNumber);
                if (!(hr = _scheduler.ProcessRound(sqlHandler)))
                    break;
                // Committing after each round keeps the rounds already processed, because the
                // final rollback only covers work done after the last commit.
                if (ownsConnection)
                {
                    sqlHandler.CommitTransaction();
                    sqlHandler.StartTransaction();
                }
            }
            _scheduler.Release();
            _scheduler = null;
            // Post-draft work runs only when every round succeeded and toLap equals 7.
            if (hr && toLap == 7)
            {
                SqlDictionaryTeam teams = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(
                                          new SqlFilterTeam { IdWorld = idWorld, League = typeLeague }, sqlHandler);
                foreach (SqlTeam team in teams.Data.Values)
                {
                    SqlFilterTurnExchange filter = new SqlFilterTurnExchange { IdTeamSource = team.Id };
                    // Deletes the TurnExchange rows whose source is each of the league's teams. A
                    // failure is logged and the loop goes on to the next team.
                    if (!(hr = SqlQuery.Delete<SqlTableTurnExchange>(filter, sqlHandler).Status))
                        Program.Logger.LogError(idWorld + " : DRAFT " + typeLeague + " : ERROR during Delete of TurnExchange for Team " + team.Id);
                }


                SqlTableInfoDraftTeamPlayer teamtb = new SqlTableInfoDraftTeamPlayer(sqlHandler);
                SqlTableInfoDraftTeamPlayerType infoTeamPlayer = new SqlTableInfoDraftTeamPlayerType(sqlHandler);
                // Each table is cleared only if every step before it left hr true.
                if (hr)
                    hr = (teamtb.ClearTable(idWorld, typeLeague));
                if (hr)
                    hr = (infoTeamPlayer.ClearTable(idWorld, typeLeague));
                // Create a news for the Sart of the League
                // We put the First, Second, Third, Last Draft 
                if (hr)
                {
                    SqlFilterDraftRound filterDraftRound = new SqlFilterDraftRound
                                                               {
                                                                   IdWorld = idWorld,
                                                                   Season = season,
                                                                   TypeLeague = typeLeague
                                                               };
                    SqlTableDraftRoundJoin draftRoundJoinTable = new SqlTableDraftRoundJoin();
                    draftRoundJoinTable.AddJoin(new SqlJoinDraftRoundMore());
                    // The joined rows supply player and team names. Rows 0, 1 and 2 are read in
                    // list order as the first three picks, so at least three rows are needed.
                    SqlDictionaryDraftRoundJoin dictionaryDraftRoundJoin =
                        SqlQuery.Select<SqlDictionaryDraftRoundJoin>(draftRoundJoinTable, filterDraftRound,
                                                                     sqlHandler);

                    SqlNews news = new SqlNews();
                    news.IdWorld = idWorld;
                    // The news is tied to the first row's player and to no team (IdTeam 0).
                    news.IdPlayer = dictionaryDraftRoundJoin.DataList[0].IdPlayer;
                    news.IdTeam = 0;
                    news.TypeNews = TypeNews.DRAFT_FIRST;
                    news.TypeLeague = typeLeague;
                    news.Week = TypeDay.SATURDAY;
                    Player_Type topPlayerType = default(Player_Type);
                    Player_Type flopPlayerType = default(Player_Type);
                    Player_Type minsumstat = default(Player_Type);

                    Random random = Tool.Rand.GetNewRandom();
                    SqlDraftRoundMore joinDraft = dictionaryDraftRoundJoin.DataList[0].GetJoin<SqlDraftRoundMore>();
                    // Data is a slash-separated string: a random number from 1 to 3, a random
                    // number from 1 to 2, the name and team of three picks, then three player
                    // types. For example: "2/1/Name, Surname/City Team/...".
                    news.Data = random.Next(1, 4).ToString();
                    news .Data =  news.Data+ "/" + random.Next(1, 3);
                    // topPlayerType is the first pick's type.
                    topPlayerType = joinDraft.TypePlayer.Value;
                    news.Data = news.Data + "/" + joinDraft.PlayerName + ", " + joinDraft.PlayerSurname;
                    news.Data = news.Data + "/" + joinDraft.TeamCity + " " + joinDraft.TeamName;
                    joinDraft = dictionaryDraftRoundJoin.DataList[1].GetJoin<SqlDraftRoundMore>();
                    news.Data = news.Data + "/" + joinDraft.PlayerName + ", " + joinDraft.PlayerSurname;
                    news.Data = news.Data + "/" + joinDraft.TeamCity + " " + joinDraft.TeamName;
                    joinDraft = dictionaryDraftRoundJoin.DataList[2].GetJoin<SqlDraftRoundMore>();
                    news.Data = news.Data + "/" + joinDraft.PlayerName + ", " + joinDraft.PlayerSurname;
                    news.Data = news.Data + "/" + joinDraft.TeamCity + " " + joinDraft.TeamName;
                    int valmax = 0;
                    int valmin = 65535;
                    // Counts the rows of each player type from 1 to 18. flopPlayerType gets the
                    // type with the most rows and minsumstat the type with the fewest; on a tie
                    // the lower type is kept. For example, counts 2, 5, 5 for types 1 to 3 make
                    // type 2 the maximum. A type needs at least one row to become the maximum,
                    // while type 1 always sets the first minimum.
                    for (Player_Type typePlayer = (Player_Type)1; typePlayer <= (Player_Type)18; typePlayer++)
                    {
                        int val = dictionaryDraftRoundJoin.DataList.Where(obj => obj.GetJoin<SqlDraftRoundMore>().TypePlayer == typePlayer).Count();
                        if (val > valmax)
                        {
                            valmax = val;
                            flopPlayerType = typePlayer;
                        }
                        if (val < valmin)
                        {
                            valmin = val;
                            minsumstat = typePlayer;
                        }
                    }

                    news.Data += "/" + topPlayerType;
                    news.Data += "/" + flopPlayerType;
                    news.Data += "/" + minsumstat;
                    // The insert's status becomes the final hr, which decides between commit and
                    // rollback.
                    hr = SqlQuery.Insert<SqlTableNews>(news, sqlHandler).Status;
                }
            }

            // Only an owned connection is finished here. With a caller's handler, hr is returned
            // and the transaction stays open for the caller.
            if (ownsConnection)
            {
                if (!hr)
                {
                    sqlHandler.RollbackTransaction();
                }
                else
                {
                    sqlHandler.CommitTransaction();
                }
                sqlHandler.TerminateConnection();
            }
            return hr;
        }
    }
}
