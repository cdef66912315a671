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
    /// <summary>
    /// Loads one player's ranked statistics for a world on a thread-pool thread and raises
    /// Completed on the context of the thread that called DoWork.
    /// </summary>
    public class GetPlayerStat
    {

        
        public event EventHandler<GetPlayerStatCompletedEventArgs> Completed;

        public void DoWork(Server.Sql.Filter.SqlFilterStatAgrPlayer filter, object userState, UInt64 idWorld)
        {
            // This captures the caller's synchronization context, so DoWork must run on the thread
            // meant to get Completed. Each call overwrites base_op.
            AsyncOperation op = AsyncOperationManager.CreateOperation(null);
            base_op = op;
            ThreadPool.QueueUserWorkItem(delegate(Object o)
           {
               current_op = op;
               this.PerformWork(filter, userState, idWorld);
           });
        }
        private AsyncOperation base_op;
        [ThreadStatic]
        private static AsyncOperation current_op;
        private void PerformWork(Server.Sql.Filter.SqlFilterStatAgrPlayer filter, object userState, UInt64 idWorld)
        {
            List<StatPlayer> result = new List<StatPlayer>();
            // If the query throws, it escapes on the pool thread and Completed is not raised.
            Server.Sql.Object.SqlDictionaryStatAgrPlayer stats = Server.Sql.SqlQuery.Select<Server.Sql.Table.SqlTableStatAgrPlayer, Server.Sql.Object.SqlDictionaryStatAgrPlayer>(filter, DBConfig.DBConfig.GetWorldParameter(idWorld));
            // Each row becomes one StatPlayer. No rows gives an empty list, not null.
            foreach (Server.Sql.Object.SqlStatAgrPlayer stat in stats.Data.Values)
            {
                // filter.IdPlayer must be set, since .Value throws on a null nullable.
                result.Add(new Server.Sql.Tool.Stat.StatPlayer(filter.IdPlayer.Value, new Server.Sql.Tool.Stat.RankLine(stat), new Server.Sql.Tool.Stat.RanckHeader(stat)));
            }
            this.PostCompleted(result, userState);
        }

        private void PostCompleted(List<Server.Sql.Tool.Stat.StatPlayer> result, object userState)
        {
            current_op.PostOperationCompleted(new SendOrPostCallback(delegate(object o)
           {
           this.OnCompleted(new GetPlayerStatCompletedEventArgs((List<Server.Sql.Tool.Stat.StatPlayer>)o, userState));
           }), result);
        }

        protected virtual void OnCompleted(GetPlayerStatCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }


    }
}
