/*
 * Works out, on a thread-pool thread, the contract a player would ask of a given team, and posts
 * it to Completed on the caller's context. PerformWork loads the player and the current world
 * info. It fetches the player's existing contract with that team only when the player is signed.
 * It then hands all of it, with the current season, to Contract.GetContractDemand.
 */
using DataBaseLite.DBConfig;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using System;
using System.ComponentModel;
using System.Threading;

namespace DataBaseLite
{
	public class GetContractDemand
	{
		private AsyncOperation op;

		public event EventHandler<GetContractDemandCompletedEventArgs> Completed;

		public void DoWork(ulong idPlayer, ulong idTeam, object userState, ulong idWorld)
		{
			this.op = AsyncOperationManager.CreateOperation(null);
			// The team id goes last here because PerformWork orders its parameters differently
			// from DoWork.
			ThreadPool.QueueUserWorkItem((object o) => this.PerformWork(idPlayer, userState, idWorld, idTeam), null);
		}

		private void PerformWork(ulong idPlayer, object userState, ulong idWorld, ulong idTeam)
		{
			Server.Sql.SqlHandler BDD = new Server.Sql.SqlHandler(DBConfig.DBConfig.GetWorldParameter(idWorld));
			BDD.OpenConnection();
			SqlContract contractPlayer = null;
			SqlPlayer player = Server.Sql.SqlQuery.SelectUnique<SqlPlayer, SqlTablePlayer>(new SqlFilterPlayer() { Id = idPlayer }, BDD);
			SqlInfoCurrent current = Server.Sql.SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilterInfoCurrent() { IdWorld = player.IdWorld }, BDD);
			// Signed is nullable; null counts as unsigned, so contractPlayer stays null and no
			// contract is looked up.
			if (player.Signed != null && (bool)player.Signed)
				contractPlayer = Server.Sql.SqlQuery.SelectUnique<SqlContract, SqlTableContract>(new SqlFilterContract() { IdPlayer = idPlayer, IdTeam = idTeam, IdWorld = idWorld }, BDD);
			SqlContract contract = Tool.Money.Contract.Instance.GetContractDemand<SqlPlayer>(null, player, current.Season.Value, idTeam, contractPlayer, BDD);

			BDD.CloseConnection();
			this.PostCompleted(contract, userState);
		}

		private void PostCompleted(SqlContract result, object userState)
		{
			this.op.PostOperationCompleted(delegate(object o)
			{
				this.OnCompleted(new GetContractDemandCompletedEventArgs((SqlContract)o, userState));
			}, result);
		}

		protected virtual void OnCompleted(GetContractDemandCompletedEventArgs e)
		{
			EventHandler<GetContractDemandCompletedEventArgs> completed = this.Completed;
			if (completed != null)
			{
				completed(this, e);
			}
		}
	}
}
