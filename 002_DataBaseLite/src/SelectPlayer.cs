/*
 * Selects the players of one world on a thread-pool thread through a dedicated SqlHandler
 * connection. It then raises Completed with the resulting SqlDictionaryPlayer on the context saved
 * by DoWork.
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
    public class SelectPlayer
    {
        AsyncOperation op;
        public event EventHandler<SelectPlayerCompletedEventArgs> Completed;

        public void DoWork(SqlFilterPlayer filter, object userState)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o =>
            { PerformWork(filter, userState); });
        }
        private void PerformWork(SqlFilterPlayer filter, object userState)
        {
            // The connection targets the world named by filter.IdWorld, so one call reads from a
            // single world.
            SqlHandler sql = DBConfig.DBConfig.NewSqlHandler((ulong)filter.IdWorld);
            sql.OpenConnection();

            SqlTablePlayer tablePlayer = new SqlTablePlayer(sql);
            SqlDictionaryPlayer resDictPlayer = tablePlayer.Select(filter) as SqlDictionaryPlayer;

            sql.TerminateConnection();

            PostCompleted(resDictPlayer, userState);
        }
        private void PostCompleted(SqlDictionaryPlayer result, object userState)
        {
            // The lambda ignores its state argument and sets Result from the captured result
            // variable, after building the args with null, false and userState.
            op.PostOperationCompleted(o => OnCompleted(new SelectPlayerCompletedEventArgs(null, false, userState) { Result = result }), result);
        }
        protected virtual void OnCompleted(SelectPlayerCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }
    }
}
