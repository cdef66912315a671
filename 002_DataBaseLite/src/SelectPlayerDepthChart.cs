/*
 * Loads players joined with their depth chart entries for one world on a thread-pool thread. The
 * joined dictionary is reported through Completed on the context captured by DoWork.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Filter;
namespace DataBaseLite
{
    public class SelectPlayerDepthChart
    {
        private AsyncOperation op;

		public void DoWork(Server.Sql.Filter.SqlFilterPlayer sqlFilter)
        {
            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o =>
            {
                PerformWork(sqlFilter);
            });
        }

        private void PerformWork(Server.Sql.Filter.SqlFilterPlayer sqlFilter)
        {
			// A fresh join table is built on every call, and the depth chart join is added to it
			// before the select, so the query includes that join.
			Server.Sql.Join.SqlTablePlayerJoin player = new Server.Sql.Join.SqlTablePlayerJoin();
            player.AddJoin<Server.Sql.Join.SqlJoinPlayerDepthChart>(new Server.Sql.Join.SqlJoinPlayerDepthChart());

            // The filter's IdWorld must hold a value. It is widened to ulong to look up that
            // world's connection parameters, while the same filter limits which rows are read.
            PostCompleted(Server.Sql.SqlQuery.Select<SqlDictionaryPlayerJoin>(player, sqlFilter, DataBaseLite.DBConfig.DBConfig.GetWorldParameter((ulong)sqlFilter.IdWorld.Value)));
        }

        protected virtual void OnCompleted(SelectPlayerDepthChartCompletedEventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, e);
            }
        }

        public event EventHandler<SelectPlayerDepthChartCompletedEventArgs> Completed;

        private void PostCompleted(SqlDictionaryPlayerJoin result)
        {
            op.PostOperationCompleted(o =>
            {
                OnCompleted(new SelectPlayerDepthChartCompletedEventArgs(null, false, null) { Result = result });
            }, result);
        }
    }
}
