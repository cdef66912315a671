/*
 * Runs a championship query for one world on a thread pool thread and reports the rows, or the
 * exception that stopped the query, through Completed. DoWork captures the calling synchronization
 * context in op. PerformWork picks the connection parameters from the filter's world id.
 * PostCompleted then posts OnCompleted to the captured context with the result, the caller's
 * userState and the error.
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

    public class SelectChampionship
    {
        private AsyncOperation op;
        private EventHandler<SelectChampionshipCompletedEventArgs> completed;

        public event EventHandler<SelectChampionshipCompletedEventArgs> Completed
        {
            // Lock-free subscribe; the loop repeats until no other thread has changed completed
            // between the read and the CompareExchange.
            add
            {
                EventHandler<SelectChampionshipCompletedEventArgs> current = this.completed;
                EventHandler<SelectChampionshipCompletedEventArgs> comparand;
                do
                {
                    comparand = current;
                    EventHandler<SelectChampionshipCompletedEventArgs> updated = (EventHandler<SelectChampionshipCompletedEventArgs>) Delegate.Combine(comparand, value);
                    current = Interlocked.CompareExchange<EventHandler<SelectChampionshipCompletedEventArgs>>(ref this.completed, updated, comparand);
                }
                while (current != comparand);
            }
            remove
            {
                EventHandler<SelectChampionshipCompletedEventArgs> current = this.completed;
                EventHandler<SelectChampionshipCompletedEventArgs> comparand;
                do
                {
                    comparand = current;
                    EventHandler<SelectChampionshipCompletedEventArgs> updated = (EventHandler<SelectChampionshipCompletedEventArgs>) Delegate.Remove(comparand, value);
                    current = Interlocked.CompareExchange<EventHandler<SelectChampionshipCompletedEventArgs>>(ref this.completed, updated, comparand);
                }
                while (current != comparand);
            }
        }

        public void DoWork(SqlFilterChampionship filter, object userState)
        {
            this.op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => this.PerformWork(filter, userState));
        }

        private void PerformWork(SqlFilterChampionship filter, object userState)
        {
            // When the query throws, result stays null and error holds the exception.
            SqlDictionaryChampionship result = null;
            Exception error = null;
            try
            {
                // The filter must carry a world id; IdWorld.Value throws on a null id, and the
                // completion then carries that as its Error.
                result = SqlQuery.Select<SqlTableChampionship, SqlDictionaryChampionship>(filter, DataBaseLite.DBConfig.DBConfig.GetWorldParameter(filter.IdWorld.Value));
            }
            catch (Exception e)
            {
                error = e;
            }
            // Posted on both the success and the failure path, so every DoWork leads to one
            // OnCompleted call.
            this.PostCompleted(result, userState, error);
        }

        private void PostCompleted(SqlDictionaryChampionship result, object userState, Exception error)
        {
            // result travels as the post's state argument and is cast back. error and userState
            // reach the args through the closure, with userState returned unchanged so a caller
            // can match the completion to its request.
            this.op.PostOperationCompleted(o => this.OnCompleted(new SelectChampionshipCompletedEventArgs((SqlDictionaryChampionship) o, userState) { Error = error }), result);
        }

        protected virtual void OnCompleted(SelectChampionshipCompletedEventArgs e)
        {
            // The local copy guards against a handler being removed between the null check and the
            // call.
            EventHandler<SelectChampionshipCompletedEventArgs> handler = this.completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
