/*
 * Reads the current-info rows for one world on a thread-pool thread and hands them to Completed on
 * the caller's context. Unlike the other workers here, PerformWork catches any exception from
 * setting the world parameter or running the select. That exception is passed as the event's
 * Error, and the result stays null.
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
using Server.Sql.Join;
using DataBaseLite.DBConfig;
using DataBaseLite.Handler;

namespace DataBaseLite
{
    public class SelectInfoCurrent
    {
        private AsyncOperation op;

        public void DoWork(SqlFilterInfoCurrent filter, object userState)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem((o) => { PerformWork(filter, userState); });
        }

        public event EventHandler<SelectInfoCurrentCompletedEventArgs> Completed;

        private void PerformWork(SqlFilterInfoCurrent filter, object userState)
        {
            SqlDictionaryInfoCurrent result = null;
            Exception error = null;
            try
            {
                // The world parameter is set on MultiBase before the select runs. IdWorld is cast
                // to uint for this call, while GetWorldParameter below receives it uncast.
                MultiBase.Instance.SetWorldParameter((uint)filter.IdWorld.Value);

                // IdWorld must have a value; an empty nullable throws here and is reported as the
                // completion's Error.
                result = SqlQuery.Select<SqlTableInfoCurrent, SqlDictionaryInfoCurrent>(filter, DBConfig.DBConfig.GetWorldParameter(filter.IdWorld.Value));
            }
            catch (Exception e)
            {
                error = e;
            }
            PostCompleted(result, userState, error);
        }

        private void PostCompleted(SqlDictionaryInfoCurrent result, object userState, Exception error)
        {
            // The error is captured by the lambda, while the result travels as the posted state
            // and is cast back with as. A null result after a failure therefore reaches the
            // handler as null.
            op.PostOperationCompleted((o) => { OnCompleted(new SelectInfoCurrentCompletedEventArgs(o as SqlDictionaryInfoCurrent, userState) { Error = error }); }, result);
        }

        protected virtual void OnCompleted(SelectInfoCurrentCompletedEventArgs e)
        {
            var handler = Completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
