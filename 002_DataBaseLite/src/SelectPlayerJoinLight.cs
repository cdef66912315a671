/*
 * Loads players joined with contract, transfer, extra, group, injury and suspension data for a
 * filter, on a thread-pool thread. It then raises Completed with the dictionary on the caller's
 * synchronization context.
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
	public class SelectPlayerJoinLight
	{
		private AsyncOperation op;

		public event EventHandler<SelectPlayerJoinLightCompletedEventArgs> Completed;

		public void DoWork(SqlFilterPlayerJoin filter, object userState, ulong idWorld)
		{
			this.op = AsyncOperationManager.CreateOperation(null);
			ThreadPool.QueueUserWorkItem((object o) => this.PerformWork(filter, userState, idWorld), null);
		}

		private void PerformWork(SqlFilterPlayerJoin filter, object userState, ulong idWorld)
		{
			SqlTablePlayerJoin inst = new SqlTablePlayerJoin();
			// All six joins go into one query, so each player comes back with all these related
			// rows at once; the contract join is built with its constructor flag set to true.
			inst.AddJoin<SqlJoinContract>(new SqlJoinContract(true));
			inst.AddJoin<SqlJoinTransfer>(new SqlJoinTransfer());
			inst.AddJoin<SqlJoinPlayerMore>(new SqlJoinPlayerMore());
			inst.AddJoin<SqlJoinPlayerGroup>(new SqlJoinPlayerGroup());
			inst.AddJoin<SqlJoinPlayerInjury>(new SqlJoinPlayerInjury());
			inst.AddJoin<SqlJoinPlayerSuspension>(new SqlJoinPlayerSuspension());
			SqlDictionaryPlayerJoin result = SqlQuery.Select<SqlDictionaryPlayerJoin>(inst, filter, DBConfig.DBConfig.GetWorldParameter(idWorld));
			this.PostCompleted(result, userState);
		}

		private void PostCompleted(SqlDictionaryPlayerJoin result, object userState)
		{
			this.op.PostOperationCompleted(delegate(object o)
			{
				// Unlike SelectPlayerJoinDraftList and SelectPlayerJoinMore, this passes the
				// result to the args through the posted state object o.
				this.OnCompleted(new SelectPlayerJoinLightCompletedEventArgs((SqlDictionaryPlayerJoin)o, userState));
			}, result);
		}

		protected virtual void OnCompleted(SelectPlayerJoinLightCompletedEventArgs e)
		{
			EventHandler<SelectPlayerJoinLightCompletedEventArgs> completed = this.Completed;
			if (completed != null)
			{
				completed(this, e);
			}
		}
	}
}
