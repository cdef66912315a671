/*
 * Selects aggregated team-game statistics for a world given as a separate idWorld argument rather
 * than read from the filter. The select runs on a thread-pool thread, and Completed is raised on
 * the context captured in DoWork.
 */
using System;
using System.Linq;
using System.Threading;
using System.ComponentModel;

using Server.Tool;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Filter;
using Server.Sql.Join;
using DataBaseLite.DBConfig;

namespace DataBaseLite
{
    public class SelectStatAgrTeamGame
    {
        public void DoWork(SqlFilterStatAgrTeamGame filter, object userState, ulong idWorld)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem((o) => { PerformWork(filter, userState, idWorld); });
        }

        public event EventHandler<SelectStatAgrTeamGameCompletedEventArgs> Completed;

        private void PerformWork(SqlFilterStatAgrTeamGame sqlFilter, object userState, ulong idWorld)
        {
            // The select runs without a try block, so an exception thrown here is not turned into
            // a completion event.
            PostCompleted(SqlQuery.Select<SqlTableStatAgrTeamGame, SqlDictionaryStatAgrTeamGame>(sqlFilter, DBConfig.DBConfig.GetWorldParameter(idWorld)), userState);
        }

        private void PostCompleted(SqlDictionaryStatAgrTeamGame result, object userState)
        {
            // The result is set through the Result property rather than read back from the posted
            // state, and the null and false constructor arguments are passed as given.
            op.PostOperationCompleted((o) => { OnCompleted(new SelectStatAgrTeamGameCompletedEventArgs(null, false, userState) { Result = result }); }, result);
        }

        private AsyncOperation op;

        protected virtual void OnCompleted(SelectStatAgrTeamGameCompletedEventArgs e)
        {
            var handler = Completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
