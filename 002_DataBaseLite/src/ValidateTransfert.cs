/*
 * Runs the transfer validation from Transfert.Instance for one transfer on a thread-pool thread.
 * The resulting StatusInfo is posted to Completed on the caller's context.
 */
using System;
using System.Threading;
using System.ComponentModel;

using Server.Tool;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Filter;
using Tool.Exchange;
using DataBaseLite.DBConfig;

namespace DataBaseLite
{
    public class ValidateTransfert
    {
        public void DoWork(SqlTransfert sqlTransfert, object userState)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem((o) => { PerformWork(sqlTransfert, userState); });
        }

        public event EventHandler<ValidateTransfertCompletedEventArgs> Completed;

        private void PerformWork(SqlTransfert sqlTransfert, object userState)
        {
            // A new handler is built for the transfer's world and passed in without being opened
            // or closed here, so connection handling is left to ValidateTransfert on
            // Transfert.Instance.
            PostCompleted(Transfert.Instance.ValidateTransfert(DBConfig.DBConfig.NewSqlHandler(sqlTransfert.IdWorld.Value), sqlTransfert), userState);
        }

        private void PostCompleted(StatusInfo result, object userState)
        {
            // The status is posted as the operation state and cast back with as before the event
            // args are built.
            op.PostOperationCompleted((o) => { OnCompleted(new ValidateTransfertCompletedEventArgs(o as StatusInfo, userState)); }, result);
        }

        private AsyncOperation op;

        protected virtual void OnCompleted(ValidateTransfertCompletedEventArgs e)
        {
            var handler = Completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
