/*
 * Plans a world's season through scheduler task rows stored in the database. InitTask inserts an
 * ADD_FIRST_TASK row in the PLANNED state. HandleTask takes such a row and marks it RUNNING on its
 * own connection. Then, inside one transaction, the PRO league's pass deletes last season's tasks
 * and has each planner class queue its tasks in turn. It ends by queuing the next season's
 * ADD_FIRST_TASK, so each handled season sets up the next. A failing step skips the rest and rolls
 * everything back, including the DONE status.
 */
using System;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;

namespace ShadowScheduler
{
    /// <summary>
    /// Task that creates the tasks of a season
    /// </summary>
    class ScheduleFirstTask 
    {

        /// <summary>
        /// Create the first task of the season
        /// </summary>
        public bool InitTask(ulong idWorld, uint season, TypeLeague typeLeague, bool firstTime, SqlHandler sqlHandler)
        {
            // Inserts through the given handler, so the row joins whatever transaction that
            // handler has open; HandleTask calls this inside its own transaction.
            SqlTableSchedulerTask sqlTableSchedulerTask = new SqlTableSchedulerTask(sqlHandler);
            SqlSchedulerTask sqlTask = new SqlSchedulerTask();
            sqlTask.TypeTask = TypeTask.ADD_FIRST_TASK;
            sqlTask.IdWorld = idWorld;
            sqlTask.Season = season;
            sqlTask.TypeStatus = TypeStatus.PLANNED;
            // DateEnd starts at the insert time; HandleTask moves it to one minute ahead when the
            // task starts running.
            sqlTask.DateEnd = DateTime.Now;
            sqlTask.TypeLeague = typeLeague;
            // First Time change Season
            //  - Create New Contracts
            //  - New Players
            if (firstTime)
            {
                sqlTask.Day = TypeDay.First;
                sqlTask.Hour = 10;
            }
            else
            {
                // Every Season
                sqlTask.Day = TypeDay.Monday;
                sqlTask.Hour = 1;
            }
            // A first-time task runs on day First at hour 10; later seasons start on Monday at
            // hour 1.
            bool status = sqlTableSchedulerTask.Insert(sqlTask);

            return status;
        }

        public bool HandleTask(SqlSchedulerTask sqlSchedulerTask)
        {
            // Opens its own connection rather than taking one, so each handled task runs in a
            // separate connection and transaction.
            SqlHandler sqlHandlerIn = new SqlHandler(Program.SqlConnectionParameters);
            SqlTableSchedulerTask sqlTableSchedulerTask = new SqlTableSchedulerTask(sqlHandlerIn);

            sqlHandlerIn.OpenConnection();

            // simple update
            sqlSchedulerTask.TypeStatus = TypeStatus.RUNNING;
            // The RUNNING status and a DateEnd one minute ahead are written before the transaction
            // starts, so they persist even if the work below rolls back. If this write fails,
            // nothing else runs and false is returned.
            sqlSchedulerTask.DateEnd = DateTime.Now.AddMinutes(1);
            if (!sqlTableSchedulerTask.Update(sqlSchedulerTask))
            {
                sqlHandlerIn.TerminateConnection();
                return false;
            }
            try
            {
            sqlHandlerIn.StartTransaction();

            bool result = true;
            // firstTime is passed on to the draft and training planners; ScheduleTraining uses it
            // to add a First-day training task as well as the Monday one.
            bool firstTime = sqlSchedulerTask.Day == TypeDay.First;
            // Only the PRO league plans the season's tasks; the task of every league is closed.
            if (sqlSchedulerTask.TypeLeague == TypeLeague.PRO)
            {
                Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":Generate First Tasks ...");
                // The steps run in a fixed order and each runs only if all earlier ones succeeded.
                // result carries the first failure through to the final log line and the rollback.
                if (result)
                {
                    Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":Remove Last Season Task...");
                    // Every task of this world's previous season is removed, whatever its league.
                    result =
            SqlQuery.Delete<SqlTableSchedulerTask>(new SqlFilterSchedulerTask() { IdWorld = sqlSchedulerTask.IdWorld, Season = sqlSchedulerTask.Season - 1 }, sqlHandlerIn).Status;
                }

                if (result)
                {
                    Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":Add Calendar Task...");
                    ScheduleCalendar scheduleCalendar = new ScheduleCalendar();
                    result = scheduleCalendar.InitTask(sqlSchedulerTask.IdWorld,
                                                       sqlSchedulerTask.Season,
                                                       sqlSchedulerTask.TypeLeague, sqlHandlerIn);
                }

