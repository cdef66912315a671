/*
 * Reads a team's budget detail on a thread-pool thread and delivers it through the Completed
 * event. DoWork creates an AsyncOperation and queues PerformWork. PerformWork opens a SQL
 * connection for the given world, fetches a BudgetDetail from Budget.Instance, and closes the
 * connection whether or not the fetch succeeds. PostCompleted sends the detail, userState and any
 * exception through that operation, so OnCompleted runs on the caller's synchronization context,
 * or on a thread-pool thread if the caller had none.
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

namespace DataBaseLite
{
    /// <summary>
    /// Class lecture d'un bilan
    /// </summary>
	public class GetBudgetDetail
    {
        #region events and handler

        /// <summary>
        /// A new operation is created on each DoWork call. PostOperationCompleted both posts the
        /// callback and ends the operation, so each operation serves one completion.
        /// </summary>
        private AsyncOperation op;

        public event EventHandler<GetBudgetDetailCompletedEventArgs> Completed;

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
            Tool.Money.BudgetDetail result = null;
            Exception error = null;
            try
            {
                sqlHandler.OpenConnection(); //Open

                result = Tool.Money.Budget.Instance.GetBudgetDetail(idTeam, sqlHandler);
            }
            catch (Exception e)
            {
                // Completed is still raised, with the error, so the caller is not left waiting.
                error = e;
            }
            finally
            {
                // Runs even when GetBudgetDetail throws, so the connection is always closed.
                sqlHandler.CloseConnection();
            }
            PostCompleted(result, userState, error);
        }

        private void PostCompleted(Tool.Money.BudgetDetail result, object userState, Exception error)
        {
            op.PostOperationCompleted((o) =>
            {
                // The detail comes back as the boxed state argument, hence the cast. It is null
                // when an exception was caught.
                OnCompleted(new GetBudgetDetailCompletedEventArgs((Tool.Money.BudgetDetail)o, userState) { Error = error });
            }, result);
        }

        protected virtual void OnCompleted(GetBudgetDetailCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }

        #endregion
    }
}
