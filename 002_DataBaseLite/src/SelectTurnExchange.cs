/*
 * Selects the turn exchange rows of one world that match a filter on a pool thread. The
 * AsyncOperation created in DoWork is threaded through PerformWork and PostCompleted as an
 * argument, with no instance field involved. Completed is raised with the resulting dictionary on
 * the synchronization context captured when DoWork was called.
 */
namespace DataBaseLite
{
    using Server.Sql.Filter;
    using Server.Sql.Object;
    using Server.Sql.Table;
    using System;
    using System.ComponentModel;
    using System.Threading;

    public class SelectTurnExchange
    {
        /// <summary>
        /// Backing delegate for Completed. It is written only through the compare-exchange loops.
        /// </summary>
        private EventHandler<SelectTurnExchangeCompletedEventArgs> SelectTurnExchangeOperationCompleted;

        public event EventHandler<SelectTurnExchangeCompletedEventArgs> Completed
        {
            // Builds the combined list and stores it only if CompareExchange sees the same
            // delegate that was read, retrying otherwise so no concurrent subscription is
            // overwritten.
            add
            {
                EventHandler<SelectTurnExchangeCompletedEventArgs> comparand;
                EventHandler<SelectTurnExchangeCompletedEventArgs> selectTurnExchangeOperationCompleted = this.SelectTurnExchangeOperationCompleted;
                do
                {
                    comparand = selectTurnExchangeOperationCompleted;
                    EventHandler<SelectTurnExchangeCompletedEventArgs> updated = (EventHandler<SelectTurnExchangeCompletedEventArgs>) Delegate.Combine(comparand, value);
                    selectTurnExchangeOperationCompleted = Interlocked.CompareExchange<EventHandler<SelectTurnExchangeCompletedEventArgs>>(ref this.SelectTurnExchangeOperationCompleted, updated, comparand);
                }
                while (selectTurnExchangeOperationCompleted != comparand);
            }
            // Removal repeats the same loop with Delegate.Remove.
            remove
            {
                EventHandler<SelectTurnExchangeCompletedEventArgs> comparand;
                EventHandler<SelectTurnExchangeCompletedEventArgs> selectTurnExchangeOperationCompleted = this.SelectTurnExchangeOperationCompleted;
                do
                {
                    comparand = selectTurnExchangeOperationCompleted;
                    EventHandler<SelectTurnExchangeCompletedEventArgs> updated = (EventHandler<SelectTurnExchangeCompletedEventArgs>) Delegate.Remove(comparand, value);
                    selectTurnExchangeOperationCompleted = Interlocked.CompareExchange<EventHandler<SelectTurnExchangeCompletedEventArgs>>(ref this.SelectTurnExchangeOperationCompleted, updated, comparand);
                }
                while (selectTurnExchangeOperationCompleted != comparand);
            }
        }

        /// <summary>
        /// Each call keeps its own operation and posts its result through it, so calls may
        /// overlap.
        /// </summary>
        public void DoWork(SqlFilterTurnExchange filter, object userState, ulong idWorld)
        {
            // Captures the calling thread's context now, because by the time the work item runs,
            // the code is on a pool thread.
            AsyncOperation operation = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(new WaitCallback((o) =>
                {
                    this.PerformWork(filter, userState, idWorld, operation);
                }));
        }

        private void PerformWork(SqlFilterTurnExchange filter, object userState, ulong idWorld, AsyncOperation operation)
        {
            // The query runs on the pool thread, and its dictionary goes to PostCompleted
            // unchanged.
            this.PostCompleted(Server.Sql.SqlQuery.Select<SqlTableTurnExchange, SqlDictionaryTurnExchange>(filter, DataBaseLite.DBConfig.DBConfig.GetWorldParameter(idWorld)), userState, operation);
        }

        private void PostCompleted(SqlDictionaryTurnExchange result, object userState, AsyncOperation operation)
        {
            // Marshals the callback to the captured context and completes the operation. The
            // result is the state object cast back inside.
            operation.PostOperationCompleted(new SendOrPostCallback((o) =>
                {
                    this.OnCompleted(new SelectTurnExchangeCompletedEventArgs((SqlDictionaryTurnExchange)o, userState));
                }), result);
        }

        protected virtual void OnCompleted(SelectTurnExchangeCompletedEventArgs e)
        {
            // The field is read once so that the check and the call use the same delegate.
            EventHandler<SelectTurnExchangeCompletedEventArgs> selectTurnExchangeOperationCompleted = this.SelectTurnExchangeOperationCompleted;
            if (selectTurnExchangeOperationCompleted != null)
            {
                selectTurnExchangeOperationCompleted(this, e);
            }
        }
    }
}
