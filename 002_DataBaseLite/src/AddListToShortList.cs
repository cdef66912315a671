/*
 * Inserts a list of short-list entries into one world's database on a thread-pool thread, then
 * reports a status through the Completed event. DoWork captures the caller's synchronization
 * context in op before queueing PerformWork. After the connection is closed, PostCompleted uses op
 * to raise Completed on that context.
 */
using DataBaseLite.DBConfig;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Tool;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using System.Threading;

namespace DataBaseLite
{
    public class AddListToShortList
    {
        public event EventHandler<AddListToShortListCompletedEventArgs> Completed;

        private AsyncOperation op;

        public void DoWork(List<SqlTeamShortList> ListToAdd, object userState, ulong idWorld)
        {
            // Created on the calling thread so that the completion callback runs in the caller's
            // context, not on the pool thread.
            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(delegate(object o)
            {
				this.PerformWork(ListToAdd, userState, idWorld);
            }
            );
        }
        private void PerformWork(List<SqlTeamShortList> ListToAdd, object userState, ulong idWorld)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler(idWorld);
            sqlHandler.OpenConnection();
            SqlTableTeamShortList sqlTablePlayer = new SqlTableTeamShortList(sqlHandler);
            StatusInfo result = new StatusInfo();
            // Each entry is marked Custom before insert. The loop stops at the first failed
            // insert, and rows already inserted are not removed here. An empty list posts the
            // default StatusInfo.
            foreach (SqlTeamShortList p in ListToAdd)
            {
               p.TypeScout = TypeScout.Custom;
               if (!sqlTablePlayer.Insert(p))
                {
                    result = new StatusInfo("ERROR_INSERT_DRAFT_TEAM_PLAYER");
                    break;
                }
            }
            sqlHandler.TerminateConnection();
            PostCompleted(result, userState);
        }
        private void PostCompleted(StatusInfo result, object userState)
        {
            op.PostOperationCompleted(delegate(object o)
				{
				OnCompleted(new AddListToShortListCompletedEventArgs(null, false, userState) { Result = result});
				}, result);
        }
        protected virtual void OnCompleted(AddListToShortListCompletedEventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, e);
            }
        }
    }
}
