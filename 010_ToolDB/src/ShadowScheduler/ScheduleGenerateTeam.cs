/*
 * Creates and runs the team-generation scheduler task for a world and league. InitTask inserts one
 * planned task for Day First at Hour 1 through the caller's handler. HandleTask opens its own
 * connection and saves the task as RUNNING. In one transaction it then generates teams, assigns
 * base playbooks only if team generation succeeded, and marks the task DONE. A failure anywhere in
 * that chain rolls it all back, and an exception closes the connection and is rethrown.
 */
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using ToolDB.Tools;
using System;

namespace ShadowScheduler
{
    class ScheduleGenerateTeam
    {
        public bool InitTask(ulong idWorld, uint season, TypeLeague typeLeague, SqlHandler sqlHandler)
        { 
            SqlTableSchedulerTask sqlTableSchedulerTask = new SqlTableSchedulerTask(sqlHandler);

            SqlSchedulerTask sqlSchedulerTask = new SqlSchedulerTask()
            {
                TypeTask = TypeTask.GENERATE_TEAM,
                IdWorld = idWorld,
                Day = TypeDay.First,
                Season = season,
                TypeStatus = TypeStatus.PLANNED,
                DateEnd = DateTime.Now,
                TypeLeague = typeLeague,
                Hour = 1
            };

            // The Insert result is returned directly and no transaction is opened here, so
            // grouping this insert with others is left to the caller's handler.
            return ((SqlTable)sqlTableSchedulerTask).Insert(sqlSchedulerTask);
        }

        public bool HandleTask(SqlSchedulerTask sqlSchedulerTask)
        {
            SqlHandler sqlHandler = new SqlHandler(Program.SqlConnectionParameters);
            new Server.Championship.GenerateCalendar(sqlHandler, sqlSchedulerTask.IdWorld, (int)sqlSchedulerTask.Season, sqlSchedulerTask.TypeLeague);
            SqlTableSchedulerTask sqlTableSchedulerTask = new SqlTableSchedulerTask(sqlHandler);

            sqlHandler.OpenConnection();

            sqlSchedulerTask.TypeStatus = TypeStatus.RUNNING;
            sqlSchedulerTask.DateEnd = DateTime.Now.AddMinutes(1);

            // The RUNNING status is written before StartTransaction, so the rollback below does
            // not undo it. If this update fails, the method returns before any team work.
            if (!((SqlTable)sqlTableSchedulerTask).Update(sqlSchedulerTask))
            {
                sqlHandler.TerminateConnection();
                return false;
            }

            try
            {
            sqlHandler.StartTransaction();

            bool b = true;
            Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":Generate Teams ... " + sqlSchedulerTask.TypeLeague);

            b = ToolTeam.GenerateTeams(sqlSchedulerTask.IdWorld, sqlSchedulerTask.TypeLeague, sqlHandler);

            if (b)
            {
                Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":... Teams Ok ");

                Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":Generate Playbook ... " + sqlSchedulerTask.TypeLeague);
                // This uses the same handler and transaction as GenerateTeams, so a playbook
                // failure also rolls back the generated teams.
                b = ToolTeam.AssignBasePlaybook(sqlSchedulerTask.IdWorld, sqlSchedulerTask.TypeLeague, sqlHandler);
                if (b)
                {
                    Program.Logger.LogInfo(sqlSchedulerTask.IdWorld + ":... Playbook Ok ");
                }
                else
                {
                    Program.Logger.LogError(sqlSchedulerTask.IdWorld + ":... Playbook Failed ");
                }
            }
            else
            {
                Program.Logger.LogError(sqlSchedulerTask.IdWorld + ":... Teams Failed ");
            }

            // The DONE update is skipped if either step failed, so b alone decides between commit
            // and rollback.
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
