/*
 * Deletes the team-scout rows that match a filter in one world's database without blocking the
 * caller. DoWork creates a tracked operation and queues PerformWork on the thread pool.
 * PerformWork runs the delete and hands its StatusInfo to PostCompleted, which raises Completed on
 * the context captured when DoWork ran.
 */
using System;
using System.ComponentModel;
using System.Threading;

using Server.Sql;
using Server.Tool;
using Server.Sql.Table;
using Server.Sql.Object;
using Server.Sql.Filter;

namespace DataBaseLite
{
    public class RemoveFromScout
    {
        #region CREATE_ASYNC
        public RemoveFromScout() { }
        #endregion

        #region ASYNC
		/// <summary>
		/// Set again by every DoWork call and read when the work finishes, so an instance should
		/// run one call at a time.
		/// </summary>
		AsyncOperation op;

        //***********************************************
		//Events
        //***********************************************
		
		public event EventHandler<RemoveFromScoutCompletedEventArgs> Completed;
        protected virtual void OnCompleted(RemoveFromScoutCompletedEventArgs e)
		{
            // With no subscriber the result is dropped, because nothing else keeps it.
            if (Completed != null)
				Completed(this, e);
		}

        //***********************************************
		//Functions
        //***********************************************

		public void DoWork(SqlFilterTeamScout sqlFilter, object userState, ulong idWorld)
		{
			op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => PerformWork(sqlFilter, userState, idWorld));
		}
        private void PerformWork(SqlFilterTeamScout sqlFilter, object userState, ulong idWorld)
		{
            StatusInfo result = SqlQuery.Delete<SqlTableTeamScout>(sqlFilter, DBConfig.DBConfig.GetWorldParameter(idWorld));

            PostCompleted(result, userState);
		}

        private void PostCompleted(StatusInfo result, object userState)
		{
            // PostOperationCompleted runs the callback on the captured context and ends op;
            // userState is passed through so the caller can match the event to its request.
            op.PostOperationCompleted(o => OnCompleted(new RemoveFromScoutCompletedEventArgs((StatusInfo)o, userState)), result);
		}

        #endregion
    }
}
