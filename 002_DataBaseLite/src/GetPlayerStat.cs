/*
 * Runs a per-player aggregate statistics query for one world on a thread-pool thread and raises
 * Completed on the synchronization context captured when DoWork was called. DoWork creates the
 * AsyncOperation, and the pool thread stores it in a per-thread field. PerformWork turns each
 * returned row into a StatPlayer. PostCompleted then sends the list, the user state and any error
 * back through that operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Server.Sql.Tool.Stat;

namespace DataBaseLite
{
    public class GetPlayerStat
    {

        
        public event EventHandler<GetPlayerStatCompletedEventArgs> Completed;

        public void DoWork(Server.Sql.Filter.SqlFilterStatAgrPlayer filter, object userState, UInt64 idWorld)
        {
            // This captures the caller's synchronization context, so DoWork must run on the thread
            // meant to get Completed. Each call hands its own operation to the pool thread.
            AsyncOperation op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(delegate(Object o)
           {
               // The field is per-thread, so it must be set on the pool thread itself;
               // PostCompleted runs later on this same thread and reads it from there.
               base_op = op;
               this.PerformWork(filter, userState, idWorld);
           });
        }
        [ThreadStatic]
        private static AsyncOperation base_op;
        private void PerformWork(Server.Sql.Filter.SqlFilterStatAgrPlayer filter, object userState, UInt64 idWorld)
        {
            List<StatPlayer> result = new List<StatPlayer>();
            Exception error = null;
            try
            {
                // If the query throws, the completion carries it as its Error.
                Server.Sql.Object.SqlDictionaryStatAgrPlayer stats = Server.Sql.SqlQuery.Select<Server.Sql.Table.SqlTableStatAgrPlayer, Server.Sql.Object.SqlDictionaryStatAgrPlayer>(filter, DBConfig.DBConfig.GetWorldParameter(idWorld));
                foreach (Server.Sql.Object.SqlStatAgrPlayer stat in stats.Data.Values)
                {
                    // Every row gets the filter's player id, so IdPlayer must hold a value or
                    // reading Value throws, and that exception becomes the Error.
                    result.Add(new Server.Sql.Tool.Stat.StatPlayer(filter.IdPlayer.Value, new Server.Sql.Tool.Stat.RankLine(stat), new Server.Sql.Tool.Stat.RanckHeader(stat)));
                }
            }
            catch (Exception e)
            {
                error = e;
            }
            // Reached on failure too, in which case result holds only the rows added before the
            // throw, possibly none.
            this.PostCompleted(result, userState, error);
        }

        private void PostCompleted(List<Server.Sql.Tool.Stat.StatPlayer> result, object userState, Exception error)
        {
            base_op.PostOperationCompleted(new SendOrPostCallback(delegate(object o)
           {
           // The list arrives as the post state o, while userState and error are captured by the
           // delegate.
           this.OnCompleted(new GetPlayerStatCompletedEventArgs((List<Server.Sql.Tool.Stat.StatPlayer>)o, userState) { Error = error });
           }), result);
        }

        protected virtual void OnCompleted(GetPlayerStatCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }


    }
}
