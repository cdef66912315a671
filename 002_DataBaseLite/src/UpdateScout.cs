/*
 * Writes one team-scout object back to one world's database without blocking the caller. DoWork
 * records the calling context in op and queues PerformWork. PostCompleted delivers the StatusInfo
 * from the update through Completed on that context.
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
    public class UpdateScout
    {
        #region CREATE_ASYNC
        public UpdateScout() { }
        #endregion

        #region ASYNC
		/// <summary>
		/// Replaced by every DoWork call and read when the update finishes, so an instance should
		/// run one call at a time.
		/// </summary>
		AsyncOperation op;

        //***********************************************
		//Events
        //***********************************************
		
		public event EventHandler<UpdateScoutCompletedEventArgs> Completed;
        protected virtual void OnCompleted(UpdateScoutCompletedEventArgs e)
		{
            if (Completed != null)
				Completed(this, e);
		}

        //***********************************************
		//Functions
        //***********************************************

		public void DoWork(SqlTeamScout sqlObject, object userState, ulong idWorld)
		{
			op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => PerformWork(sqlObject, userState, idWorld));
		}
        private void PerformWork(SqlTeamScout sqlObject, object userState, ulong idWorld)
		{
            // One update using idWorld's parameters, with no transaction opened here; its
            // StatusInfo is passed on as it is, whether the update succeeded or failed.
            StatusInfo result = SqlQuery.Update<SqlTableTeamScout, SqlTeamScout>(sqlObject, DBConfig.DBConfig.GetWorldParameter(idWorld));

            PostCompleted(result, userState);
		}

        private void PostCompleted(StatusInfo result, object userState)
		{
            // PostOperationCompleted ends op, so it is used once per DoWork call.
            op.PostOperationCompleted(o => OnCompleted(new UpdateScoutCompletedEventArgs((StatusInfo)o, userState)), result);
		}

        #endregion
    }
}
