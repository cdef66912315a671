/*
 * Updates a transfer row on a thread-pool thread over one SqlHandler connection opened for the
 * row's world. When IsOffer is true, the roster check and then the budget check run first. The
 * first check to fail posts its StatusInfo code and stops without updating, while a non-offer is
 * updated directly. Unlike InsertTransfert, no news entry is written. The StatusInfo is posted
 * through the AsyncOperation captured in DoWork.
 */
using System;
using System.Threading;
using System.ComponentModel;

using Server.Tool;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Filter;
using Server.Sql.Join;
using DataBaseLite.DBConfig;
using Tool.NewsInsertion;
using Tool.Roster;
using Tool.Exchange;
using Tool.Money;

namespace DataBaseLite
{
    public class UpdateTransfert
    {
        private AsyncOperation op;

        public void DoWork(SqlTransfert sqlTransfert, object userState)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem((o) => { PerformWork(sqlTransfert, userState); });
        }

        public event EventHandler<UpdateTransfertCompletedEventArgs> Completed;

        private void PerformWork(SqlTransfert sqlTransfert, object userState)
        {
            SqlHandler sqlHandler = new SqlHandler(DBConfig.DBConfig.GetWorldParameter(sqlTransfert.IdWorld.Value));
            sqlHandler.OpenConnection();

            if (sqlTransfert.IsOffer.Value)
            {
                // The roster check is called with 0 and null as its first and third arguments, the
                // same as in InsertTransfert.
                if (!RosterCheck.Instance.IsTransferAllowed(0, sqlTransfert, null, sqlHandler))
                {
                    PostCompleted(new StatusInfo("TRANSFER_ERROR_ROSTER"), userState);
                    // Each early exit closes the connection before returning, as the normal path
                    // does after the update.
                    sqlHandler.CloseConnection();
                    return;
                }

                else if (!Budget.Instance.IsEnoughBudget(sqlTransfert, sqlHandler))
                {
                    PostCompleted(new StatusInfo("BUDGET_TOO_LOW"), userState);
                    sqlHandler.CloseConnection();
                    return;
                }
            }

            // Reached for non-offers and for offers that passed both checks.
            StatusInfo statusInfo = SqlQuery.Update<SqlTableTransfert>(sqlTransfert, sqlHandler);

            sqlHandler.CloseConnection();

            PostCompleted(statusInfo, userState);
        }

        private void PostCompleted(StatusInfo result, object userState)
        {
            op.PostOperationCompleted((o) => { OnCompleted(new UpdateTransfertCompletedEventArgs(o as StatusInfo, userState)); }, result);
        }

        protected virtual void OnCompleted(UpdateTransfertCompletedEventArgs e)
        {
            var handler = Completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
