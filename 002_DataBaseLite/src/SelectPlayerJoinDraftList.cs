/*
 * Loads players joined with their extra data and draft list entries for a caller-supplied filter,
 * on a thread-pool thread. It then raises Completed with the result on the caller's context.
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
	public class SelectPlayerJoinDraftList
	{
		private AsyncOperation op;

		public event EventHandler<SelectPlayerJoinDraftListCompletedEventArgs> Completed;

		public void DoWork(SqlFilterPlayerJoin filter, object userState, ulong idWorld)
		{
			this.op = AsyncOperationManager.CreateOperation(null);
			ThreadPool.QueueUserWorkItem((object o) => this.PerformWork(filter, userState, idWorld), null);
		}

		private void PerformWork(SqlFilterPlayerJoin filter, object userState, ulong idWorld)
		{
			SqlTablePlayerJoin inst = new SqlTablePlayerJoin();
			// Each join widens the single player select; the joins added here decide which related
			// rows come back in each SqlDictionaryPlayerJoin entry.
			inst.AddJoin<SqlJoinPlayerMore>(new SqlJoinPlayerMore());
			inst.AddJoin<SqlJoinPlayerDraftList>(new SqlJoinPlayerDraftList());
			SqlDictionaryPlayerJoin result = SqlQuery.Select<SqlDictionaryPlayerJoin>(inst, filter, DBConfig.DBConfig.GetWorldParameter(idWorld));
			this.PostCompleted(result, userState);
		}

		private void PostCompleted(SqlDictionaryPlayerJoin result, object userState)
		{
			this.op.PostOperationCompleted(delegate(object o)
			{
				// The args get a null error and no cancellation. The result is set through the
				// Result property from the captured variable, not from the posted argument o.
				this.OnCompleted(new SelectPlayerJoinDraftListCompletedEventArgs(null, false, userState)
				{
					Result = result
				});
			}, result);
		}

		protected virtual void OnCompleted(SelectPlayerJoinDraftListCompletedEventArgs e)
		{
			EventHandler<SelectPlayerJoinDraftListCompletedEventArgs> completed = this.Completed;
			if (completed != null)
			{
				completed(this, e);
			}
		}
	}
}
