/*
 * Writes a defensive game-plan row for one world on a thread-pool thread and raises Completed with
 * the StatusInfo that the update returns. DoWork captures the caller's context in op, PerformWork
 * runs SqlQuery.Update, and PostCompleted posts the status through op to OnCompleted.
 */
namespace DataBaseLite
{
    using DataBaseLite.DBConfig;
    using Server.Sql;
    using Server.Sql.Filter;
    using Server.Sql.Object;
    using Server.Sql.Table;
    using Server.Tool;
    using System;
    using System.ComponentModel;
    using System.Threading;

    public class UpdateGamePlanDefensive
    {
        private AsyncOperation op;
        public event EventHandler<UpdateGamePlanDefensiveCompletedEventArgs> Completed;
        public void DoWork(SqlGamePlanDefensive gamePlan, object userState, ulong idWorld)
        {
            // Created before queuing so completion returns to the caller's synchronization
            // context.
            this.op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => this.PerformWork(gamePlan, userState, idWorld));
        }

        private void PerformWork(SqlGamePlanDefensive gamePlan, object userState, ulong idWorld)
        {
            // The StatusInfo from Update is handed to PostCompleted unchanged, so handlers read
            // success or failure from it.
            this.PostCompleted(SqlQuery.Update<SqlTableGamePlanDefensive, SqlGamePlanDefensive>(gamePlan, DBConfig.DBConfig.GetWorldParameter(idWorld)), userState);
        }
        private void PostCompleted(StatusInfo result, object userState)
        {
            // The status is cast back from post state; the callback runs on the captured context
            // and ends op.
            this.op.PostOperationCompleted(o => this.OnCompleted(new UpdateGamePlanDefensiveCompletedEventArgs((StatusInfo)o, userState)), result);
        }

        protected virtual void OnCompleted(UpdateGamePlanDefensiveCompletedEventArgs e)
        {
            if (this.Completed != null)
                this.Completed(this, e);
        }
    }
}
