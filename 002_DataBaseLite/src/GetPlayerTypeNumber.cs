/*
 * Counts the players matched by a join filter, per player position, and delivers the counts
 * asynchronously through Completed. DoWork captures the caller's context and runs PerformWork on a
 * thread-pool thread. PerformWork builds the join from the filter, runs one select against the
 * filter's world, tallies the rows per position and posts the tally. Any exception from
 * PerformWork is caught in DoWork and posted as the event's error instead, so Completed is raised
 * once per call either way.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.Threading;
using System.Linq;
using Server.Sql.Object;
using Server.Sql.Join;
using DataBaseLite.DBConfig;
using Server.Sql.Table;
using Server.Sql;
using Server.Sql.Filter;
using static DataBaseLite.ProviderLite;

namespace DataBaseLite
{
    public class GetPlayerTypeNumber
    {
        public event EventHandler<GetPlayerTypeNumberCompletedEventArgs> Completed;

        private AsyncOperation op;

        public void DoWork(SqlFilterPlayerJoin sqlFilter, object userState)
        {
            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(delegate(object o)
            {
				try
				{
					this.PerformWork(sqlFilter, userState);
				}
				catch (Exception ex)
				{
					// The failure event carries the exception and leaves Result unset, so handlers
					// must check the error before reading the counts.
					op.PostOperationCompleted(delegate(object state)
					{
						OnCompleted(new GetPlayerTypeNumberCompletedEventArgs(ex, false, userState));
					}, null);
				}
            }
            );
        }
        private void PerformWork(SqlFilterPlayerJoin sqlFilter, object userState)
        {
            // The contract join is always added. The transfer and scout joins are added only when
            // the filter sets IsTransfer or ScoutIdTeam, so unset filter fields add no joins.
            SqlTablePlayerJoin joinner = new SqlTablePlayerJoin();
            joinner.AddJoin<SqlJoinContract>(new SqlJoinContract(true));
            if(sqlFilter.IsTransfer != null)
                joinner.AddJoin<SqlJoinPlayerTransfert>(new SqlJoinPlayerTransfert());
            if (sqlFilter.ScoutIdTeam != null)
                joinner.AddJoin<SqlJoinPlayerScout>(new SqlJoinPlayerScout());
            ProviderLite.PlayerTypeNumber result = new PlayerTypeNumber();
            // IdWorld must have a value; a null IdWorld throws here on the pool thread, and
            // Completed is then raised with that error.
            SqlDictionaryPlayerJoin dbResult = SqlQuery.Select<SqlDictionaryPlayerJoin>(joinner, sqlFilter, DBConfig.DBConfig.GetWorldParameter((ulong)sqlFilter.IdWorld.Value));
            // Each of these lines scans the whole result once for one position, 17 passes in
            // total. Rows with a null IdPlayerType or a type outside these 17 are counted nowhere.
            // For rows typed QB, QB and null, the result is QB = 2 and every other count 0.
            result.QB = dbResult.DataList.Count(player => player.IdPlayerType == Player_Type.QB && player.IdPlayerType != null);
            result.HB = dbResult.DataList.Count(player => player.IdPlayerType == Player_Type.HB && player.IdPlayerType != null);
            result.FB = dbResult.DataList.Count(player => player.IdPlayerType == Player_Type.FB && player.IdPlayerType != null);
            result.WR = dbResult.DataList.Count(player => player.IdPlayerType == Player_Type.WR && player.IdPlayerType != null);
            result.TE = dbResult.DataList.Count(player => player.IdPlayerType == Player_Type.TE && player.IdPlayerType != null);
            result.C = dbResult.DataList.Count(player => player.IdPlayerType == Player_Type.C && player.IdPlayerType != null);
            result.G = dbResult.DataList.Count(player => player.IdPlayerType == Player_Type.G && player.IdPlayerType != null);
            result.T = dbResult.DataList.Count(player => player.IdPlayerType == Player_Type.T && player.IdPlayerType != null);
            result.DT = dbResult.DataList.Count(player => player.IdPlayerType == Player_Type.DT && player.IdPlayerType != null);
            result.DE = dbResult.DataList.Count(player => player.IdPlayerType == Player_Type.DE && player.IdPlayerType != null);
            result.OLB = dbResult.DataList.Count(player => player.IdPlayerType == Player_Type.OLB && player.IdPlayerType != null);
            result.MLB = dbResult.DataList.Count(player => player.IdPlayerType == Player_Type.MLB && player.IdPlayerType != null);
            result.CB = dbResult.DataList.Count(player => player.IdPlayerType == Player_Type.CB && player.IdPlayerType != null);
            result.SS = dbResult.DataList.Count(player => player.IdPlayerType == Player_Type.SS && player.IdPlayerType != null);
            result.FS = dbResult.DataList.Count(player => player.IdPlayerType == Player_Type.FS && player.IdPlayerType != null);
            result.P = dbResult.DataList.Count(player => player.IdPlayerType == Player_Type.P && player.IdPlayerType != null);
            result.K = dbResult.DataList.Count(player => player.IdPlayerType == Player_Type.K && player.IdPlayerType != null);
            PostCompleted(result, userState);
        }
        private void PostCompleted(PlayerTypeNumber result, object userState)
        {
            // PostOperationCompleted also ends op, so the completion for this DoWork call is
            // posted only once.
            op.PostOperationCompleted(delegate(object o)
				{
				// On success the error is null and cancelled false; failures are posted with their
				// error from DoWork.
				OnCompleted(new GetPlayerTypeNumberCompletedEventArgs(null, false, userState) { Result = result});
				}, result);
        }
        /// <summary>
        /// Raises Completed only when a handler is attached; with none, the result is dropped.
        /// Being virtual, it lets a subclass see every result before the event fires.
        /// </summary>
        protected virtual void OnCompleted(GetPlayerTypeNumberCompletedEventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, e);
            }
        }
    }
}
