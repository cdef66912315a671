/*
 * Drives a season of shadow management through scheduler task rows. InitTask plants one planned
 * Monday 8:00 task, and when HandleTask runs that Monday task it renews contracts and inserts the
 * planned tasks for Thursday through D27. HandleTask marks each task running and opens a
 * transaction. It then dispatches on the task's day and hour to a ToolShadowManager step, marks
 * the task done and commits, or rolls back when a step or the final update fails.
 */
using System;
using ToolDB;
using ToolDB.Tools;
using ToolDB.Utils; 
using Server;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;

namespace ShadowScheduler
{
    //--------------------------------------------------------------------------------------
    class ScheduleShadowManager
    {
        /// <summary>
        /// Inits the task no calendar (new season).
        /// </summary>
        /// <param name="idWorld">The id world.</param>
        /// <param name="season">The season.</param>
        /// <param name="typeLeague">the desired League to initiate</param>
        /// <param name="sqlHandler">The SQL handler.</param>
        /// <returns></returns> 
        public bool InitTask(UInt64 idWorld,
                             UInt32 season,
                             TypeLeague typeLeague,
                             SqlHandler sqlHandler)
        {
            // Insert calendar generation ...
            return (SqlQuery.Insert<SqlTableSchedulerTask>(new SqlSchedulerTask()
                    {
                        TypeTask = TypeTask.SHADOW_MANAGEMENT,
                        IdWorld = idWorld,
                        Day = TypeDay.Monday,
                        Season = season,
                        TypeStatus = TypeStatus.PLANNED,
                        Hour = 8,
                        DateEnd = DateTime.Now,
                        TypeLeague = typeLeague,
                    },
                    sqlHandler)).Status;
        }

