/*
 * Deletes one transfer row on a thread-pool thread. If the delete reports success, it then adds a
 * transfer-declined news entry for the same world. DoWork captures an AsyncOperation and queues
 * PerformWork, which runs the delete and the news step. PostCompleted then sends the StatusInfo
 * back through that operation, so Completed fires on the caller's synchronization context.
 */
using System;
using System.Threading;
using System.ComponentModel;

using Server.Tool;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Filter;
using DataBaseLite.DBConfig;

using Tool.NewsInsertion;

namespace DataBaseLite
{
    public class DeleteTransfertDecline
    {
        public void DoWork(SqlTransfert sqlTransfert, object userState)
        {
            // Created on the calling thread before the work is queued, so the completion is posted
            // to that thread's context. PostCompleted reads this field later, so a second DoWork
            // before completion replaces it.
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem((o) => { PerformWork(sqlTransfert, userState); });
        }

        public event EventHandler<DeleteTransfertDeclineCompletedEventArgs> Completed;

        private void PerformWork(SqlTransfert sqlTransfert, object userState)
        {
            StatusInfo statusInfo = SqlQuery.Delete<SqlTableTransfert, SqlTransfert>(sqlTransfert, DBConfig.DBConfig.GetWorldParameter(sqlTransfert.IdWorld.Value));

            if (statusInfo.Status)
            {
                News.InsertNewsTransferDeclined(sqlTransfert, DBConfig.DBConfig.GetWorldParameter(sqlTransfert.IdWorld.Value));
            }

            PostCompleted(statusInfo, userState);
        }

        private void PostCompleted(StatusInfo result, object userState)
        {
            op.PostOperationCompleted((o) => { OnCompleted(new DeleteTransfertDeclineCompletedEventArgs(o as StatusInfo, userState)); }, result);
        }

        private AsyncOperation op;

        protected virtual void OnCompleted(DeleteTransfertDeclineCompletedEventArgs e)
        {
            var handler = Completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
