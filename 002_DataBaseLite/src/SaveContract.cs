/*
 * Saves a contract for a player on a thread-pool thread and reports a StatusInfo through Completed
 * on the caller's context. PerformWork first refuses the save when the team is full and the player
 * has no contract with it. Otherwise it loads the player and passes it, with the contract, to
 * Contract.SaveContract. A missing player is logged and reported as ERROR_SELECT.
 */
using DataBaseLite.DBConfig;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Tool;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Tool.Money;

namespace DataBaseLite
{
	public class SaveContract
	{
		private AsyncOperation op;

		public event EventHandler<SaveContractCompletedEventArgs> Completed;

		public void DoWork(SqlContract contract, object userState)
		{
			this.op = AsyncOperationManager.CreateOperation(null);
			ThreadPool.QueueUserWorkItem((object o) => this.PerformWork(contract, userState), null);
		}

		private void PerformWork(SqlContract contract, object userState)
		{
			StatusInfo si = null;
			SqlDictionaryContract contractList = Server.Sql.SqlQuery.Select<SqlDictionaryContract>(new SqlTableContract(), new SqlFilterContract() { IdTeam = contract.IdTeam }, DBConfig.DBConfig.GetWorldParameter((ulong)contract.IdWorld));
			// Only non-offer contracts count toward the limit, but the player check looks at all
			// of the team's contracts, offers included. With 53 non-offer contracts, a player who
			// only has an offer from this team passes, while a player with no contract there gets
			// ROSTER_COMPLETE.
			if (contractList.DataList.Where((c) => c.IsOffer == false).ToList().Count >= 53 && !contractList.DataList.Any((p) => p.IdPlayer == contract.IdPlayer))
			{
				si = new StatusInfo();
				si.SetErrorMessage("ROSTER_COMPLETE");
				this.PostCompleted(si, userState);
				return;
			}
			SqlPlayer player = Server.Sql.SqlQuery.SelectUnique<SqlPlayer, SqlTablePlayer>(new SqlFilterPlayer() { Id = contract.IdPlayer }, DBConfig.DBConfig.GetWorldParameter((ulong)contract.IdWorld));
			if (player != null)
			{
				si = Contract.Instance.SaveContract(player, contract, DBConfig.DBConfig.GetWorldParameter((ulong)contract.IdWorld));

				this.PostCompleted(si, userState);
			}
			else
			{
				FrontPageLogger.WriteError("SaveContract : No Player Id " + contract.IdPlayer, FrontPageLogger.TypeLog.FIXME);
				this.PostCompleted(new StatusInfo("ERROR_SELECT"), userState);
			}
		}

		private void PostCompleted(StatusInfo result, object userState)
		{
			this.op.PostOperationCompleted(delegate(object o)
			{
				this.OnCompleted(new SaveContractCompletedEventArgs((StatusInfo)o, userState));
			}, result);
		}

		protected virtual void OnCompleted(SaveContractCompletedEventArgs e)
		{
			EventHandler<SaveContractCompletedEventArgs> completed = this.Completed;
			if (completed != null)
			{
				completed(this, e);
			}
		}
	}
}
