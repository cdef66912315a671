/*
 * Reads the transaction rows that match a filter, off the caller's thread. DoWork queues
 * PerformWork, which selects through a new SqlTableTransaction. PostCompleted raises Completed
 * with the SqlDictionaryTransaction on the context captured by DoWork.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;

using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Table;
using Server.Sql.Object;

namespace DataBaseLite
{
    public class SelectTransaction
    {
        #region CREATE_ASYNC
        public SelectTransaction() { }
        #endregion

        #region ASYNC
		AsyncOperation op;

        //***********************************************
		//Events
        //***********************************************
		
		public event EventHandler<SelectTransactionCompletedEventArgs> Completed;
        protected virtual void OnCompleted(SelectTransactionCompletedEventArgs e)
		{
            if (Completed != null)
				Completed(this, e);
		}

        //***********************************************
		//Functions
        //***********************************************

		public void DoWork(SqlFilterTransaction sqlFilter, object userState)
		{
			op = AsyncOperationManager.CreateOperation(null);
            // No world id is passed in; PerformWork takes it from the filter.
            ThreadPool.QueueUserWorkItem(o => PerformWork(sqlFilter, userState));
		}
        private void PerformWork(SqlFilterTransaction sqlFilter, object userState)
		{
            SqlTableTransaction table = new SqlTableTransaction();

            SqlDictionaryTransaction result =
                SqlQuery.Select<SqlDictionaryTransaction>(table, sqlFilter, DBConfig.DBConfig.GetWorldParameter((ulong)sqlFilter.IdWorld.Value));

            PostCompleted(result, userState);
        }

        private void PostCompleted(SqlDictionaryTransaction result, object userState)
		{
            // The result is posted as the state object and cast back in the callback, and
            // userState comes back unchanged.
            op.PostOperationCompleted(o => OnCompleted(new SelectTransactionCompletedEventArgs((SqlDictionaryTransaction)o, userState)), result);
		}

        #endregion
    }
}
