/*
 * Deletes a player's transfer rows on a thread-pool thread. If the delete succeeds, it adds a
 * transfer-cancelled news entry built from the passed transfer. DoWork captures an AsyncOperation
 * and PerformWork does the delete and the news step. PostCompleted sends the StatusInfo back so
 * Completed fires on the caller's context.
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
    public class RemoveTransfertWish
    {
        public void DoWork(SqlTransfert sqlTransfert, object userState)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem((o) => { PerformWork(sqlTransfert, userState); });
        }

        public event EventHandler<RemoveTransfertWishCompletedEventArgs> Completed;

        private void PerformWork(SqlTransfert sqlTransfert, object userState)
        {
            // The filter carries only IdPlayer, unlike DeleteTransfertDecline, which passes the
            // transfer object itself to Delete.
            SqlFilterTransfert sqlFilterTransfert = new SqlFilterTransfert { IdPlayer = sqlTransfert.IdPlayer };

            StatusInfo statusInfo = SqlQuery.Delete<SqlTableTransfert>(sqlFilterTransfert, DBConfig.DBConfig.GetWorldParameter(sqlTransfert.IdWorld.Value));

            // No news is written when the delete reports failure, but the failing StatusInfo is
            // still posted to Completed.
            if (statusInfo.Status)
            {
                News.InsertNewsTransferCancelled(sqlTransfert, DBConfig.DBConfig.GetWorldParameter(sqlTransfert.IdWorld.Value));
            }

            PostCompleted(statusInfo, userState);
        }

        private void PostCompleted(StatusInfo result, object userState)
        {
            op.PostOperationCompleted((o) => { OnCompleted(new RemoveTransfertWishCompletedEventArgs(o as StatusInfo, userState)); }, result);
        }

        private AsyncOperation op;

        protected virtual void OnCompleted(RemoveTransfertWishCompletedEventArgs e)
        {
            var handler = Completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
