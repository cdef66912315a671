/*
 * Runs a team's budget purchase on a thread-pool thread and reports the outcome through the
 * Completed event. DoWork creates an AsyncOperation and queues PerformWork. PerformWork opens a
 * SQL connection for the given world, asks Budget.Instance.BuyBudget for a StatusInfo and closes
 * the connection. PostCompleted then sends the StatusInfo, the caller's userState and any caught
 * exception back through that operation, where OnCompleted raises the event.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.Threading;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using DataBaseLite.DBConfig;
using Tool.Money;
using Server.Tool;

namespace DataBaseLite
{
	public class BuyBudget
    {
        #region events and handler

        /// <summary>
        /// DoWork sets this before queueing the work item, so PerformWork can always post through
        /// it. It captures the caller's SynchronizationContext.
        /// </summary>
        private AsyncOperation op;

        public event EventHandler<BuyBudgetCompletedEventArgs> Completed;

        public void DoWork(uint idTeam, object userState, ulong idWorld)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem((o) =>
            {
                PerformWork(idTeam, userState, idWorld);
            });
        }

        private void PerformWork(uint idTeam, object userState, ulong idWorld)
        {
            Server.Sql.SqlHandler sqlHandler = new Server.Sql.SqlHandler(DBConfig.DBConfig.GetWorldParameter(idWorld));
            StatusInfo result = null;
            Exception error = null;
            try
            {
                sqlHandler.OpenConnection(); //Open

                // If this throws, result stays null and the event args carry Error instead.
                result = Tool.Money.Budget.Instance.BuyBudget(idTeam, sqlHandler);
            }
            catch (Exception e)
            {
                // Completed is still raised, with the error, so the caller is not left waiting.
                error = e;
            }
            finally
            {
                // Runs even when BuyBudget throws, so the connection is always closed.
                sqlHandler.CloseConnection();
            }
            PostCompleted(result, userState, error);
        }

        private void PostCompleted(StatusInfo result, object userState, Exception error)
        {
            op.PostOperationCompleted((o) =>
            {
                OnCompleted(new BuyBudgetCompletedEventArgs((StatusInfo)o, userState) { Error = error });
            }, result);
        }

        protected virtual void OnCompleted(BuyBudgetCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }

        #endregion
    }
}
