/*
 * Queues and runs the scheduled job that generates team players for one world, league and season.
 * InitTask stores a PLANNED task row. HandleTask later takes such a row and marks it RUNNING on
 * its own connection. It then generates the players and marks the task DONE inside one
 * transaction, and commits only if both steps succeed. Any exception closes the connection and is
 * rethrown to the caller.
 */
using System;

using Server.Championship;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql;

namespace ShadowScheduler
{
    class ScheduleGeneratePlayer
    {
        /// <summary>
        /// Inserts the task for the first day at hour 4, with DateEnd set to now, and returns the
        /// insert's status. It works on the caller's handler and does not open or close the
        /// connection itself.
        /// </summary>
        public bool InitTask(ulong idWorld, uint season, TypeLeague typeLeague, SqlHandler sqlHandler)
        {
            SqlTableSchedulerTask sqlTableSchedulerTask = new SqlTableSchedulerTask(sqlHandler);
            SqlSchedulerTask sqlSchedulerTask = new SqlSchedulerTask
            {
                TypeTask = TypeTask.GENERATE_PLAYER,
                IdWorld = idWorld,
                Day = TypeDay.First,
                Season = season,
                TypeStatus = TypeStatus.PLANNED,
                DateEnd = DateTime.Now,
                TypeLeague = typeLeague,
                Hour = 4
            };

            bool status = sqlTableSchedulerTask.Insert(sqlSchedulerTask);
            return status;
        }

        public bool HandleTask(SqlSchedulerTask sqlSchedulerTask)
        {
            SqlHandler sqlHandler = new SqlHandler(Program.SqlConnectionParameters);
            new GenerateCalendar(sqlHandler, sqlSchedulerTask.IdWorld, (int)sqlSchedulerTask.Season, sqlSchedulerTask.TypeLeague);

            SqlTableSchedulerTask sqlTableSchedulerTask = new SqlTableSchedulerTask(sqlHandler);

            sqlHandler.OpenConnection();

            // The RUNNING status, with DateEnd one minute ahead, is written before the transaction
            // starts, so the rollback below does not undo it. If this update fails, the method
            // returns false without generating anything.
            sqlSchedulerTask.TypeStatus = TypeStatus.RUNNING;
            sqlSchedulerTask.DateEnd = DateTime.Now.AddMinutes(1);

            if (!sqlTableSchedulerTask.Update(sqlSchedulerTask))
            {
                sqlHandler.TerminateConnection();
                return false;
            }

            ///
            /// Begin Transaction
            ///
            try
            {
            // Player generation and the DONE status share this transaction. A failed generation
            // skips the DONE update and rolls back, which leaves the task marked RUNNING.
            sqlHandler.StartTransaction();

            bool status = true;

            ///
            /// Generate Players.
            ///
            Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":Generate Players ... " + sqlSchedulerTask.TypeLeague);

            status = ToolDB.Tools.ToolPlayer.GenerateTeamPlayers(sqlSchedulerTask.IdWorld, sqlSchedulerTask.TypeLeague, sqlSchedulerTask.Season, sqlHandler);
            if (status)
            {
                Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":... Players Ok ");
            }
            else
            {
                Program.Logger.LogError(sqlSchedulerTask.IdWorld + ":... Players Failed ");
            }

            // DONE is set only after the players were generated. If that update fails, the
            // generated players are rolled back as well.
            if (status)
            {
                sqlSchedulerTask.TypeStatus = TypeStatus.DONE;
                status = sqlTableSchedulerTask.Update(sqlSchedulerTask);
            }

            if (status)
            {
                sqlHandler.CommitTransaction();
            }
            else
            {
                sqlHandler.RollbackTransaction();
            }
            sqlHandler.TerminateConnection();

            return status;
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
