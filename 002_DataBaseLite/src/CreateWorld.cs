/*
 * Picks an id for a new world, registers it with MultiBase and reports it, all off the calling
 * thread. DoWork captures an AsyncOperation and queues PerformWork on the thread pool. PerformWork
 * reads every world address row, takes the first id missing from the run 1, 2, 3..., passes it to
 * MultiBase.Instance.AddWorld and posts it so that Completed fires through the captured operation.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Filter;
using DataBaseLite.DBConfig;
using Server.Sql.Join;
using System.Linq;
using DataBaseLite.Handler;
namespace DataBaseLite
{
    public class CreateWorld
    {
        private AsyncOperation op;

        public void DoWork()
        {
            // CreateOperation captures the caller's SynchronizationContext, so Completed is raised
            // there rather than on the pool thread.
            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o =>
            {
                PerformWork();
            });
        }

        private void PerformWork()
        {
            Server.Sql.Object.SqlDictionaryWorldAddress worlds =
           Server.Sql.SqlQuery.Select<SqlTableWorldAddress, SqlDictionaryWorldAddress>(new SqlFilter(), DBConfig.DBConfig.ConnectionParametersCommon);

            ulong freeId = 0;
            // Compares each position with the id it would hold if ids ran 1, 2, 3 in list order;
            // for ids 1, 2, 4 the check fails at i = 2, and world 3 is created.
            for (int i = 0; i < worlds.DataList.Count; i++)
            {
                if (worlds.DataList[i].Id != (ulong)i + 1)
                {
                    freeId = (ulong)i + 1;
                    MultiBase.Instance.AddWorld((ulong)i + 1);
                    PostCompleted(freeId, true);
                    break;
                }
            }
            
            // No gap was found: ids 1, 2, 3 give 4, and an empty list gives 1.
            if (freeId == 0)
            {
                MultiBase.Instance.AddWorld((ulong)worlds.DataList.Count() + 1);
                PostCompleted((ulong)worlds.DataList.Count() + 1, true);
            }
        }

        protected virtual void OnCompleted(CreateWorldCompletedEventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, e);
            }
        }

        public event EventHandler<CreateWorldCompletedEventArgs> Completed;

        private void PostCompleted(ulong result, bool newWorld)
        {
            op.PostOperationCompleted(o =>
            {
                OnCompleted(new CreateWorldCompletedEventArgs(null, false, null) { Result = result , New = newWorld});
            }, result);
        }
    }
}
