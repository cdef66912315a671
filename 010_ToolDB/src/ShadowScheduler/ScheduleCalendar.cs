/*
 * Stores and runs the season calendar jobs of one world and league as scheduler task rows.
 * InitTask inserts the opening GENERATE_CALENDAR task. HandleTask later runs a task: it marks the
 * task RUNNING, then, inside one transaction, does the work chosen by the task's day. On the
 * opening day it generates the season calendar and queues PLAY_MATCH rows and later
 * GENERATE_CALENDAR rows. On later days it builds end-of-season rounds and, on D24 for PRO and on
 * D27, writes news items. The task is marked DONE in the same transaction, so the work and the
 * DONE status commit or roll back together.
 */
using Server.Championship;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using System;
using System.Linq;
using Tool;

namespace ShadowScheduler
{
    /// <summary>
    /// Holds no state; each HandleTask call builds its own SqlHandler, connection and
    /// GenerateCalendar, so separate calls share nothing but the database.
    /// </summary>
    class ScheduleCalendar
    {
        /// <summary>
        /// Records the first job of a season, a pending GENERATE_CALENDAR task on D1 at hour 1. HandleTask
        /// then queues the later jobs.
        /// </summary>
        public bool InitTask(ulong idWorld, uint season,  TypeLeague typeLeague, SqlHandler sqlHandler)
        {
            // Uses the caller's handler and neither opens nor closes its connection, so connection
            // state is the caller's to manage.
            SqlTableSchedulerTask sqlTableSchedulerTask = new SqlTableSchedulerTask(sqlHandler);

            SqlSchedulerTask sqlSchedulerTask = new SqlSchedulerTask();
            sqlSchedulerTask.TypeTask = TypeTask.GENERATE_CALENDAR;
            sqlSchedulerTask.IdWorld = idWorld;
            sqlSchedulerTask.Day = TypeDay.Monday;
            sqlSchedulerTask.Season = season;
            sqlSchedulerTask.TypeStatus = TypeStatus.PLANNED;
            sqlSchedulerTask.Hour = 1;
            sqlSchedulerTask.DateEnd = DateTime.Now;
            sqlSchedulerTask.TypeLeague = typeLeague;

            return sqlTableSchedulerTask.Insert(sqlSchedulerTask);
        }

