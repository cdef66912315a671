/*
 * Reads the favorite-player rows that match a filter from one world's database, off the caller's
 * thread. DoWork captures the current context in op and queues PerformWork. PostCompleted sends
 * the resulting SqlDictionaryInfoPlayerFavorite back to that context and raises Completed there.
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
    public class SelectInfoPlayerFavorite
    {
        #region CREATE_ASYNC
        public SelectInfoPlayerFavorite() { }
        #endregion

        #region ASYNC
		/// <summary>
		/// Set again by each DoWork call and read by PostCompleted, so overlapping calls on one
		/// instance would post through the last one set.
		/// </summary>
		AsyncOperation op;

        //***********************************************
		//Events
        //***********************************************
		
		public event EventHandler<SelectInfoPlayerFavoriteCompletedEventArgs> Completed;
        protected virtual void OnCompleted(SelectInfoPlayerFavoriteCompletedEventArgs e)
		{
            if (Completed != null)
				Completed(this, e);
		}

        //***********************************************
		//Functions
        //***********************************************

		public void DoWork(SqlFilterInfoPlayerFavorite sqlFilter, object userState, ulong idWorld)
		{
			op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => PerformWork(sqlFilter, userState, idWorld));
		}
        private void PerformWork(SqlFilterInfoPlayerFavorite filter, object userState, ulong idWorld)
		{
            SqlDictionaryInfoPlayerFavorite result =
                SqlQuery.Select<SqlTableInfoPlayerFavorite, SqlDictionaryInfoPlayerFavorite>(filter, DBConfig.DBConfig.GetWorldParameter(idWorld));

            PostCompleted(result, userState);
        }

        private void PostCompleted(SqlDictionaryInfoPlayerFavorite result, object userState)
		{
            // The result travels as the posted state object and is cast back inside the callback;
            // userState passes through unchanged so the caller can match the event to its request.
            op.PostOperationCompleted(o => OnCompleted(new SelectInfoPlayerFavoriteCompletedEventArgs((SqlDictionaryInfoPlayerFavorite)o, userState)), result);
		}

        #endregion
    }
}
