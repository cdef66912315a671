/*
 * Runs a joined player select for one world on a thread-pool thread, adding three joins to a new
 * SqlTablePlayerJoin on every call. It then raises Completed with the resulting
 * SqlDictionaryPlayerJoin on the context saved by DoWork.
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
    public class SelectPlayerTransferable
    {
        AsyncOperation op;
        public event EventHandler<SelectPlayerTransferableCompletedEventArgs> Completed;

        public void DoWork(SqlFilterPlayerJoin filter, object userState)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o =>
            { PerformWork(filter, userState); });
        }
        private void PerformWork(SqlFilterPlayerJoin filter, object userState)
        {
            SqlTablePlayerJoin joinTable = new SqlTablePlayerJoin();
            joinTable.AddJoin<SqlJoinPlayerTransfert>(new SqlJoinPlayerTransfert());
            // This join is built with true, whereas SelectPlayerScouted builds the same join type
            // with false.
            joinTable.AddJoin<SqlJoinContract>(new SqlJoinContract(true));
            joinTable.AddJoin<SqlJoinPlayerMore>(new SqlJoinPlayerMore());
            
            // The world parameters come from filter.IdWorld, and the filter is passed on as the
            // select's conditions.
            SqlDictionaryPlayerJoin resDictPlayerJoin = SqlQuery.Select<SqlDictionaryPlayerJoin>(joinTable, filter, DBConfig.DBConfig.GetWorldParameter((ulong)filter.IdWorld));
            PostCompleted(resDictPlayerJoin, userState);
        }
        private void PostCompleted(SqlDictionaryPlayerJoin result, object userState)
        {
            // The dictionary is passed as callback state and cast back inside the lambda on the
            // saved context.
            op.PostOperationCompleted(o => OnCompleted(new SelectPlayerTransferableCompletedEventArgs((SqlDictionaryPlayerJoin)o, userState)), result);
        }
        protected virtual void OnCompleted(SelectPlayerTransferableCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }
    }
}