                if (result)
                {
                    Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":Add Draft Task...");
                    ScheduleDraft scheduleDraft = new ScheduleDraft();
                    result = scheduleDraft.InitTask(sqlSchedulerTask.IdWorld,
                                                    sqlSchedulerTask.Season,
                                                    sqlSchedulerTask.TypeLeague,
                                                    firstTime, sqlHandlerIn);
                }
                if (result)
                {
                    Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":Add Training Task...");
                    ScheduleTraining scheduleTraining = new ScheduleTraining();
                    result = scheduleTraining.InitTask(sqlSchedulerTask.IdWorld,
                                                    sqlSchedulerTask.Season,
                                                    sqlSchedulerTask.TypeLeague, firstTime,
                                                    sqlHandlerIn);
                }

                if (result)
                {
                    Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":Add Shadow Management Task...");
                    ScheduleShadowManager scheduleShadowManager = new ScheduleShadowManager();
                    result = scheduleShadowManager.InitTask(sqlSchedulerTask.IdWorld,
                                                            sqlSchedulerTask.Season,
                                                            sqlSchedulerTask.TypeLeague, sqlHandlerIn);
                }


                if (result)
                {
                    Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":Add Day Task...");
                    ScheduleDay scheduleDay = new ScheduleDay();
                    result = scheduleDay.InitTask(sqlSchedulerTask.IdWorld,
                                                  sqlSchedulerTask.Season,
                                                  sqlSchedulerTask.TypeLeague, sqlHandlerIn);
                }
                if (result)
                {
                    Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":Add Season Task...");
                    ScheduleSeason scheduleSeason = new ScheduleSeason();
                    // Season planning is always requested with false here, whatever firstTime is.
                    result = scheduleSeason.InitTask(sqlSchedulerTask.IdWorld,
                                                     sqlSchedulerTask.Season,
                                                     sqlSchedulerTask.TypeLeague, false, sqlHandlerIn);
                }

                if (result)
                {
                    Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":Add Display Match Task...");
                    ScheduleDisplayMatch scheduleDisplayMatch = new ScheduleDisplayMatch();
                    result = scheduleDisplayMatch.InitTask(sqlSchedulerTask.IdWorld,
                                                           sqlSchedulerTask.Season,
                                                           sqlSchedulerTask.TypeLeague, sqlHandlerIn);
                }
                // Add First Task for the Next Season
                if (result)
                {
                    // Queues the next season's First task on its Monday; a failed insert rolls
                    // back the whole set, as any other step does.
                    result = InitTask(sqlSchedulerTask.IdWorld, (uint)(sqlSchedulerTask.Season + 1), 
                                sqlSchedulerTask.TypeLeague, false, sqlHandlerIn);
                }

                if (result)
                {
                    Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":... First Tasks Ok ");
                }
                else
                {
                    Program.Logger.LogError(sqlSchedulerTask.IdWorld + ":... First Tasks Failed ");
                }
            }
            // Non-PRO tasks reach this point with result still true and are simply marked DONE.
            if (result)
            {
                sqlSchedulerTask.TypeStatus = TypeStatus.DONE;
                // DONE is written inside the transaction, so a rollback leaves the stored task as
                // RUNNING.
                result = sqlTableSchedulerTask.Update(sqlSchedulerTask);
            }
            if (result)
            {
                sqlHandlerIn.CommitTransaction();
            }
            else
            {
                sqlHandlerIn.RollbackTransaction();
            }
            // The connection is closed on both the commit and the rollback paths before returning.
            sqlHandlerIn.TerminateConnection();

            return result;
            }
            catch
            {
                // Closing the connection rolls back the open transaction.
                sqlHandlerIn.TerminateConnection();
                throw;
            }
        }
    }
}
