/*
 * Fetches the stored replay bytes of one game on a thread-pool thread and raises Completed, on the
 * context saved by DoWork, with those bytes or with null. The game is identified by filter.Id,
 * which is also the key looked up in the returned dictionary.
 */
using System;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Table;
using Server.Sql.Object;
using System.Threading;
using System.ComponentModel;
using DataBaseLite.DBConfig;

namespace DataBaseLite
{
    public class GetStatReplay
    {
        AsyncOperation op;
        public event EventHandler<GetStatReplayCompletedEventArgs> Completed;

        public void DoWork(SqlFilter filter, object userState, ulong idWorld)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o =>
            { PerformWork(filter, userState, idWorld); });
        }

        private void PerformWork(SqlFilter filter, object userState, ulong idWorld)
        {
            // Without an Id there is nothing to look up, so null is posted before any connection
            // is opened.
            if (filter.Id == null)
            {
                PostCompleted(null, userState);
                return;
            }

            SqlHandler sql = DBConfig.DBConfig.NewSqlHandler(idWorld);
            sql.OpenConnection();

            SqlTableStatReplay tableStatR = new SqlTableStatReplay(sql);
            SqlDictionaryStatReplay resDictStatR = tableStatR.Select(filter) as SqlDictionaryStatReplay;
            // The connection is closed as soon as the select returns, and the rest of the method
            // works only on the in-memory dictionary.
            sql.TerminateConnection();

            ulong idGame = (ulong)filter.Id;
            // When the filter's Id matches no row, the key is absent and the code falls through to
            // posting null.
            if (resDictStatR.Data.ContainsKey(idGame))
            {
                PostCompleted(resDictStatR.Data[idGame].Data, userState);
                return;
            }

            PostCompleted(null, userState);
        }
        private void PostCompleted(byte[] result, object userState)
        {
            op.PostOperationCompleted(o => OnCompleted(new GetStatReplayCompletedEventArgs((byte[])o, userState)), result);
        }
        protected virtual void OnCompleted(GetStatReplayCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }
    }
}
