/*
 * Reads the player-order rows that match a filter from one world's database without blocking the
 * caller. DoWork queues PerformWork on the thread pool. PostCompleted hands the resulting
 * SqlDictionaryInfoPlayerOrder to Completed on the context captured when DoWork created op.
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
    public class SelectInfoPlayerOrder
    {
        #region CREATE_ASYNC
        public SelectInfoPlayerOrder() { }
        #endregion

        #region ASYNC
		AsyncOperation op;

        //***********************************************
		//Events
        //***********************************************
		
		public event EventHandler<SelectInfoPlayerOrderCompletedEventArgs> Completed;
        protected virtual void OnCompleted(SelectInfoPlayerOrderCompletedEventArgs e)
		{
            // With no subscriber the result is discarded, because nothing else keeps it.
            if (Completed != null)
				Completed(this, e);
		}

        //***********************************************
		//Functions
        //***********************************************

		public void DoWork(SqlFilterInfoPlayerOrder sqlFilter, object userState, ulong idWorld)
		{
			op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => PerformWork(sqlFilter, userState, idWorld));
		}
        private void PerformWork(SqlFilterInfoPlayerOrder sqlFilter, object userState, ulong idWorld)
		{
            SqlDictionaryInfoPlayerOrder result =
                SqlQuery.Select<SqlTableInfoPlayerOrder, SqlDictionaryInfoPlayerOrder>(sqlFilter, DBConfig.DBConfig.GetWorldParameter(idWorld));

            PostCompleted(result, userState);
        }

        private void PostCompleted(SqlDictionaryInfoPlayerOrder result, object userState)
		{
            // PerformWork has no catch, so if the select throws, this is never reached and
            // Completed is not raised.
            op.PostOperationCompleted(o => OnCompleted(new SelectInfoPlayerOrderCompletedEventArgs((SqlDictionaryInfoPlayerOrder)o, userState)), result);
		}

        #endregion
    }
}
