/*
 * Writes a game plan update for one world on a thread pool thread and reports the resulting
 * StatusInfo through Completed. DoWork captures the caller's synchronization context in op and
 * queues PerformWork. PerformWork runs a single update with that world's connection parameters.
 * PostCompleted posts OnCompleted, with the status and userState, back to the captured context.
 */
namespace DataBaseLite
{
    using Server.Sql;
    using Server.Sql.Object;
    using Server.Sql.Table;
    using Server.Tool;
    using System;
    using System.ComponentModel;
    using System.ServiceModel;
    using System.Threading;

    public class UpdateGamePlanLight
    {
        /// <summary>
        /// Set by each DoWork; PostOperationCompleted on it both delivers the result and ends the
        /// operation.
        /// </summary>
        private AsyncOperation op;
        private EventHandler<UpdateGamePlanLightCompletedEventArgs> completed;

        public event EventHandler<UpdateGamePlanLightCompletedEventArgs> Completed
        {
            // Repeats Combine and CompareExchange until completed is left unchanged by other
            // threads, so no subscription is lost.
            add
            {
                EventHandler<UpdateGamePlanLightCompletedEventArgs> current = this.completed;
                EventHandler<UpdateGamePlanLightCompletedEventArgs> comparand;
                do
                {
                    comparand = current;
                    EventHandler<UpdateGamePlanLightCompletedEventArgs> updated = (EventHandler<UpdateGamePlanLightCompletedEventArgs>) Delegate.Combine(comparand, value);
                    current = Interlocked.CompareExchange<EventHandler<UpdateGamePlanLightCompletedEventArgs>>(ref this.completed, updated, comparand);
                }
                while (current != comparand);
            }
            remove
            {
                EventHandler<UpdateGamePlanLightCompletedEventArgs> current = this.completed;
                EventHandler<UpdateGamePlanLightCompletedEventArgs> comparand;
                do
                {
                    comparand = current;
                    EventHandler<UpdateGamePlanLightCompletedEventArgs> updated = (EventHandler<UpdateGamePlanLightCompletedEventArgs>) Delegate.Remove(comparand, value);
                    current = Interlocked.CompareExchange<EventHandler<UpdateGamePlanLightCompletedEventArgs>>(ref this.completed, updated, comparand);
                }
                while (current != comparand);
            }
        }

        public void DoWork(SqlGamePlanLight gamePlan, object userState, ulong idWorld)
        {
            this.op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => this.PerformWork(gamePlan, userState, idWorld));
        }

        private void PerformWork(SqlGamePlanLight gamePlan, object userState, ulong idWorld)
        {
            // The outcome of the update is handed on as the returned StatusInfo, which handlers
            // read from the event args.
            StatusInfo result = SqlQuery.Update<SqlTableGamePlanLight, SqlGamePlanLight>(gamePlan, DataBaseLite.DBConfig.DBConfig.GetWorldParameter(idWorld));
            this.PostCompleted(result, userState);
        }

        private void PostCompleted(StatusInfo result, object userState)
        {
            // The status rides as the post's state and is cast back; userState comes back
            // unchanged for matching the request.
            this.op.PostOperationCompleted(o => this.OnCompleted(new UpdateGamePlanLightCompletedEventArgs((StatusInfo) o, userState)), result);
        }

        protected virtual void OnCompleted(UpdateGamePlanLightCompletedEventArgs e)
        {
            // The local copy guards against an unsubscribe on another thread between the null
            // check and the call.
            EventHandler<UpdateGamePlanLightCompletedEventArgs> handler = this.completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
