/*
 * Runs a contract query for the given filter on a thread-pool thread and raises Completed with the
 * resulting dictionary on the context captured by DoWork.
 */
using DataBaseLite.DBConfig;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace DataBaseLite
{
	public class SelectContract
	{
		private AsyncOperation op;

		public event EventHandler<SelectContractCompletedEventArgs> Completed;

		public void DoWork(SqlFilterContract filter, object userState)
		{
			this.op = AsyncOperationManager.CreateOperation(null);
			ThreadPool.QueueUserWorkItem((object o) => this.PerformWork(filter, userState), null);
		}

		private void PerformWork(SqlFilterContract filter, object userState)
		{
			// The filter also picks which world's connection parameters are used, so its IdWorld
			// must name the world to query.
			SqlDictionaryContract contract = Server.Sql.SqlQuery.Select<SqlTableContract, SqlDictionaryContract>(filter, DBConfig.DBConfig.GetWorldParameter((ulong)filter.IdWorld));
			this.PostCompleted(contract, userState);
		}

		private void PostCompleted(SqlDictionaryContract result, object userState)
		{
			this.op.PostOperationCompleted(delegate(object o)
			{
				this.OnCompleted(new SelectContractCompletedEventArgs((SqlDictionaryContract)o, userState));
			}, result);
		}

		protected virtual void OnCompleted(SelectContractCompletedEventArgs e)
		{
			// The event is copied to a local first, so a handler removed on another thread between
			// the check and the call cannot cause a null invocation.
			EventHandler<SelectContractCompletedEventArgs> completed = this.Completed;
			if (completed != null)
			{
				completed(this, e);
			}
		}
	}
}