        /// <summary>
        /// Returns false when the RUNNING update, the day's work, any insert or the DONE update
        /// fails; exceptions are rethrown after rollback and connection close.
        /// </summary>
        public bool HandleTask( SqlSchedulerTask sqlSchedulerTask)
        {
            SqlHandler sqlHandler = new SqlHandler(Program.SqlConnectionParameters);
            GenerateCalendar generateCalendar = new GenerateCalendar(sqlHandler, sqlSchedulerTask.IdWorld, (int)sqlSchedulerTask.Season, sqlSchedulerTask.TypeLeague);
            SqlTableSchedulerTask sqlTableSchedulerTask = new SqlTableSchedulerTask(sqlHandler);
            // OpenConnection is called before the try, so if it throws the catch block does not
            // run and TerminateConnection is not called.
            sqlHandler.OpenConnection();
            bool transactionStarted = false;
            try
            {

            // The RUNNING status is written before StartTransaction, so this update is outside the
            // transaction that later steps commit or roll back; if it fails, the method returns
            // false without touching the calendar.
            sqlSchedulerTask.TypeStatus = TypeStatus.RUNNING;
            sqlSchedulerTask.DateEnd = DateTime.Now.AddMinutes(1);
            if(sqlTableSchedulerTask.Update(sqlSchedulerTask) == false)
            {
                sqlHandler.TerminateConnection();
                return false;
            }
            sqlHandler.StartTransaction();
            transactionStarted = true;

            bool success = true;

            // Monday is the day InitTask gives the opening task. D24 and D27 add news on top of
            // the end-of-season step, and every other day, such as D25 or D26 for PRO and
            // UNIVERSITY, only runs GenerateEndSeasonCalendar.
            switch (sqlSchedulerTask.Day)
            {
                case TypeDay.Monday:
                    success = generateCalendar.GenerateSeasonCalendar();

                    if(success == false)
                    {
                        Program.Logger.LogError("GenerateSeasonCalendar Failed");
                    }

                    if (success == true)
                    {
                        // The queued tasks copy world, league and season from the running task, so
                        // each later run works on the same championship.
                        SqlSchedulerTask task = new SqlSchedulerTask();
                        task.IdWorld = sqlSchedulerTask.IdWorld;
                        task.TypeLeague = sqlSchedulerTask.TypeLeague;
                        task.Season = sqlSchedulerTask.Season;
                        task.TypeStatus = TypeStatus.PLANNED;
                        task.DateEnd = DateTime.Now;
                        task.TypeTask = TypeTask.PLAY_MATCH;
                        // PLAY_MATCH tasks run at hour 23 and GENERATE_CALENDAR tasks at hour 1, so each day
                        // closes after that day's generation.
                        task.Hour = 23;
                        // The same task object is reused and only Day changes, so each Insert
                        // stores one PLAY_MATCH row for each day from D6 to D27 inclusive. The first
                        // failed insert stops the loop and leaves success false, which rolls back
                        // the rows already inserted.
                        for (TypeDay day = TypeDay.SATURDAY; day <= TypeDay.D27; day++)
                        {
                            task.Day = day;
                            success = sqlTableSchedulerTask.Insert(task);
                            if(success == false) { break; }
                        }
                        if (success == true)
                        {
                            task.TypeTask = TypeTask.GENERATE_CALENDAR;
                            task.Hour = 1;
                            // PRO and UNIVERSITY, whose end of season is four play-off rounds
                            // (GenerateEndSeasonCalendar), get GENERATE_CALENDAR tasks on D24 to D27, and
                            // HIGH_SCHOOL, whose end is a single final, only on D27. Any other league
                            // inserts nothing here, and success keeps its true value from the loop
                            // above.
                            switch (sqlSchedulerTask.TypeLeague)
                            {
                                case TypeLeague.PRO:
                                case TypeLeague.UNIVERSITY:
                                    for (TypeDay day = TypeDay.D24; day <= TypeDay.D27; day++)
                                    {
                                        task.Day = day;
                                        success = sqlTableSchedulerTask.Insert(task);
                                        if (success == false) { break; }
                                    }
                                    break;
                                case TypeLeague.HIGH_SCHOOL:
                                    task.Day = TypeDay.D27;
                                    success = sqlTableSchedulerTask.Insert(task);
                                    break;
                            }
                        }
                    }

                    break;
                case TypeDay.D24:
                    
                    // The argument is the day's enum value minus seven, as a uint; a day whose
                    // value were 24 would pass 17.
                    success = generateCalendar.GenerateEndSeasonCalendar((uint)sqlSchedulerTask.Day - 7);
                    if (success == true)
                    {
                        // Only PRO publishes a FINAL_INCOMING news item here; UNIVERSITY and
                        // HIGH_SCHOOL do nothing beyond the end-season step.
                        switch (sqlSchedulerTask.TypeLeague)
                        {
                            case TypeLeague.PRO:
                                Random random = Rand.GetNewRandom();
                                SqlNews sqlNews = new SqlNews();
                                sqlNews.TypeNews = TypeNews.FINAL_INCOMING;
                                sqlNews.TypeLeague = TypeLeague.PRO;
                                sqlNews.IdWorld = (uint)sqlSchedulerTask.IdWorld;
                                sqlNews.IdPlayer = null;
                                sqlNews.IdTeam = 0;
                                sqlNews.Week = sqlSchedulerTask.Day;
                                // Random.Next excludes its upper bound, so Data takes the form x/y
                                // with x from 1 to 4 and y either 1 or 2, for example 3/1.
                                sqlNews.Data = random.Next(1, 5).ToString();
                                sqlNews.Data += "/" + random.Next(1, 3).ToString();

                                // The result of this insert is not read, so success stays as
                                // GenerateEndSeasonCalendar left it.
                                SqlQuery.Insert<SqlTableNews>(sqlNews, sqlHandler);
                                break;
                            case TypeLeague.UNIVERSITY:
                                break;
                            case TypeLeague.HIGH_SCHOOL:
                                break;
                        }
                    }
                    break;
                case TypeDay.D27:
                    success = generateCalendar.GenerateEndSeasonCalendar((uint)sqlSchedulerTask.Day - 7);
                    if(success == true)
                    {
                        // Loads every team of this world and league and this season's championship
                        // standings, used below to name the finalists and rank them.
                        SqlFilterTeam sqlFilterTeam = new SqlFilterTeam();
                        sqlFilterTeam.IdWorld = sqlSchedulerTask.IdWorld;
                        sqlFilterTeam.League = sqlSchedulerTask.TypeLeague;
                        SqlDictionaryTeam sqlDictionaryTeam =  SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(sqlFilterTeam, sqlHandler);

                        SqlFilterChampionship sqlFilterChamp = new SqlFilterChampionship();
                        sqlFilterChamp.IdWorld = sqlSchedulerTask.IdWorld;
                        sqlFilterChamp.League = sqlSchedulerTask.TypeLeague;
                        sqlFilterChamp.Season = sqlSchedulerTask.Season;
                        SqlDictionaryChampionship sqlDictionaryChamp = SqlQuery.Select<SqlTableChampionship, SqlDictionaryChampionship>(sqlFilterChamp, sqlHandler);

                        SqlTeam teamA = null;
                        SqlTeam teamB = null;
                        // Selects the single PLAY_OFF match stored for week 20 of this season; its
                        // local and visitor team ids are looked up in the team dictionary to give
                        // teamA and teamB.
                        SqlFilterStatMatch sqlFilterStatMatch = new SqlFilterStatMatch();
                        sqlFilterStatMatch.Season = sqlSchedulerTask.Season;
                        sqlFilterStatMatch.TypeLeague = sqlSchedulerTask.TypeLeague;
                        sqlFilterStatMatch.IdWorld = sqlSchedulerTask.IdWorld;
                        sqlFilterStatMatch.Week = 20;
                        sqlFilterStatMatch.TypeMatch = TypeMatch.PLAY_OFF;
                        SqlStatMatch sqlStatMatch = SqlQuery.SelectUnique<SqlStatMatch, SqlTableStatMatch>(sqlFilterStatMatch, sqlHandler);
                        teamA = sqlDictionaryTeam.Data[(ulong)sqlStatMatch.IdTeamLocal];
                        teamB = sqlDictionaryTeam.Data[(ulong)sqlStatMatch.IdTeamVisitor];

                        Random random = Rand.GetNewRandom();
                        SqlNews sqlNews = new SqlNews();
                        sqlNews.TypeNews = TypeNews.FINAL;
                        sqlNews.TypeLeague = sqlSchedulerTask.TypeLeague;
                        sqlNews.IdWorld = (uint)sqlSchedulerTask.IdWorld;
                        sqlNews.IdPlayer = null;
                        sqlNews.IdTeam = 0;
                        sqlNews.Week = sqlSchedulerTask.Day;
                        // Data joins its fields with slashes: a value from 1 to 2, a value from 1
                        // to 3, each finalist as city and name, then the two teams' ranks by
                        // PointWin and by PointLost.
                        sqlNews.Data = random.Next(1, 3).ToString();
                        sqlNews.Data += "/" + random.Next(1, 4).ToString();
                        sqlNews.Data += "/" + teamA.City;
                        sqlNews.Data += " " + teamA.Name;
                        sqlNews.Data += "/" + teamB.City;
                        sqlNews.Data += " " + teamB.Name;
                        //teampoints
                        sqlNews.Data += "/" + (sqlDictionaryChamp.DataList.OrderByDescending(obj => obj.PointWin).ToList().FindIndex(obj => obj.IdTeam == teamA.Id) + 1);
                        sqlNews.Data += "/" + (sqlDictionaryChamp.DataList.OrderByDescending(obj => obj.PointWin).ToList().FindIndex(obj => obj.IdTeam == teamB.Id) + 1);
                        //team defense
                        sqlNews.Data += "/" + (sqlDictionaryChamp.DataList.OrderByDescending(obj => obj.PointLost).ToList().FindIndex(obj => obj.IdTeam == teamA.Id) + 1);
                        sqlNews.Data += "/" + (sqlDictionaryChamp.DataList.OrderByDescending(obj => obj.PointLost).ToList().FindIndex(obj => obj.IdTeam == teamB.Id) + 1);

                        // This insert's Status decides success, so a failed news write rolls back
                        // the D27 end-season calendar as well.
                        success = SqlQuery.Insert<SqlTableNews>(sqlNews, sqlHandler).Status;
                    }
                    break;
                default:
                    // Covers every other day, including D25 and D26 for PRO and UNIVERSITY.
                    success = generateCalendar.GenerateEndSeasonCalendar((uint)sqlSchedulerTask.Day - 7);
                    break;
            }

            // DONE is written inside the transaction, so if this update fails the generated rows
            // are rolled back and the task is not marked DONE.
            if (success == true)
            {
                sqlSchedulerTask.TypeStatus = TypeStatus.DONE;
                success = sqlTableSchedulerTask.Update(sqlSchedulerTask);
            }

            if (success == true)
                sqlHandler.CommitTransaction();
            else sqlHandler.RollbackTransaction();
            // Cleared after commit or rollback so that an exception from TerminateConnection does
            // not make the catch block roll back a finished transaction.
            transactionStarted = false;

            sqlHandler.TerminateConnection();
            return success;
            }
            catch
            {
                // The finally closes the connection even if the rollback throws. Then throw;
                // rethrows the original exception with its stack trace, unless the rollback itself
                // threw, in which case that exception propagates instead.
                try
                {
                    if (transactionStarted) sqlHandler.RollbackTransaction();
                }
                finally
                {
                    sqlHandler.TerminateConnection();
                }
                throw;
            }
        }
    }
}
