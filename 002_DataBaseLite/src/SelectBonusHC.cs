/*
 * Selects the bonus HC rows of one world that match a SqlFiterBonusHC filter, away from the
 * calling thread. DoWork makes an AsyncOperation, and the work item passes it to PerformWork and
 * then PostCompleted. PostCompleted raises Completed with the dictionary on the context that was
 * current when DoWork ran.
 */
namespace DataBaseLite
{
    using Server.Sql.Filter;
    using Server.Sql.Object;
    using Server.Sql.Table;
    using System;
    using System.ComponentModel;
    using System.Threading;

    public class SelectBonusHC
    {
        /// <summary>
        /// Backing delegate for Completed. Only the compare-exchange loops write it.
        /// </summary>
        private EventHandler<SelectBonusHCCompletedEventArgs> SelectBonusHCOperationCompleted;

        public event EventHandler<SelectBonusHCCompletedEventArgs> Completed
        {
            // Combines the handler into a new list and publishes it only if the field still equals
            // the value read. Otherwise it retries.
            add
            {
                EventHandler<SelectBonusHCCompletedEventArgs> comparand;
                EventHandler<SelectBonusHCCompletedEventArgs> selectBonusHCOperationCompleted = this.SelectBonusHCOperationCompleted;
                do
                {
                    comparand = selectBonusHCOperationCompleted;
                    EventHandler<SelectBonusHCCompletedEventArgs> updated = (EventHandler<SelectBonusHCCompletedEventArgs>) Delegate.Combine(comparand, value);
                    selectBonusHCOperationCompleted = Interlocked.CompareExchange<EventHandler<SelectBonusHCCompletedEventArgs>>(ref this.SelectBonusHCOperationCompleted, updated, comparand);
                }
                while (selectBonusHCOperationCompleted != comparand);
            }
            // Same loop, using Delegate.Remove.
            remove
            {
                EventHandler<SelectBonusHCCompletedEventArgs> comparand;
                EventHandler<SelectBonusHCCompletedEventArgs> selectBonusHCOperationCompleted = this.SelectBonusHCOperationCompleted;
                do
                {
                    comparand = selectBonusHCOperationCompleted;
                    EventHandler<SelectBonusHCCompletedEventArgs> updated = (EventHandler<SelectBonusHCCompletedEventArgs>) Delegate.Remove(comparand, value);
                    selectBonusHCOperationCompleted = Interlocked.CompareExchange<EventHandler<SelectBonusHCCompletedEventArgs>>(ref this.SelectBonusHCOperationCompleted, updated, comparand);
                }
                while (selectBonusHCOperationCompleted != comparand);
            }
        }

        /// <summary>
        /// Each call completes on its own operation, so calls may overlap on one instance.
        /// </summary>
        public void DoWork(SqlFiterBonusHC filter, object userState, ulong idWorld)
        {
            // Creating the operation here captures the caller's synchronization context, which is
            // where Completed will later be raised.
            AsyncOperation op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(new WaitCallback((o) =>
                {
                    this.PerformWork(filter, userState, idWorld, op);
                }));
        }

        private void PerformWork(SqlFiterBonusHC filter, object userState, ulong idWorld, AsyncOperation op)
        {
            // Query and post happen in one step on the pool thread. The returned dictionary is
            // handed on unchecked.
            this.PostCompleted(Server.Sql.SqlQuery.Select<SqlTableBonusHC, SqlDictionaryBonusHC>(filter, DataBaseLite.DBConfig.DBConfig.GetWorldParameter(idWorld)), userState, op);
        }

        private void PostCompleted(SqlDictionaryBonusHC result, object userState, AsyncOperation op)
        {
            // Posts to the captured context and finishes op. A second post on the same operation
            // is not allowed.
            op.PostOperationCompleted(new SendOrPostCallback((o) =>
            {
                this.OnCompleted(new SelectBonusHCCompletedEventArgs((SqlDictionaryBonusHC) o, userState));
            }), result);
        }

        protected virtual void OnCompleted(SelectBonusHCCompletedEventArgs e)
        {
            // A single read of the field keeps the null check and the invocation consistent.
            EventHandler<SelectBonusHCCompletedEventArgs> selectBonusHCOperationCompleted = this.SelectBonusHCOperationCompleted;
            if (selectBonusHCOperationCompleted != null)
            {
                selectBonusHCOperationCompleted(this, e);
            }
        }
    }
}
