/*
 * Runs a background check over every world listed in the common database and removes the address
 * of the first world whose own database yields no manager row. DoWork captures an AsyncOperation
 * for the caller's synchronization context and queues PerformWork on the thread pool. PerformWork
 * then posts the Completed event back through that operation, so handlers run on the caller's
 * context rather than on the worker thread.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.ServiceModel;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Filter;
using Server.Sql.Tool.Stat;
using DataBaseLite.DBConfig;
using DataBaseLite.Handler;

namespace DataBaseLite
{
    public class CheckWorld
    {
        /// <summary>
        /// Set by DoWork before the work is queued; PostCompleted relies on it, so PerformWork must
        /// not run without DoWork.
        /// </summary>
        private AsyncOperation op;

        public event EventHandler<CreateWorldCompletedEventArgs> Completed;

        public void DoWork()
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => { this.PerformWork(); });
        }

        private void PerformWork()
        {
            SqlDictionaryWorldAddress ldWorlds = SqlQuery.Select<SqlTableWorldAddress, SqlDictionaryWorldAddress>(new SqlFilter(), DBConfig.DBConfig.ConnectionParametersCommon);
            ulong result = 0;

            foreach (var item in ldWorlds.Data.Values)
            {
                SqlManager manager = SqlQuery.SelectUnique<SqlManager, SqlTableManager>(new SqlFilterManager(), DBConfig.DBConfig.GetWorldParameter(item));
                if (manager == null)
                {
                    SqlQuery.Delete<SqlTableWorldAddress>(ldWorlds.Data[item.Id], DBConfig.DBConfig.ConnectionParametersCommon);
                    break;
                }
            }

            // Advanced Completion Pattern.
            PostCompleted(result);
        }

        private void PostCompleted(ulong result)
        {
            op.PostOperationCompleted(o => OnCompleted(new CreateWorldCompletedEventArgs(null, false, null) { Result = result }), result);
        }

        protected virtual void OnCompleted(CreateWorldCompletedEventArgs e)
        {
            if (this.Completed != null)
                this.Completed(this, e);
        }
    }
}
