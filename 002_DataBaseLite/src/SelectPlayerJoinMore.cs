/*
 * Loads players joined only with their extra data for a caller-supplied filter, on a thread-pool
 * thread, and raises Completed with the result on the context captured when DoWork ran.
 */
using DataBaseLite.DBConfig;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Join;
using Server.Sql.Object;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace DataBaseLite
{
	public class SelectPlayerJoinMore
	{
		private AsyncOperation op;

		public event EventHandler<SelectPlayerJoinMoreCompletedEventArgs> Completed;

		public void DoWork(SqlFilterPlayerJoin filter, object userState, ulong idWorld)
		{
			// op is replaced on each call, so a completion is posted through the operation of the
			// most recent DoWork.
			this.op = AsyncOperationManager.CreateOperation(null);
			ThreadPool.QueueUserWorkItem((object o) => this.PerformWork(filter, userState, idWorld), null);
		}

		private void PerformWork(SqlFilterPlayerJoin filter, object userState, ulong idWorld)
		{
			SqlTablePlayerJoin inst = new SqlTablePlayerJoin();
			inst.AddJoin<SqlJoinPlayerMore>(new SqlJoinPlayerMore());

			SqlDictionaryPlayerJoin result = SqlQuery.Select<SqlDictionaryPlayerJoin>(inst, filter, DBConfig.DBConfig.GetWorldParameter(idWorld));
			this.PostCompleted(result, userState);
		}

		private void PostCompleted(SqlDictionaryPlayerJoin result, object userState)
		{
			this.op.PostOperationCompleted(delegate(object o)
			{
				// Error is null and cancelled is false; the result is set through Result from the
				// captured variable, not from o.
				this.OnCompleted(new SelectPlayerJoinMoreCompletedEventArgs(null, false, userState)
				{
					Result = result
				});
			}, result);
		}

		protected virtual void OnCompleted(SelectPlayerJoinMoreCompletedEventArgs e)
		{
			EventHandler<SelectPlayerJoinMoreCompletedEventArgs> completed = this.Completed;
			if (completed != null)
			{
				completed(this, e);
			}
		}
	}
}
