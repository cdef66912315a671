/*
 * Selects the light game-plan rows that match a filter for one world on a thread-pool thread and
 * raises Completed with the result on the context captured when DoWork was called. DoWork creates
 * op and queues PerformWork; PostCompleted posts the dictionary through op to OnCompleted.
 */
namespace DataBaseLite
{
    using DataBaseLite.DBConfig;
    using Server.Sql;
    using Server.Sql.Filter;
    using Server.Sql.Object;
    using Server.Sql.Table;
    using Server.Tool;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;

    public class SelectGamePlanLight
    {
        private AsyncOperation op;
        public event EventHandler<SelectGamePlanLightCompletedEventArgs> Completed;
        public void DoWork(SqlFilterGamePlanLight filter, object userState, ulong idWorld)
        {
            // Captures the calling thread's synchronization context; it is created before queuing
            // so it does not pick up the worker's context.
            this.op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => this.PerformWork(filter, userState, idWorld));
        }

        private void PerformWork(SqlFilterGamePlanLight filter, object userState, ulong idWorld)
        {
            SqlDictionaryGamePlanLight result = null;
            try
            {
                result = SqlQuery.Select<SqlTableGamePlanLight, SqlDictionaryGamePlanLight>(filter, DBConfig.DBConfig.GetWorldParameter(idWorld));
            }
            catch (Exception ex)
            {
                // The exception goes only to trace listeners and result stays null, so handlers
                // receive a null dictionary instead of an exception.
                Trace.TraceError(ex.ToString());
            }
            this.PostCompleted(result, userState);
        }

        private void PostCompleted(SqlDictionaryGamePlanLight result, object userState)
        {
            // The dictionary is passed as post state, cast back in the callback and wrapped
            // together with userState.
            this.op.PostOperationCompleted(o => this.OnCompleted(new SelectGamePlanLightCompletedEventArgs((SqlDictionaryGamePlanLight)o, userState)), result);
        }

        protected virtual void OnCompleted(SelectGamePlanLightCompletedEventArgs e)
        {
            if (this.Completed != null)
                this.Completed(this, e);
        }
    }
}
