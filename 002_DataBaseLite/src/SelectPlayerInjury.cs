/*
 * Queries player injuries for the world named in the filter on a thread pool thread and reports
 * the dictionary through Completed. DoWork captures the synchronization context in op and queues
 * PerformWork. PerformWork runs the select and passes the result, with the caller's userState, to
 * PostCompleted. PostCompleted posts OnCompleted to the captured context.
 */
namespace DataBaseLite
{
    using Server.Sql;
    using Server.Sql.Filter;
    using Server.Sql.Object;
    using Server.Sql.Table;
    using System;
    using System.ComponentModel;
    using System.ServiceModel;
    using System.Threading;

    public class SelectPlayerInjury
    {
        private AsyncOperation op;
        private EventHandler<SelectPlayerInjuryCompletedEventArgs> completed;

        public event EventHandler<SelectPlayerInjuryCompletedEventArgs> Completed
        {
            // Combine and CompareExchange repeat until completed was not changed by another thread
            // in between.
            add
            {
                EventHandler<SelectPlayerInjuryCompletedEventArgs> current = this.completed;
                EventHandler<SelectPlayerInjuryCompletedEventArgs> comparand;
                do
                {
                    comparand = current;
                    EventHandler<SelectPlayerInjuryCompletedEventArgs> updated = (EventHandler<SelectPlayerInjuryCompletedEventArgs>) Delegate.Combine(comparand, value);
                    current = Interlocked.CompareExchange<EventHandler<SelectPlayerInjuryCompletedEventArgs>>(ref this.completed, updated, comparand);
                }
                while (current != comparand);
            }
            remove
            {
                EventHandler<SelectPlayerInjuryCompletedEventArgs> current = this.completed;
                EventHandler<SelectPlayerInjuryCompletedEventArgs> comparand;
                do
                {
                    comparand = current;
                    EventHandler<SelectPlayerInjuryCompletedEventArgs> updated = (EventHandler<SelectPlayerInjuryCompletedEventArgs>) Delegate.Remove(comparand, value);
                    current = Interlocked.CompareExchange<EventHandler<SelectPlayerInjuryCompletedEventArgs>>(ref this.completed, updated, comparand);
                }
                while (current != comparand);
            }
        }

        public void DoWork(SqlFilterPlayerInjury filter, object userState)
        {
            this.op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => this.PerformWork(filter, userState));
        }

        private void PerformWork(SqlFilterPlayerInjury filter, object userState)
        {
            // The filter's IdWorld must be set, since .Value on a null id throws before any query
            // runs. Its value picks that world's connection parameters.
            SqlDictionaryPlayerInjury result = SqlQuery.Select<SqlTablePlayerInjury, SqlDictionaryPlayerInjury>(filter, DataBaseLite.DBConfig.DBConfig.GetWorldParameter((ulong) filter.IdWorld.Value));
            this.PostCompleted(result, userState);
        }

        private void PostCompleted(SqlDictionaryPlayerInjury result, object userState)
        {
            // The dictionary is passed as the post's state and cast back; userState is returned
            // unchanged so the caller can tell which request finished.
            this.op.PostOperationCompleted(o => this.OnCompleted(new SelectPlayerInjuryCompletedEventArgs((SqlDictionaryPlayerInjury) o, userState)), result);
        }

        protected virtual void OnCompleted(SelectPlayerInjuryCompletedEventArgs e)
        {
            // The local copy keeps a handler removed on another thread from leaving a null
            // delegate between the check and the call.
            EventHandler<SelectPlayerInjuryCompletedEventArgs> handler = this.completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
