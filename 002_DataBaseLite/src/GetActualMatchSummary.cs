/*
 * Builds a match summary for two teams on a background thread and reports it through the Completed
 * event. PerformWork waits for SqlAccess.Instance to stop reporting the database as used, opens a
 * handler for the local team's world, hands it to StatAgregator and closes the connection. It then
 * posts the summary through the AsyncOperation captured by DoWork, so handlers run on the caller's
 * context.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.ServiceModel;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Filter;
using Server.Sql.Tool.Stat;
using DataBaseLite.DBConfig;
using DataBaseLite.Handler;
using SLReplay;

namespace DataBaseLite
{
    public class GetActualMatchSummary
    {
        private AsyncOperation op;

        public event EventHandler<GetActualMatchSummaryCompletedEventArgs> Completed;

        public void DoWork(SqlStatMatch match, SqlTeam teamLocal, SqlTeam teamVisitor)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => { this.PerformWork(match, teamLocal, teamVisitor); });
        }

        private void PerformWork(SqlStatMatch match, SqlTeam teamLocal, SqlTeam teamVisitor)
        {
            // Spins with no sleep or yield until IsDBUsed turns false.
            do
            { } while (SqlAccess.Instance.IsDBUsed);
            SqlHandler handler = DBConfig.DBConfig.NewSqlHandler((ulong)teamLocal.IdWorld);
            handler.OpenConnection();
            StatAgregator sa = new StatAgregator(handler);
            MatchSummary matSum = sa.GetActualMatchSummary(match, teamLocal, teamVisitor);
            // If the aggregator throws, this line and the completion post are skipped.
            handler.TerminateConnection();
            // Advanced Completion Pattern.
            PostCompleted(matSum);
        }

        private void PostCompleted(MatchSummary result)
        {
            op.PostOperationCompleted(o => OnCompleted(new GetActualMatchSummaryCompletedEventArgs(null, false, null) { Result = result }), result);
        }

        protected virtual void OnCompleted(GetActualMatchSummaryCompletedEventArgs e)
        {
            if (this.Completed != null)
                this.Completed(this, e);
        }
    }
}
