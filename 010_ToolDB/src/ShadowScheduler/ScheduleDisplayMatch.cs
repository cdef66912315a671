/*
 * Creates and runs display-match scheduler tasks for one world, season and league. InitTask writes
 * one planned task row per day through the caller's SqlHandler. HandleTask opens its own
 * connection from Program.SqlConnectionParameters and marks the given task RUNNING. Inside a
 * transaction it then marks the task DONE and commits, or rolls back if that update fails. Any
 * exception closes the connection and is rethrown.
 */
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using ToolDB.Tools;
using System;

namespace ShadowScheduler
{
    class ScheduleDisplayMatch
    {
        /// <summary>
        /// Inserts one Waiting task for each TypeDay from Monday to D27 inclusive. All
        /// the tasks share one object, and only Day changes between inserts.
        /// </summary>
        public bool InitTask(ulong idWorld, uint season, TypeLeague typeLeague, SqlHandler sqlHandler)
        {
            SqlTableSchedulerTask sqlTableSchedulerTask = new SqlTableSchedulerTask(sqlHandler);

            SqlSchedulerTask sqlSchedulerTask = new SqlSchedulerTask()
            {
                TypeTask = TypeTask.DISPLAY_MATCH,
                IdWorld = idWorld,
                Season = season,
                TypeStatus = TypeStatus.PLANNED,
                DateEnd = DateTime.Now,
                TypeLeague = typeLeague,
                Hour = 2
            };

            // After one insert fails, b stays false and the remaining days are skipped, but the
            // loop still runs to the end. For example, a failure on the third day leaves the first
            // two rows inserted and returns false.
            bool b = true;
            for (TypeDay d = TypeDay.Monday; d <= TypeDay.D27; ++d)
            {
                sqlSchedulerTask.Day = d;
                if (b) b = ((SqlTable)sqlTableSchedulerTask).Insert(sqlSchedulerTask);
            }
            return b;
        }

        public bool HandleTask(SqlSchedulerTask sqlSchedulerTask)
        {
            SqlHandler sqlHandler = new SqlHandler(Program.SqlConnectionParameters);
            SqlTableSchedulerTask sqlTableSchedulerTask = new SqlTableSchedulerTask(sqlHandler);
            sqlHandler.OpenConnection();

            // The RUNNING status and the one-minute DateEnd are saved before StartTransaction, so
            // the transaction that a later rollback undoes does not include them.
            sqlSchedulerTask.TypeStatus = TypeStatus.RUNNING;
            sqlSchedulerTask.DateEnd = DateTime.Now.AddMinutes(1);

            // No transaction has begun yet when this update fails, so the connection only needs to
            // be closed.
            if (!((SqlTable)sqlTableSchedulerTask).Update(sqlSchedulerTask))
            {
                sqlHandler.TerminateConnection();
                return false;
            }

            try
            {
            sqlHandler.StartTransaction();

            bool b = true;

            Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":Display Match ...");

            if (b)
            {
                Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":... Display Match Ok ");
            }
            else
            {
                Program.Logger.LogError(sqlSchedulerTask.IdWorld + ":...Display Match Failed ");
            }

            if (b)
            {
                sqlSchedulerTask.TypeStatus = TypeStatus.DONE;
                b = ((SqlTable)sqlTableSchedulerTask).Update(sqlSchedulerTask);
            }

            if (b)
            {
                sqlHandler.CommitTransaction();
            }
            else
            {
                sqlHandler.RollbackTransaction();
            }

            sqlHandler.TerminateConnection();

            return b;
            }
            catch
            {
                // Closing the connection rolls back the open transaction.
                sqlHandler.TerminateConnection();
                throw;
            }
        }
    }
}
