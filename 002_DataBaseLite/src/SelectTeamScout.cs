/*
 * Selects a world's team scout rows that match a filter on a thread-pool thread. It then raises
 * Completed with the SqlDictionaryTeamScout on the context saved by DoWork. The world comes from
 * the idWorld argument, not from the filter.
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
    public class SelectTeamScout
    {
        AsyncOperation op;
        public event EventHandler<SelectTeamScoutCompletedEventArgs> Completed;

        public void DoWork(SqlFilterTeamScout filter, object userState, ulong idWorld)
        {
            // Set before the work is queued, because PerformWork may finish and post its result
            // right after QueueUserWorkItem returns.
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o =>
            { PerformWork(filter, userState, idWorld); });
        }
        private void PerformWork(SqlFilterTeamScout filter, object userState, ulong idWorld)
        {
            SqlDictionaryTeamScout dicTeamScout = SqlQuery.Select<SqlTableTeamScout, SqlDictionaryTeamScout>(filter, DBConfig.DBConfig.GetWorldParameter(idWorld));
            PostCompleted(dicTeamScout, userState);
           
        }
        private void PostCompleted(SqlDictionaryTeamScout result, object userState)
        {
            op.PostOperationCompleted(o => OnCompleted(new SelectTeamScoutCompletedEventArgs((SqlDictionaryTeamScout)o, userState)), result);
        }
        protected virtual void OnCompleted(SelectTeamScoutCompletedEventArgs e)
        {
            // Handlers run only when something has subscribed; with no subscribers, the result is
            // dropped.
            if (Completed != null)
                Completed(this, e);
        }
    }
}
