/*
 * Picks the lowest free world number and creates a static world with it, in the background.
 * PerformWork reads the world addresses from the common database and walks DataList expecting Ids
 * 1, 2, 3 in order; the first position whose Id differs names the gap, otherwise the number after
 * the list's count is used. The chosen number goes to MultiBase.Instance.AddStaticWorld and is
 * then posted through the AsyncOperation captured by DoWork, so Completed fires on the caller's
 * context.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.ServiceModel;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Filter;
using Server.Sql.Tool.Stat;
using DataBaseLite.DBConfig;
using DataBaseLite.Handler;

namespace DataBaseLite
{
    public class CreateFixeWorld
    {
        private AsyncOperation op;

        public event EventHandler<CreateWorldCompletedEventArgs> Completed;

        public void DoWork()
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => { this.PerformWork(); });
        }

        private void PerformWork()
        {
            SqlDictionaryWorldAddress ldWorlds = SqlQuery.Select<SqlTableWorldAddress, SqlDictionaryWorldAddress>(new SqlFilter(), DBConfig.DBConfig.ConnectionParametersCommon);
            ulong result = 0;
            for (int i = 0; i < ldWorlds.DataList.Count; i++)
            {
                // Ids 1, 2, 4 stop at i = 2 and choose 3; gaps are only found if DataList is
                // sorted by Id.
                if (ldWorlds.DataList[i].Id != (ulong)(i + 1))
                {
                    result = (ulong)i + 1;
                    MultiBase.Instance.AddStaticWorld((ulong)i + 1);
                    // Advanced Completion Pattern.
                    PostCompleted(result, false);
                    break;
                }
            }
            if (result == 0)
            {
                MultiBase.Instance.AddStaticWorld((ulong)ldWorlds.DataList.Count + 1);
                PostCompleted((ulong)ldWorlds.DataList.Count + 1, false);
            }
        }

        private void PostCompleted(ulong result, bool newWorld)
        {
            op.PostOperationCompleted(o => OnCompleted(new CreateWorldCompletedEventArgs(null, false, null) { Result = result, New = newWorld }), result);
        }

        protected virtual void OnCompleted(CreateWorldCompletedEventArgs e)
        {
            if (this.Completed != null)
                this.Completed(this, e);
        }
    }
}
