/*
 * Selects the transfer rows matching a filter, on a thread-pool thread, in the world named by the
 * filter's IdWorld. Completed is then raised with the resulting dictionary on the caller's
 * context.
 */
using System;
using System.Linq;
using System.Threading;
using System.ComponentModel;

using Server.Tool;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Filter;
using DataBaseLite.DBConfig;

namespace DataBaseLite
{
    public class SelectTransfert
    {
        public void DoWork(SqlFilterTransfert filter, object userState)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem((o) => { PerformWork(filter, userState); });
        }

        public event EventHandler<SelectTransfertCompletedEventArgs> Completed;

        private void PerformWork(SqlFilterTransfert filter, object userState)
        {
            // IdWorld on the filter must have a value, because it selects which world's database
            // parameters GetWorldParameter returns for the query.
            PostCompleted(
                SqlQuery.Select<SqlTableTransfert, SqlDictionaryTransfert>(filter, DBConfig.DBConfig.GetWorldParameter(filter.IdWorld.Value)),
                userState);
        }

        private void PostCompleted(SqlDictionaryTransfert result, object userState)
        {
            // The posted state is cast back with as, so a null result reaches the handler as null.
            op.PostOperationCompleted((o) => { OnCompleted(new SelectTransfertCompletedEventArgs(o as SqlDictionaryTransfert, userState)); }, result);
        }

        private AsyncOperation op;

        protected virtual void OnCompleted(SelectTransfertCompletedEventArgs e)
        {
            var handler = Completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
