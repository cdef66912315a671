/*
 * Reads the bonus assistant rows of one world that match a filter, off the calling thread. DoWork
 * creates an AsyncOperation and carries it through the queued lambda into PerformWork and
 * PostCompleted, so no per-call state lives on the instance. The dictionary the select returns is
 * raised through Completed on the context the operation captured.
 */
namespace DataBaseLite
{
    using Server.Sql.Filter;
    using Server.Sql.Object;
    using Server.Sql.Table;
    using System;
    using System.ComponentModel;
    using System.Threading;

    public class SelectBonusAssitant
    {
        /// <summary>
        /// Backing delegate for Completed. It is changed only by the compare-exchange loops below.
        /// </summary>
        private EventHandler<SelectBonusAssitantCompletedEventArgs> SelectBonusAssitantOperationCompleted;

        public event EventHandler<SelectBonusAssitantCompletedEventArgs> Completed
        {
            // Retries Delegate.Combine until CompareExchange finds the field unchanged since it
            // was read, so concurrent subscriptions are not lost.
            add
            {
                EventHandler<SelectBonusAssitantCompletedEventArgs> comparand;
                EventHandler<SelectBonusAssitantCompletedEventArgs> selectBonusAssitantOperationCompleted = this.SelectBonusAssitantOperationCompleted;
                do
                {
                    comparand = selectBonusAssitantOperationCompleted;
                    EventHandler<SelectBonusAssitantCompletedEventArgs> updated = (EventHandler<SelectBonusAssitantCompletedEventArgs>) Delegate.Combine(comparand, value);
                    selectBonusAssitantOperationCompleted = Interlocked.CompareExchange<EventHandler<SelectBonusAssitantCompletedEventArgs>>(ref this.SelectBonusAssitantOperationCompleted, updated, comparand);
                }
                while (selectBonusAssitantOperationCompleted != comparand);
            }
            // Same loop with Delegate.Remove. An unknown handler leaves the list as it was.
            remove
            {
                EventHandler<SelectBonusAssitantCompletedEventArgs> comparand;
                EventHandler<SelectBonusAssitantCompletedEventArgs> selectBonusAssitantOperationCompleted = this.SelectBonusAssitantOperationCompleted;
                do
                {
                    comparand = selectBonusAssitantOperationCompleted;
                    EventHandler<SelectBonusAssitantCompletedEventArgs> updated = (EventHandler<SelectBonusAssitantCompletedEventArgs>) Delegate.Remove(comparand, value);
                    selectBonusAssitantOperationCompleted = Interlocked.CompareExchange<EventHandler<SelectBonusAssitantCompletedEventArgs>>(ref this.SelectBonusAssitantOperationCompleted, updated, comparand);
                }
                while (selectBonusAssitantOperationCompleted != comparand);
            }
        }

        /// <summary>
        /// Each call completes on its own operation, so calls may overlap on one instance.
        /// </summary>
        public void DoWork(SqlFilterBonusAssitant filter, object userState, ulong idWorld)
        {
            // Created on the calling thread so that it captures that thread's synchronization
            // context. The lambda then hands it to the pool thread.
            AsyncOperation op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(new WaitCallback((o) =>
                {
                    this.PerformWork(filter, userState, idWorld, op);
                }));
        }

        private void PerformWork(SqlFilterBonusAssitant filter, object userState, ulong idWorld, AsyncOperation op)
        {
            // The select runs on the pool thread, and its dictionary becomes the event result as
            // returned, with no check here.
            this.PostCompleted(Server.Sql.SqlQuery.Select<SqlTableBonusAssitant, SqlDictionaryBonusAssitant>(filter, DataBaseLite.DBConfig.DBConfig.GetWorldParameter(idWorld)), userState, op);
        }

        private void PostCompleted(SqlDictionaryBonusAssitant result, object userState, AsyncOperation op)
        {
            // Marshals the callback to the captured context and completes op. Each operation can
            // post its completion only once.
            op.PostOperationCompleted(new SendOrPostCallback((o) =>
            {
                this.OnCompleted(new SelectBonusAssitantCompletedEventArgs((SqlDictionaryBonusAssitant) o, userState));
            }), result);
        }

        protected virtual void OnCompleted(SelectBonusAssitantCompletedEventArgs e)
        {
            // The local copy keeps a concurrent removal from nulling the delegate between the
            // check and the call.
            EventHandler<SelectBonusAssitantCompletedEventArgs> selectBonusAssitantOperationCompleted = this.SelectBonusAssitantOperationCompleted;
            if (selectBonusAssitantOperationCompleted != null)
            {
                selectBonusAssitantOperationCompleted(this, e);
            }
        }
    }
}
