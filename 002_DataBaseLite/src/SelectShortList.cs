/*
 * Fetches a team short list matching a caller-built filter on a thread-pool thread, then raises
 * Completed with the resulting SqlDictionaryTeamShortList. DoWork creates an AsyncOperation and
 * queues PerformWork, which runs SqlQuery.Select with the world's connection parameters.
 * PostCompleted passes the dictionary and userState back through that operation to OnCompleted.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using DataBaseLite.DBConfig;

namespace DataBaseLite
{
    public class SelectShortList
    {
        #region events and handler

        private AsyncOperation op;
        public event EventHandler<SelectShortListCompletedEventArgs> Completed;

        public void DoWork(SqlFilterTeamShortList sqlFilter, object userState, ulong idWorld)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem((o) =>
                {
                    PerformWork(sqlFilter, userState, idWorld);
                });
        }

        private void PerformWork(SqlFilterTeamShortList sqlFilter, object userState, ulong idWorld)
        {
            // No SqlHandler is opened here. SqlQuery.Select receives the world parameters
            // directly, and the filter is used exactly as the caller built it.
            var result = SqlQuery.Select<SqlTableTeamShortList, SqlDictionaryTeamShortList>
                (sqlFilter, DBConfig.DBConfig.GetWorldParameter(idWorld));

            PostCompleted(result, userState);
        }

        private void PostCompleted(SqlDictionaryTeamShortList result, object userState)
        {
            op.PostOperationCompleted((o) =>
            {
                OnCompleted(new SelectShortListCompletedEventArgs((SqlDictionaryTeamShortList)o, userState));
            }, result);
        }

        protected virtual void OnCompleted(SelectShortListCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }

        #endregion
    }
}
