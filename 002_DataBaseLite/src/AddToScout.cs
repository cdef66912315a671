/*
 * Inserts one team scout row into the given world's database on a thread-pool thread, then raises
 * Completed with the resulting StatusInfo and the caller's userState. DoWork saves the caller's
 * synchronization context in op, and PostCompleted later uses op to deliver the result on that
 * context.
 */
using System;
using Server.Sql.Filter;
using Server.Sql.Table;
using Server.Sql.Object;
using System.Threading;
using System.ComponentModel;
using DataBaseLite.DBConfig;
using Server.Sql;

namespace DataBaseLite
{
    public class AddToScout
    {
        AsyncOperation op;
        public event EventHandler<AddToScoutCompletedEventArgs> Completed;

        public void DoWork(SqlTeamScout sqlObject, object userState, ulong idWorld)
        {
            // Created before the work is queued, because the worker reads op as soon as the insert
            // returns.
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o =>
            { PerformWork(sqlObject, userState, idWorld); });
        }
        private void PerformWork(SqlTeamScout sqlObject, object userState, ulong idWorld)
        {
            PostCompleted(SqlQuery.Insert<SqlTableTeamScout, SqlTeamScout>(sqlObject, DBConfig.DBConfig.GetWorldParameter(idWorld)), userState);
        }
        private void PostCompleted(Server.Tool.StatusInfo result, object userState)
        {
            // PostOperationCompleted also ends op, so each DoWork call raises Completed at most
            // once.
            op.PostOperationCompleted(o => OnCompleted(new AddToScoutCompletedEventArgs((Server.Tool.StatusInfo)o, userState)), result);
        }
        protected virtual void OnCompleted(AddToScoutCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }
    }
}
