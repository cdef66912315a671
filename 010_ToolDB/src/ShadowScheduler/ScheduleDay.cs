/*
 * Creates and runs the end-of-day scheduler tasks for one world, season and league. InitTask
 * inserts a single planned seed task for Monday at hour 2 through a handler supplied by the
 * caller. HandleTask opens its own connection and marks the task as running. Inside a transaction
 * it either expands the seed into one hour-24 task per day or runs ToolDay.EndDay for an hour-24
 * task. It then marks the task done and commits, or rolls back on any failure.
 */
using System;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using SqlTableSchedulerTask = Server.Sql.Table.SqlTableSchedulerTask;
using ToolDB.Tools;

namespace ShadowScheduler {
  internal class ScheduleDay {
    /// <summary>
    /// Returns the result of the insert; the caller owns the handler and its connection.
    /// </summary>
    public bool InitTask(ulong idWorld, UInt32 season, TypeLeague typeLeague
                       , SqlHandler sqlHandler) {
      var sqlOjbect = new SqlTableSchedulerTask(sqlHandler);
      var sqlSchedulerTask = new SqlSchedulerTask {TypeTask = TypeTask.END_DAY
                                               ,IdWorld = idWorld
                                               ,Season  = season
                                               ,TypeStatus = TypeStatus.PLANNED
                                               ,DateEnd = DateTime.Now
                                               ,TypeLeague = typeLeague
                                               ,Day = TypeDay.Monday
                                               ,Hour = 2
      };
      var result = sqlOjbect.Insert(sqlSchedulerTask);
      return result;
    }

    public bool HandleTask(SqlSchedulerTask sqlSchedulerTask) {
      // This method builds its own connection from Program's parameters, so each exit path below
      // must terminate it.
      var sqlHandler = new SqlHandler(Program.SqlConnectionParameters);
      var sqlTable   = new SqlTableSchedulerTask(sqlHandler);
      sqlHandler.OpenConnection();
      // The running status and a DateEnd one minute ahead are saved before StartTransaction is
      // called.
      sqlSchedulerTask.TypeStatus = TypeStatus.RUNNING;
      sqlSchedulerTask.DateEnd = DateTime.Now.AddMinutes(1);
      // If the task cannot be marked as running, it returns false without creating or running
      // anything.
      if (!sqlTable.Update(sqlSchedulerTask)) {
        sqlHandler.TerminateConnection();
        return false;
      }
      try
      {
      sqlHandler.StartTransaction();
      // Starting at true means a task that is neither the seed nor hour 24, such as Tuesday at
      // hour 2, skips both branches but is still marked DONE.
      bool result = true;

      // A Monday task whose hour is not 24 is the seed: it expands into one hour-24 task per day
      // from Monday through D27, and the first failed insert stops the loop.
      if (sqlSchedulerTask.Day == TypeDay.Monday && sqlSchedulerTask.Hour != 24) {
        Program.Logger.LogInfo(sqlSchedulerTask.IdWorld+":End Day schedule ...");
        // The bound is inclusive, so D27 itself also gets a task.
        for (TypeDay typeDay = TypeDay.Monday; typeDay <= TypeDay.D27; typeDay++) {
          var schedulerTask = new SqlSchedulerTask {TypeTask = TypeTask.END_DAY
                                                   ,IdWorld = sqlSchedulerTask.IdWorld
                                                   ,Season  = sqlSchedulerTask.Season
                                                   ,TypeStatus = TypeStatus.PLANNED
                                                   ,DateEnd = DateTime.Now
                                                   ,TypeLeague = sqlSchedulerTask.TypeLeague
                                                   ,Hour = 24
                                                   ,Day = typeDay
          };
          result = sqlTable.Insert(schedulerTask);
          if (!result) {
            break;
          }
        }
      }
      // Hour-24 tasks, including the Monday one the seed creates, pass the same handler to EndDay
      // so its writes fall inside this transaction.
      if (sqlSchedulerTask.Hour == 24) {
        Program.Logger.LogInfo(sqlSchedulerTask.IdWorld+":End Day ...");
        result = ToolDay.EndDay(sqlSchedulerTask.IdWorld, sqlSchedulerTask.TypeLeague
                              , sqlSchedulerTask.Day, (ushort)(sqlSchedulerTask.Season)
                              , sqlHandler);
      }
      if (result) {
        Program.Logger.LogInfo(sqlSchedulerTask.IdWorld+":... End Day Ok ");
      } else {
        Program.Logger.LogError(sqlSchedulerTask.IdWorld+":...End Day Failed ");
      }
      // The DONE update is inside the transaction, so it is committed or rolled back together with
      // the inserts or the EndDay work.
      if (result) {
        sqlSchedulerTask.TypeStatus = TypeStatus.DONE;
        result = sqlTable.Update(sqlSchedulerTask);
      }
      // A false from any insert, EndDay or the DONE update rolls back everything done since
      // StartTransaction.
      if (result) {
        sqlHandler.CommitTransaction();
      } else {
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
