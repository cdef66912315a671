/*
 * Releases a player from his team on a thread-pool thread inside one database transaction, then
 * raises Completed on the context captured by DoWork. PerformWork passes one StatusInfo through
 * its steps: roster check, dismissal news, CUT transaction, budget impact for signed players,
 * leaving the team and saving the player row. Each step after the roster check runs only while the
 * status is still successful. The transaction is committed only if the final status is successful;
 * otherwise, or on an exception, it is rolled back.
 */
using DataBaseLite.DBConfig;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Tool;

using System;
using System.ComponentModel;
using System.Threading;
using Tool.Roster;
using Tool.NewsInsertion;
using Tool.Player;
using Tool.Money;
using Tool.Transactions;


namespace DataBaseLite
{
	public class FirePlayer
	{
		/// <summary>
		/// Holds the operation from the latest DoWork call; PostCompleted uses it to send the
		/// result back to the caller's synchronization context.
		/// </summary>
		private AsyncOperation op;

		public event EventHandler<FirePlayerCompletedEventArgs> Completed;

		public void DoWork(ulong idPlayer, object userState, ulong idWorld)
		{
			// Created on the caller's thread before the work is queued, so the completion is
			// posted to that thread's context.
			op = AsyncOperationManager.CreateOperation(null);
			ThreadPool.QueueUserWorkItem(delegate { PerformWork(idPlayer, userState, idWorld); });
		}

		private void PerformWork(ulong idPlayer, object userState, ulong idWorld)
		{
			StatusInfo si = new StatusInfo();

			Server.Sql.SqlHandler BDD = new Server.Sql.SqlHandler(DBConfig.DBConfig.GetWorldParameter(idWorld));
			try
			{
			BDD.OpenConnection();
			BDD.StartTransaction();

			SqlPlayer player = Server.Sql.SqlQuery.SelectUnique<SqlPlayer, SqlTablePlayer>(new SqlFilterPlayer() { Id = idPlayer }, BDD);
			// A refusal here leaves si failed, which skips every later step and leads to rollback.
			if (!RosterCheck.Instance.IsFireAllowed((ulong)player.IdTeam, null, BDD))
				si = new StatusInfo("ROSTER_TOO_LOW");

			if (si.Status)
				si = News.InsertNewsDismissall(idPlayer, BDD);

			if (si.Status)
			{
				SqlInfoCurrent current = Server.Sql.SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilterInfoCurrent() { IdWorld = player.IdWorld}, BDD);
				// The release is recorded as a CUT transaction, stamped with
				// the current season and day.
				SqlTransaction existing = new SqlTransaction() {
					IdWorld = (uint)current.IdWorld,
					IdTeam = (uint?)player.IdTeam,
					IdPlayer = player.Id,
					TypeTransaction = (ushort)Server.Sql.TypeTransaction.CUT,
					Season = (ushort)current.Season,
					Day = (ushort)current.Day
				};
				Transaction.InsertTransaction(existing, BDD);
			}

			if (si.Status)
			{
				// The budget is touched only for signed players; an unsigned player goes straight
				// to LeaveTeam.
				if (player.Signed == true)
					si = Budget.Instance.ImpactFireOnTeam(idPlayer, BDD);
			}

			if (si.Status)
			{
				si = PlayerOp.LeaveTeam(player, BDD);
			}

			if (si.Status)
			{
				si = Server.Sql.SqlQuery.Update<SqlTablePlayer>(player, BDD);
			}

			if (si.Status)
			{
				BDD.CommitTransaction();
			}
			else
			{
				BDD.RollbackTransaction();
			}
			}
			catch (Exception)
			{
				si = new StatusInfo("ERROR_FIRE_PLAYER");
				// The rollback can itself throw once the connection has failed; that is swallowed
				// so the error status still reaches Completed.
				try { BDD.RollbackTransaction(); } catch (Exception) { }
			}
			finally
			{
				BDD.TerminateConnection();
			}

			this.PostCompleted(si, userState);
		}

		private void PostCompleted(StatusInfo result, object userState)
		{
			this.op.PostOperationCompleted(delegate(object o)
			{
				this.OnCompleted(new FirePlayerCompletedEventArgs((StatusInfo)o, userState));
			}, result);
		}

		protected virtual void OnCompleted(FirePlayerCompletedEventArgs e)
		{
			EventHandler<FirePlayerCompletedEventArgs> completed = this.Completed;
			if (completed != null)
			{
				completed(this, e);
			}
		}
	}
}
