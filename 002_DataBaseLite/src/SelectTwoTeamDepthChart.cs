/*
 * Loads the depth chart joins for two teams of one world on a thread-pool thread and reports them
 * together through Completed. PerformWork builds a player filter for each team, runs
 * SelectPlayerDepthChart for each in turn, then posts both results as a two-element array on the
 * context captured by DoWork.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
namespace DataBaseLite
{
    public class SelectTwoTeamDepthChart
    {
        private AsyncOperation op;

		public void DoWork(ulong idTeam1, ulong idTeam2, ulong idWorld)
        {
            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o =>
            {
                PerformWork(idTeam1, idTeam2, idWorld);
            });
        }

        private void PerformWork(ulong idTeam1, ulong idTeam2, ulong idWorld)
        {
			// IdWorld takes a uint, so the ulong world id is cast down; in the default unchecked
			// context only its low 32 bits are kept.
			Server.Sql.Filter.SqlFilterPlayer t1 = new Server.Sql.Filter.SqlFilterPlayer() { IdTeam = idTeam1, IdWorld = (uint)idWorld };
			Server.Sql.Filter.SqlFilterPlayer t2 = new Server.Sql.Filter.SqlFilterPlayer() { IdTeam = idTeam2, IdWorld = (uint)idWorld };

            // Team 1's query runs first and its result sits at index 0, with team 2's at index 1.
            PostCompleted(new SqlDictionaryPlayerJoin[] { this.SelectPlayerDepthChart(t1), this.SelectPlayerDepthChart(t2)});
        }

		/// <summary>
		/// Public and synchronous: called directly, it runs the query on the caller's thread and
		/// raises no event.
		/// </summary>
		public SqlDictionaryPlayerJoin SelectPlayerDepthChart(Server.Sql.Filter.SqlFilterPlayer sqlFilter)
        {
			Server.Sql.Join.SqlTablePlayerJoin player = new Server.Sql.Join.SqlTablePlayerJoin();
            player.AddJoin<Server.Sql.Join.SqlJoinPlayerDepthChart>(new Server.Sql.Join.SqlJoinPlayerDepthChart());

            // The uint IdWorld is widened back to ulong to pick that world's connection
            // parameters.
            return Server.Sql.SqlQuery.Select<SqlDictionaryPlayerJoin>(player, sqlFilter, DataBaseLite.DBConfig.DBConfig.GetWorldParameter((ulong)sqlFilter.IdWorld.Value));
        }

        protected virtual void OnCompleted(SelectTwoTeamDepthChartCompletedEventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, e);
            }
        }

        public event EventHandler<SelectTwoTeamDepthChartCompletedEventArgs> Completed;

        private void PostCompleted(SqlDictionaryPlayerJoin[] result)
        {
            op.PostOperationCompleted(o =>
            {
                OnCompleted(new SelectTwoTeamDepthChartCompletedEventArgs(null, false, null) { Result = result });
            }, result);
        }
    }
}
