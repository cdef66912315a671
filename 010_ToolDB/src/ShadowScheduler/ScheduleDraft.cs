/*
 * Creates and runs draft scheduler tasks. InitTask inserts one PLANNED DRAFT task at hour 12 on
 * the caller's connection. HandleTask later picks up such a task on its own connection and marks
 * it RUNNING. It then runs the rest inside one transaction. A Wednesday or Thursday task inserts
 * seven follow-up DRAFT slots and generates the draft. A Friday or Saturday slot turns its hour
 * into a fixture index and starts a draft thread. The handled task is marked DONE, and the
 * transaction commits only if every step succeeded.
 */
using System;

namespace ShadowScheduler
{
    class ScheduleDraft
    {
        #region Functions
        /// <summary>
        /// Uses the caller's sqlHandler as given and neither opens nor closes it, so the caller
        /// must manage the connection. Returns the result of the single Insert.
        /// </summary>
        public bool InitTask(UInt64 idWorld, UInt32 season, Server.Sql.TypeLeague typeLeague, bool firstSeason, Server.Sql.SqlHandler sqlHandler)
        {
            Server.Sql.Table.SqlTableSchedulerTask sqlTableSchedulerTask = new Server.Sql.Table.SqlTableSchedulerTask(sqlHandler);
            Server.Sql.Object.SqlSchedulerTask sqlSchedulerTask = new Server.Sql.Object.SqlSchedulerTask();
            sqlSchedulerTask.TypeTask = Server.Sql.TypeTask.DRAFT;
            sqlSchedulerTask.IdWorld = idWorld;
            sqlSchedulerTask.Season = season;
            sqlSchedulerTask.TypeStatus = Server.Sql.TypeStatus.PLANNED;
            sqlSchedulerTask.DateEnd = DateTime.Now;
            sqlSchedulerTask.TypeLeague = typeLeague;
            sqlSchedulerTask.Hour = 12;
			bool res = true;
            // The stored day carries the firstSeason choice forward. HandleTask later passes true
            // to GenerateDraft only for a Thursday task and false for a Wednesday one.
            if (firstSeason)
            {
                sqlSchedulerTask.Day = Server.Sql.TypeDay.Thursday;
            }
            else
            {
                sqlSchedulerTask.Day = Server.Sql.TypeDay.Wednesday;
            }
            if (res)
            {
                res = sqlTableSchedulerTask.Insert(sqlSchedulerTask);
            }
            return res;
        }

