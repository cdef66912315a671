/*
 * Runs the leader-player statistics query for one world on a thread-pool thread and raises
 * Completed on the synchronization context captured in DoWork. DoWork stores the AsyncOperation in
 * an instance field before queuing the work. PerformWork passes the query's dictionary to
 * PostCompleted, which posts it through that operation.
 */
using System;
using System.Linq;
using System.Threading;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace DataBaseLite
{
    public class SelectLeaderPlayers
    {

        
        public event EventHandler<SelectLeaderPlayersCompletedEventArgs> Completed;

        public void DoWork(Server.Sql.Filter.SqlFilterStatAgrLeaderPlayer filter, object userState, UInt64 idWorld)
        {
            // Created on the calling thread so that the completion is posted back to that thread's
            // context; PostCompleted reads it from this field once the query returns.
            base_op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(delegate(Object o)
           {
               
               this.PerformWork(filter, userState, idWorld);
           });
        }
        private AsyncOperation base_op;
        private void PerformWork(Server.Sql.Filter.SqlFilterStatAgrLeaderPlayer filter, object userState, UInt64 idWorld)
        {
            // The dictionary returned by the query is handed on unchanged as the completion
            // result.
            Server.Sql.Object.SqlDictionaryStatLeaderPlayer result = Server.Sql.SqlQuery.Select<Server.Sql.Table.SqlTableStatAgrLeaderPlayer, Server.Sql.Object.SqlDictionaryStatLeaderPlayer>(filter, 
                DBConfig.DBConfig.GetWorldParameter(idWorld));
            this.PostCompleted(result, userState);
        }

        private void PostCompleted(Server.Sql.Object.SqlDictionaryStatLeaderPlayer result, object userState)
        {
            // PostOperationCompleted also ends the operation, so each AsyncOperation carries a
            // single completion.
            base_op.PostOperationCompleted(new SendOrPostCallback(delegate(object o)
           {
           this.OnCompleted(new SelectLeaderPlayersCompletedEventArgs((Server.Sql.Object.SqlDictionaryStatLeaderPlayer)o, userState));
           }), result);
        }

        protected virtual void OnCompleted(SelectLeaderPlayersCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }


    }
}