        /// <summary>
        /// Handles the specified SQL scheduler task.
        /// </summary>
        /// <param name="sqlSchedulerTask">The SQL scheduler task.</param>
        /// <returns></returns>
        public bool HandleTask(SqlSchedulerTask sqlSchedulerTask)
        {
			
            // At hour 21 transfers are validated first, before the connection and transaction
            // below are opened, so this runs whatever the later steps return and is not rolled
            // back with them.
            if (sqlSchedulerTask.Hour == 21)
            {
				ToolShadowManager.ValidateTransfert(sqlSchedulerTask.IdWorld, sqlSchedulerTask.Season, sqlSchedulerTask.TypeLeague);
            }
			
            // Each call opens its own connection, and every step below is given this handler, so
            // all of them share one transaction.
            SqlHandler sqlHandler = new SqlHandler(Program.SqlConnectionParameters);
            SqlTableSchedulerTask sqlTableSchedulerTask = new SqlTableSchedulerTask(sqlHandler);
            sqlHandler.OpenConnection();

            // Update Status
            sqlSchedulerTask.TypeStatus = TypeStatus.RUNNING;
            sqlSchedulerTask.DateEnd = DateTime.Now.AddMinutes(1);
            // The RUNNING state is saved before the transaction starts, so it stays stored even
            // when the work below is rolled back; if this save fails nothing else runs.
            if (!sqlTableSchedulerTask.Update(sqlSchedulerTask))
            {
                // Error.
                sqlHandler.TerminateConnection();
                return false;
            }

            try
            {
            sqlHandler.StartTransaction();
            bool bSuccess = true;
            // Monday seeds the season's schedule, Thursday adds the hour-7 cleaning, and every
            // other day shares the same hour table without it.
            switch (sqlSchedulerTask.Day)
            {
                case TypeDay.Monday:
                    {
                        // Contract Ending, Release, generate new offers for primary and secondary, ...
                        bool bRenewed = true;
                        if (bSuccess)
                        {
                            bRenewed = ToolShadowManager.RenewContract(
                                sqlSchedulerTask.IdWorld,
                                sqlSchedulerTask.Season,
                                sqlSchedulerTask.TypeLeague,
                                sqlSchedulerTask.Day,
                                sqlHandler);
                        }

						// Add other task
						SqlSchedulerTask sqlSchedulerTaskNew = new SqlSchedulerTask();
						// One task object is reused for every insert below; only Day and Hour
						// change between inserts.
						sqlSchedulerTaskNew.IdWorld		= sqlSchedulerTask.IdWorld;
						sqlSchedulerTaskNew.TypeLeague	= sqlSchedulerTask.TypeLeague;
						sqlSchedulerTaskNew.Season		= sqlSchedulerTask.Season;
						sqlSchedulerTaskNew.TypeStatus	= TypeStatus.PLANNED;
						sqlSchedulerTaskNew.TypeTask	= TypeTask.SHADOW_MANAGEMENT;
						sqlSchedulerTaskNew.DateEnd		= DateTime.Now;
						// Days from Thursday up to but not including D27 get tasks at 7, 8 and 21;
						// D27 gets none of these.
						for (TypeDay typeDay = TypeDay.Thursday; typeDay < TypeDay.D27; ++typeDay)
						{
							sqlSchedulerTaskNew.Day		= typeDay;
							sqlSchedulerTaskNew.Hour	= 7;
							if (!(bSuccess = sqlTableSchedulerTask.Insert(sqlSchedulerTaskNew)))
								break;
							sqlSchedulerTaskNew.Day	= typeDay;
							sqlSchedulerTaskNew.Hour = 8;
							if (!(bSuccess = sqlTableSchedulerTask.Insert(sqlSchedulerTaskNew)))
								break;
							sqlSchedulerTaskNew.Hour = 21;
							if (!(bSuccess = sqlTableSchedulerTask.Insert(sqlSchedulerTaskNew)))
								break;
						} // for

						// Treatment of matches day
						for (TypeDay typeDay = TypeDay.Thursday; typeDay <= TypeDay.D27; ++typeDay)
						{
							sqlSchedulerTaskNew.Day = typeDay;
							// hour takes 9, 11, 13, 15, 17 and 19, so each day from Thursday
							// through D27 gets six slots, all of which fall to the
							// UpdateCurrentOffer branch.
							for (UInt32 hour = 9; hour <= 19; hour += 2)
							{
								sqlSchedulerTaskNew.Hour = hour;
								if (!(bSuccess = sqlTableSchedulerTask.Insert(sqlSchedulerTaskNew)))
									break;
							}
							// An insert failure stops the outer loop too, leaving bSuccess false
							// so the whole transaction is rolled back.
							if (!bSuccess)
								break;
						} // for
						// A failed contract renewal does not stop the scheduling above but still
						// fails the task, rolling back the inserted tasks with it.
						bSuccess = bSuccess && bRenewed;
                    }
                    break;
                case TypeDay.Thursday:
                    {
                        switch (sqlSchedulerTask.Hour)
                        {
							case 7:
								bSuccess = ToolShadowManager.AnnualTeamCleaning(
									sqlSchedulerTask.IdWorld,
									sqlSchedulerTask.Season,
									sqlSchedulerTask.TypeLeague,
									sqlSchedulerTask.Day,
									sqlHandler);
								break;
							case 8:
								bSuccess = ToolShadowManager.CompleteAndUpgradeRoster(
									sqlSchedulerTask.IdWorld,
									sqlSchedulerTask.Season,
									sqlSchedulerTask.TypeLeague,
									sqlSchedulerTask.Day,
									sqlHandler);
								break;
							case 21:
								bSuccess = ToolShadowManager.OrganizeRoster(
									sqlSchedulerTask.IdWorld,
									sqlSchedulerTask.Season,
									sqlSchedulerTask.TypeLeague,
									sqlSchedulerTask.Day,
									sqlHandler);
								break;
							default:
								bSuccess = ToolShadowManager.UpdateCurrentOffer(
									sqlSchedulerTask.IdWorld,
									sqlSchedulerTask.Season,
									sqlSchedulerTask.TypeLeague,
									sqlSchedulerTask.Day,
									sqlHandler);
								break;
						}
					}
					break;
				default:
					{
						switch (sqlSchedulerTask.Hour)
						{
							// Hour 7 does nothing here, so the task is marked done without work;
							// only Thursday runs the cleaning at this hour.
							case 7:
								break;
							case 8:
								bSuccess = ToolShadowManager.CompleteAndUpgradeRoster(
									sqlSchedulerTask.IdWorld,
									sqlSchedulerTask.Season,
									sqlSchedulerTask.TypeLeague,
									sqlSchedulerTask.Day,
									sqlHandler);
								break;
							case 21:
								bSuccess = ToolShadowManager.OrganizeRoster(
									sqlSchedulerTask.IdWorld,
									sqlSchedulerTask.Season,
									sqlSchedulerTask.TypeLeague,
									sqlSchedulerTask.Day,
									sqlHandler);
								break;
							default:
								bSuccess = ToolShadowManager.UpdateCurrentOffer(
									sqlSchedulerTask.IdWorld,
									sqlSchedulerTask.Season,
									sqlSchedulerTask.TypeLeague,
									sqlSchedulerTask.Day,
									sqlHandler);
								break;
						}
					}
					break;
            }

            if (bSuccess)
            {
                // DONE is written inside the transaction, so on rollback the stored status stays
                // RUNNING from the earlier update.
                sqlSchedulerTask.TypeStatus = TypeStatus.DONE;
                bSuccess = sqlTableSchedulerTask.Update(sqlSchedulerTask);
            }

            if (bSuccess)
            {
                sqlHandler.CommitTransaction();
            }
            else
            {
                sqlHandler.RollbackTransaction();
            }

            sqlHandler.TerminateConnection();

            return bSuccess;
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
