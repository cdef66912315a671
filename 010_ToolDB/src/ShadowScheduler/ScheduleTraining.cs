/*
 * Schedules and runs training for one world and league through TRAINING scheduler tasks set for
 * hour 16. InitTask queues a Monday task, plus a First-day task in a first season. HandleTask
 * marks the task RUNNING on its own connection. Then, in a transaction, it runs that day's
 * training and marks the task DONE, committing only if both succeed. A First-day task generates
 * the initial training. A Monday task also queues every day from Tuesday to D27 before it trains,
 * so one Monday run sets up the rest of the training days.
 */
using System;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;

namespace ShadowScheduler
{
    class ScheduleTraining
    {
        public bool InitTask(ulong idWorld, uint season, TypeLeague typeLeague, bool firstSeason, SqlHandler sqlHandler)
        {
            // The same task object is inserted twice when firstSeason is true, with only Day
            // changed between the two inserts.
            SqlSchedulerTask sqlTask = new SqlSchedulerTask();
            sqlTask.TypeTask = TypeTask.TRAINING;
            sqlTask.IdWorld = idWorld;
            sqlTask.Season = season;
            sqlTask.TypeStatus = TypeStatus.PLANNED;
            sqlTask.Hour = 16;
            sqlTask.DateEnd = DateTime.Now;
            sqlTask.TypeLeague = typeLeague;
            bool status = true;
            if (firstSeason)
            {
                sqlTask.Day = TypeDay.First;
                // Monday is inserted only if the First-day insert succeeded.
                status = SqlQuery.Insert<SqlTableSchedulerTask>(sqlTask, sqlHandler).Status;
            }
            if (status)
            {
                // Monday et Thusday
                sqlTask.Day = TypeDay.Monday;
                status = SqlQuery.Insert<SqlTableSchedulerTask>(sqlTask, sqlHandler).Status;
            }
            return status;
            
        }

        /// <summary>
        /// The RUNNING update is written before the transaction and stays even on rollback. A
        /// failed update returns false without any training.
        /// </summary>
        public bool HandleTask(SqlSchedulerTask sqlSchedulerTask)
        {
            SqlHandler sqlHandlerIn = new SqlHandler(Program.SqlConnectionParameters);
            SqlTableSchedulerTask sqlTableSchedulerTask = new SqlTableSchedulerTask(sqlHandlerIn);

            sqlHandlerIn.OpenConnection();

            // simple update
            sqlSchedulerTask.TypeStatus = TypeStatus.RUNNING;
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
            switch (sqlSchedulerTask.Day)
            {
                    // First Training ? then we add all 
                case TypeDay.First:
                    // A First-day task only generates the first training; it neither calls
                    // ProcessTraining nor queues further days.
                    result = ToolDB.Tools.ToolTraining.GenerateFirstTraining(sqlSchedulerTask.IdWorld,
                                                                    sqlSchedulerTask.TypeLeague, sqlHandlerIn);

                    break;
                    // Monday & Thursday
                case TypeDay.Monday:
                    // One fresh task object is reused for every inserted day, with only Day
                    // changing.
                    SqlSchedulerTask sqlSchedulerTask2 = new SqlSchedulerTask();
                    sqlSchedulerTask2.IdWorld = sqlSchedulerTask.IdWorld;
                    sqlSchedulerTask2.TypeLeague = sqlSchedulerTask.TypeLeague;
                    sqlSchedulerTask2.Season = sqlSchedulerTask.Season;
                    sqlSchedulerTask2.TypeStatus = TypeStatus.PLANNED;
                    sqlSchedulerTask2.TypeTask = TypeTask.TRAINING;
                    sqlSchedulerTask2.Hour = 16;
                    sqlSchedulerTask2.DateEnd = DateTime.Now;
                    // Handling Monday queues every later training day up to D27, so those tasks
                    // exist only after it runs.
                    for (TypeDay day = TypeDay.Tuesday; day <= TypeDay.D27; day++)
                    {
                        sqlSchedulerTask2.Day = day;
                        // The first failed insert stops the loop with result false, and the
                        // rollback then removes the days already inserted.
                        if (!(result = sqlTableSchedulerTask.Insert(sqlSchedulerTask2)))
                            break;
                    }
                    
                    // Training runs only if every insert succeeded, so a failed insert is kept.
                    if (result)
                        result = ToolDB.Tools.ToolTraining.ProcessTraining(sqlSchedulerTask.Day, sqlSchedulerTask.IdWorld,
                                                           sqlSchedulerTask.TypeLeague,
                                                           sqlHandlerIn);
                    break;
                // Any other day, including each day queued by a Monday run, just processes that
                // day's training.
                default:
                    result = ToolDB.Tools.ToolTraining.ProcessTraining(sqlSchedulerTask.Day, sqlSchedulerTask.IdWorld,
                                                                   sqlSchedulerTask.TypeLeague,
                                                                   sqlHandlerIn);
                    break;
            }

            if (result)
            {
                sqlSchedulerTask.TypeStatus = TypeStatus.DONE;
                // DONE shares the transaction, so it is committed only together with the training
                // work.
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
