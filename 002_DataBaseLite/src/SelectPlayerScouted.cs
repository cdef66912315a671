/*
 * Runs a joined player select for one world on a thread-pool thread and raises Completed with the
 * resulting SqlDictionaryPlayerJoin on the context saved by DoWork. PerformWork builds a new join
 * table on every call, so joins never pile up across calls. The filter supplies the world, the
 * season for the main statistics join, and the select conditions.
 */
using System;
using Server.Sql.Filter;
using Server.Sql.Table;
using Server.Sql.Object;
using System.Threading;
using System.ComponentModel;
using DataBaseLite.DBConfig;
using Server.Sql;
using Server.Sql.Join;

namespace DataBaseLite
{
    public class SelectPlayerScouted
    {
        AsyncOperation op;
        public event EventHandler<SelectPlayerScoutedCompletedEventArgs> Completed;

        public void DoWork(SqlFilterPlayerJoin filter, object userState)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o =>
            { PerformWork(filter, userState); });
        }
        private void PerformWork(SqlFilterPlayerJoin filter, object userState)
        {
            SqlTablePlayerJoin joinTable = new SqlTablePlayerJoin();
            joinTable.AddJoin<SqlJoinContract>(new SqlJoinContract(false));
            joinTable.AddJoin<SqlJoinPlayerMore>(new SqlJoinPlayerMore());
            joinTable.AddJoin<SqlJoinPlayerTransferable>(new SqlJoinPlayerTransferable());
            // The season is read from the filter on the worker thread, not at the moment DoWork is
            // called.
            joinTable.AddJoin<SqlJoinPlayerMainStat>(new SqlJoinPlayerMainStat() { Season = filter.StatSaison});
            joinTable.AddJoin<SqlJoinPlayerScout>(new SqlJoinPlayerScout());
            // The world parameters come from filter.IdWorld, and the same filter object also
            // supplies the select's conditions.
            SqlDictionaryPlayerJoin resDictPlayerJoin = SqlQuery.Select<SqlDictionaryPlayerJoin>(joinTable, filter, DBConfig.DBConfig.GetWorldParameter((ulong)filter.IdWorld));
            PostCompleted(resDictPlayerJoin, userState);
           
        }
        private void PostCompleted(SqlDictionaryPlayerJoin result, object userState)
        {
            op.PostOperationCompleted(o => OnCompleted(new SelectPlayerScoutedCompletedEventArgs((SqlDictionaryPlayerJoin)o, userState)), result);
        }
        protected virtual void OnCompleted(SelectPlayerScoutedCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }
    }
}
