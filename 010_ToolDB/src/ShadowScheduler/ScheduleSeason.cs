using System;
using Server.Championship;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Tool;
using Tools = ToolDB.Tools;

namespace ShadowScheduler
{
    class ScheduleSeason
    {
        /// <summary>
        /// Queues NotStarted ScheduleSeason tasks for one world, season and league. The first
        /// season gets one First (creation day) task at hour 9; later seasons get the contract end on Monday
        /// and the season end on D27, both at hour 24. Returns false if an insert fails.
        /// </summary>
        public bool InitTask(ulong idWorld, uint season, TypeLeague typeLeague, bool firstTime, SqlHandler sqlHandler)
        {
            var sqlTableSchedulerTask = new SqlTableSchedulerTask(sqlHandler);

            var sqlSchedulerTask = new SqlSchedulerTask();
            sqlSchedulerTask.TypeTask = TypeTask.END_SEASON;
            sqlSchedulerTask.IdWorld = idWorld;
            sqlSchedulerTask.Season = season;
            sqlSchedulerTask.TypeStatus = TypeStatus.PLANNED;
            sqlSchedulerTask.DateEnd = DateTime.Now;
            sqlSchedulerTask.TypeLeague = typeLeague;

            var result = true;
            if (firstTime) { 
                sqlSchedulerTask.Day = TypeDay.First;
                sqlSchedulerTask.Hour = 9;
                if (result)
                {
                    result = sqlTableSchedulerTask.Insert(sqlSchedulerTask);
                }
            }
            else { 
                sqlSchedulerTask.Day = TypeDay.Monday;
                sqlSchedulerTask.Hour = 24;
                // Both inserts are chained on result, so EndSeason is not inserted if the
                // Monday insert failed.
                if (result)
                {
                    result = sqlTableSchedulerTask.Insert(sqlSchedulerTask);
                }
                // The same object is inserted a second time with only Day changed. The Monday
                // and EndSeason rows share world, season, league and hour 24.
                sqlSchedulerTask.Day = TypeDay.D27;
                sqlSchedulerTask.Hour = 24;
                if (result)
                {
                    result = sqlTableSchedulerTask.Insert(sqlSchedulerTask);
                }
            }

            return result;
        }

        /// <summary>
        /// Runs one scheduled task. Returns false without running it if the status update fails or
        /// the lower league has not finished.
        /// </summary>
        public bool HandleTask(SqlSchedulerTask sqlSchedulerTask)
        {
            var sqlHandler = new SqlHandler(Program.SqlConnectionParameters);

            var generateCalendar = new GenerateCalendar(sqlHandler, sqlSchedulerTask.IdWorld, (int)sqlSchedulerTask.Season, sqlSchedulerTask.TypeLeague);

            var sqlTableSchedulerTask = new SqlTableSchedulerTask(sqlHandler);

            var result = true;

            sqlHandler.OpenConnection();

            // Set in progress
            sqlSchedulerTask.TypeStatus = TypeStatus.RUNNING;
            // The three-minute DateEnd applies only while the task is in progress. The DoneOK
            // update keeps that value.
            sqlSchedulerTask.DateEnd = DateTime.Now.AddMinutes(3);
            // The RUNNING status is written outside the transaction, so a later rollback does
            // not undo it.
            result = sqlTableSchedulerTask.Update(sqlSchedulerTask);
            if (result == false)
            {
                sqlHandler.TerminateConnection();
                return false;
            }
            
            if (sqlSchedulerTask.TypeLeague != TypeLeague.PRO)
            { 
                var filter = new SqlFilterSchedulerTask();
                filter.IdWorld = sqlSchedulerTask.IdWorld;
                filter.Season = sqlSchedulerTask.Season;
                filter.TypeTask = sqlSchedulerTask.TypeTask;
                filter.Day = sqlSchedulerTask.Day;
                filter.Hour = sqlSchedulerTask.Hour;

                switch (sqlSchedulerTask.TypeLeague)
                {
                    case TypeLeague.UNIVERSITY:
                        filter.TypeLeague = TypeLeague.PRO;
                        break;
                    case TypeLeague.HIGH_SCHOOL:
                        filter.TypeLeague = TypeLeague.UNIVERSITY;
                        break;
                }

                // Euro waits on the LDB task and World waits on the Euro task, matched on world,
                // season, task type, day and hour. Any other non-LDB league leaves the filter's
                // league unset.
                var sqlSchedulerTaskOlder = SqlQuery.SelectUnique<SqlSchedulerTask, SqlTableSchedulerTask>(filter, sqlHandler);

                // A missing or unfinished lower-league task makes this attempt return false
                // without running anything. The task stays RUNNING with its DateEnd set three
                // minutes ahead.
                if (sqlSchedulerTaskOlder == null || sqlSchedulerTaskOlder.TypeStatus != TypeStatus.DONE)
                {
                    sqlHandler.TerminateConnection();
                    return false;
                }
            }

            try
            {
            sqlHandler.StartTransaction();

            // Action to do
            switch (sqlSchedulerTask.Day)
            {
                case TypeDay.First:
                    Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":First Season ...");   
                    // The world id is narrowed to uint and the season to ushort. Ids above
                    // uint.MaxValue or seasons above 65535 wrap around.
                    result = Tools.ToolSeason.FirstSeason((uint)sqlSchedulerTask.IdWorld, sqlSchedulerTask.TypeLeague, (ushort)sqlSchedulerTask.Season, sqlHandler);
                    break;
                case TypeDay.Monday:
                    Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":End Contract ...");
                    result = Tools.ToolSeason.EndContract((uint)sqlSchedulerTask.IdWorld, sqlSchedulerTask.TypeLeague, (ushort)sqlSchedulerTask.Season, sqlHandler);
                    break;  
                case TypeDay.D27:
                    Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":End Season ...");
                    result = Tools.ToolSeason.EndSeason((uint)sqlSchedulerTask.IdWorld, sqlSchedulerTask.TypeLeague, (ushort)sqlSchedulerTask.Season, sqlHandler);
                    break;             
            }

            if (result)
            {
                Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":... Ok ");
            }
            else
            {
                Program.Logger.LogError(sqlSchedulerTask.IdWorld + ":... Failed ");
            }

            // Set done
            if (result)
            {
                sqlSchedulerTask.TypeStatus = TypeStatus.DONE;
                // The DoneOK update runs inside the same transaction as the season work, so the
                // two commit or roll back together.
                result = sqlTableSchedulerTask.Update(sqlSchedulerTask);
            }

            if (result)
            {
                sqlHandler.CommitTransaction();
            }
            else
            {
                sqlHandler.RollbackTransaction();
            }

            sqlHandler.TerminateConnection();

            return result;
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