        /// <summary>
        /// Returns false when any step fails and rethrows unexpected exceptions. The connection is
        /// closed on every path.
        /// </summary>
        public bool HandleTask(Server.Sql.Object.SqlSchedulerTask sqlSchedulerTask)
        {
            bool res = true;
            Server.Sql.SqlHandler sqlHandler = new Server.Sql.SqlHandler(Program.SqlConnectionParameters);
            Server.Sql.Table.SqlTableSchedulerTask sqlTableSchedulerTask = new Server.Sql.Table.SqlTableSchedulerTask(sqlHandler);
            sqlHandler.OpenConnection();
            // These RUNNING fields are written before StartTransaction is called. If this update
            // fails, the method closes the connection and returns false without opening a
            // transaction.
            sqlSchedulerTask.TypeStatus = Server.Sql.TypeStatus.RUNNING;
            sqlSchedulerTask.DateEnd = DateTime.Now.AddMinutes(1);
            if (!sqlTableSchedulerTask.Update(sqlSchedulerTask))
            {
                sqlHandler.TerminateConnection();
                return false;
            }
            try
            {
            sqlHandler.StartTransaction();
            switch(sqlSchedulerTask.Day)
            {
                case Server.Sql.TypeDay.Thursday:
                case Server.Sql.TypeDay.Wednesday:
                    /* 1st time schedule the whole draft week */
                    Server.Sql.Object.SqlSchedulerTask sqlSchedulerTaskDraft = new Server.Sql.Object.SqlSchedulerTask();
                    sqlSchedulerTaskDraft.IdWorld = sqlSchedulerTask.IdWorld;
                    sqlSchedulerTaskDraft.TypeLeague = sqlSchedulerTask.TypeLeague;
                    sqlSchedulerTaskDraft.Season = sqlSchedulerTask.Season;
                    sqlSchedulerTaskDraft.TypeStatus = Server.Sql.TypeStatus.PLANNED;
                    sqlSchedulerTaskDraft.DateEnd = DateTime.Now;
                    sqlSchedulerTaskDraft.TypeTask = Server.Sql.TypeTask.DRAFT;
                    if (res)
                    {
                        sqlSchedulerTaskDraft.Day = Server.Sql.TypeDay.Friday;
                        sqlSchedulerTaskDraft.Hour = 12;
                        res = sqlTableSchedulerTask.Insert(sqlSchedulerTaskDraft);
                    }
                    if (res)
                    {
                        sqlSchedulerTaskDraft.Day = Server.Sql.TypeDay.Friday;
                        sqlSchedulerTaskDraft.Hour = 18;
                        res = sqlTableSchedulerTask.Insert(sqlSchedulerTaskDraft);
                    }
                    if (res)
                    {
                        sqlSchedulerTaskDraft.Day = Server.Sql.TypeDay.SATURDAY;
                        sqlSchedulerTaskDraft.Hour = 13;
                        res = sqlTableSchedulerTask.Insert(sqlSchedulerTaskDraft);
                    }
                    if (res)
                    {
                        sqlSchedulerTaskDraft.Day = Server.Sql.TypeDay.SATURDAY;
                        sqlSchedulerTaskDraft.Hour = 15;
                        res = sqlTableSchedulerTask.Insert(sqlSchedulerTaskDraft);
                    }
                    if (res)
                    {
                        sqlSchedulerTaskDraft.Day = Server.Sql.TypeDay.SATURDAY;
                        sqlSchedulerTaskDraft.Hour = 17;
                        res = sqlTableSchedulerTask.Insert(sqlSchedulerTaskDraft);
                    }
                    if (res)
                    {
                        sqlSchedulerTaskDraft.Day = Server.Sql.TypeDay.SATURDAY;
                        sqlSchedulerTaskDraft.Hour = 19;
                        res = sqlTableSchedulerTask.Insert(sqlSchedulerTaskDraft);
                    }
                    if (res)
                    {
                        sqlSchedulerTaskDraft.Day = Server.Sql.TypeDay.SATURDAY;
                        sqlSchedulerTaskDraft.Hour = 21;
                        res = sqlTableSchedulerTask.Insert(sqlSchedulerTaskDraft);
                    }
                    if (res)
                    {
                        //We prepare all the draft now
                        if (sqlSchedulerTask.Day == Server.Sql.TypeDay.Thursday)
                        {
                            // The flag is true only when the handled task is the Thursday one.
                            // That is the day InitTask chooses for a first season.
                            ToolDB.Tools.ToolDraft.GenerateDraft((UInt32)sqlSchedulerTaskDraft.IdWorld, (UInt16)sqlSchedulerTaskDraft.Season, true, sqlSchedulerTask.TypeLeague, sqlHandler);
                        }
                        else
                        {
                            ToolDB.Tools.ToolDraft.GenerateDraft((UInt32)sqlSchedulerTaskDraft.IdWorld, (UInt16)sqlSchedulerTaskDraft.Season, false, sqlSchedulerTask.TypeLeague, sqlHandler);
                        }
                    }
                    break;
                case Server.Sql.TypeDay.Friday:
                case Server.Sql.TypeDay.SATURDAY:
                    // Maps the slot hour to a fixture index, following the order in which the
                    // slots were inserted above. Friday 12 gives 1 and Friday 18 gives 2. Saturday
                    // 13, 15, 17, 19 and 21 give 3 to 7. For example, a Saturday task at hour 17
                    // starts fixture 5. Only the hour is checked, not the day.
                    UInt16 fixtureIndex = 0;
                    switch (sqlSchedulerTask.Hour)
                    {
                        case 12:
                            fixtureIndex = 1;
                            break;
                        case 18:
                            fixtureIndex = 2;
                            break;
                        case 13:
                            fixtureIndex = 3;
                            break;
                        case 15:
                            fixtureIndex = 4;
                            break;
                        case 17:
                            fixtureIndex = 5;
                            break;
                        case 19:
                            fixtureIndex = 6;
                            break;
                        case 21:
                            fixtureIndex = 7;
                            break;
                        // An hour outside the seven slots sets res to false. No thread is started,
                        // the DONE update is skipped and the transaction is rolled back.
                        default:
                            res = false;
                            break;

                    }
                    if (res)
                    {
                        try
                        {
                            DraftSchedulerThread draftSchedulerThread = new DraftSchedulerThread();
                            res = draftSchedulerThread.StartDraftThread((UInt32)sqlSchedulerTask.IdWorld, (UInt16)sqlSchedulerTask.Season, sqlSchedulerTask.TypeLeague, fixtureIndex, sqlHandler);
                        }
                        catch (Exception)
                        {
                            res = false;
                        }
                    }
                    break;
            }
            // A day matching none of the four cases reaches this point with res still true. Such a
            // task is marked DONE without any other work.
            if (res)
            {
                sqlSchedulerTask.TypeStatus = Server.Sql.TypeStatus.DONE;
                res = sqlTableSchedulerTask.Update(sqlSchedulerTask);
            }
            if (res)
            {
                sqlHandler.CommitTransaction();
            }
            else
            {
                // Rolls back the slot inserts and the DONE update. The RUNNING update was issued
                // before the transaction started.
                sqlHandler.RollbackTransaction();
            }
            // Closed on both the commit and rollback paths, so each call opens and releases
            // exactly one connection.
            sqlHandler.TerminateConnection();
            return res;
            }
            catch
            {
                // Closing the connection rolls back the open transaction.
                sqlHandler.TerminateConnection();
                // Exceptions other than those from the draft thread, such as from inserts or
                // GenerateDraft, reach the caller unchanged after the connection is closed.
                throw;
            }
        }
        #endregion
    }
}
