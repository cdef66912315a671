/*
 * Inserts a transfer row into the world's database on a thread-pool thread, writing a news entry
 * first over the same open connection. A plain transfer (IsOffer false) goes straight to news and
 * insert. An offer must first pass the roster check and then the budget check. The first check
 * that fails is posted as a StatusInfo code and nothing is inserted. Every result goes back
 * through the AsyncOperation captured in DoWork, so Completed fires on the caller's context.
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
    public class InsertTransfert
    {
        public void DoWork(SqlTransfert sqlTransfert, object userState)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem((o) => { PerformWork(sqlTransfert, userState); });
        }

        public event EventHandler<InsertTransfertCompletedEventArgs> Completed;

        private void PerformWork(SqlTransfert sqlTransfert, object userState)
        {
            SqlHandler sqlHandler = new SqlHandler(DBConfig.DBConfig.GetWorldParameter(sqlTransfert.IdWorld.Value));
            sqlHandler.OpenConnection();

            // IsOffer is read through Value without a check, so it must have a value or this line
            // throws.
            if (!sqlTransfert.IsOffer.Value)
            {
                News.InsertNewsTransfer(sqlTransfert, sqlHandler);
            }

            else
            {
                // The budget check runs only when the roster check passes. Each early exit posts
                // its code and closes the connection before returning.
                if (!RosterCheck.Instance.IsTransferAllowed(0, sqlTransfert, null, sqlHandler))
                {
                    PostCompleted(new StatusInfo("TRANSFER_ERROR_ROSTER"), userState);
                    sqlHandler.CloseConnection();
                    return;
                }

                else if (!Budget.Instance.IsEnoughBudget(sqlTransfert, sqlHandler))
                {
                    PostCompleted(new StatusInfo("BUDGET_TOO_LOW"), userState);
                    sqlHandler.CloseConnection();
                    return;
                }

                News.InsertNewsTransferOffer(sqlTransfert, sqlHandler);
            }

            // Reached for plain transfers and for offers that passed both checks; it uses the same
            // handler the news step used.
            StatusInfo statusInfo = SqlQuery.Insert<SqlTableTransfert>(sqlTransfert, sqlHandler);

            sqlHandler.CloseConnection();

            PostCompleted(statusInfo, userState);
        }

        private void PostCompleted(StatusInfo result, object userState)
        {
            op.PostOperationCompleted((o) => { OnCompleted(new InsertTransfertCompletedEventArgs(o as StatusInfo, userState)); }, result);
        }

        private AsyncOperation op;

        protected virtual void OnCompleted(InsertTransfertCompletedEventArgs e)
        {
            var handler = Completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
