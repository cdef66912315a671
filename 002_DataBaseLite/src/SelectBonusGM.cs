/*
 * Runs a filtered select of the bonus GM rows of one world on a pool thread and reports the
 * dictionary through Completed. The AsyncOperation made in DoWork is passed as an argument down to
 * PostCompleted, so each call posts back to the context of the thread that started it.
 */
namespace DataBaseLite
{
    using Server.Sql.Filter;
    using Server.Sql.Object;
    using Server.Sql.Table;
    using System;
    using System.ComponentModel;
    using System.Threading;

    public class SelectBonusGM
    {
        /// <summary>
        /// Backing delegate for Completed. Subscriptions reach it only through the retry loops.
        /// </summary>
        private EventHandler<SelectBonusGMCompletedEventArgs> SelectBonusGMOperationCompleted;

        public event EventHandler<SelectBonusGMCompletedEventArgs> Completed
        {
            // CompareExchange stores the combined list only if no other thread replaced it since
            // the read. On a mismatch, the loop runs again.
            add
            {
                EventHandler<SelectBonusGMCompletedEventArgs> comparand;
                EventHandler<SelectBonusGMCompletedEventArgs> selectBonusGMOperationCompleted = this.SelectBonusGMOperationCompleted;
                do
                {
                    comparand = selectBonusGMOperationCompleted;
                    EventHandler<SelectBonusGMCompletedEventArgs> updated = (EventHandler<SelectBonusGMCompletedEventArgs>) Delegate.Combine(comparand, value);
                    selectBonusGMOperationCompleted = Interlocked.CompareExchange<EventHandler<SelectBonusGMCompletedEventArgs>>(ref this.SelectBonusGMOperationCompleted, updated, comparand);
                }
                while (selectBonusGMOperationCompleted != comparand);
            }
            // Removal follows the same retry pattern.
            remove
            {
                EventHandler<SelectBonusGMCompletedEventArgs> comparand;
                EventHandler<SelectBonusGMCompletedEventArgs> selectBonusGMOperationCompleted = this.SelectBonusGMOperationCompleted;
                do
                {
                    comparand = selectBonusGMOperationCompleted;
                    EventHandler<SelectBonusGMCompletedEventArgs> updated = (EventHandler<SelectBonusGMCompletedEventArgs>) Delegate.Remove(comparand, value);
                    selectBonusGMOperationCompleted = Interlocked.CompareExchange<EventHandler<SelectBonusGMCompletedEventArgs>>(ref this.SelectBonusGMOperationCompleted, updated, comparand);
                }
                while (selectBonusGMOperationCompleted != comparand);
            }
        }

        /// <summary>
        /// Each call completes on its own operation, so calls may overlap on one instance.
        /// </summary>
        public void DoWork(SqlFilterBonusGM filter, object userState, ulong idWorld)
        {
            // Must be created before queuing, while still on the caller's thread, because that is
            // the context it will post back to.
            AsyncOperation op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(new WaitCallback((o) =>
                {
                    this.PerformWork(filter, userState, idWorld, op);
                }));
        }

        private void PerformWork(SqlFilterBonusGM filter, object userState, ulong idWorld, AsyncOperation op)
        {
            // The dictionary from the select goes straight to PostCompleted. Nothing here inspects
            // or changes it.
            this.PostCompleted(Server.Sql.SqlQuery.Select<SqlTableBonusGM, SqlDictionaryBonusGM>(filter, DataBaseLite.DBConfig.DBConfig.GetWorldParameter(idWorld)), userState, op);
        }

        private void PostCompleted(SqlDictionaryBonusGM result, object userState, AsyncOperation op)
        {
            // The result is passed as the state object and cast back inside the callback, which
            // runs on the captured context.
            op.PostOperationCompleted(new SendOrPostCallback((o) =>
                {
                    this.OnCompleted(new SelectBonusGMCompletedEventArgs((SqlDictionaryBonusGM) o, userState));
                }), result);
        }

        protected virtual void OnCompleted(SelectBonusGMCompletedEventArgs e)
        {
            // The handler list is read once, so a removal on another thread cannot null it after
            // the check.
            EventHandler<SelectBonusGMCompletedEventArgs> selectBonusGMOperationCompleted = this.SelectBonusGMOperationCompleted;
            if (selectBonusGMOperationCompleted != null)
            {
                selectBonusGMOperationCompleted(this, e);
            }
        }
    }
}
