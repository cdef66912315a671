/*
 * Loads news for one world on a thread pool thread and reports the dictionary or the caught
 * exception through Completed. DoWork stores the caller's synchronization context in op.
 * PerformWork queries with that world's connection parameters. PostCompleted posts OnCompleted to
 * the stored context, carrying the result, the untouched userState and any error.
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

    public class SelectNews
    {
        private AsyncOperation op;
        private EventHandler<SelectNewsCompletedEventArgs> completed;

        public event EventHandler<SelectNewsCompletedEventArgs> Completed
        {
            // Lock-free subscribe: a failed CompareExchange means another thread changed
            // completed, so Combine is redone on the newer list.
            add
            {
                EventHandler<SelectNewsCompletedEventArgs> current = this.completed;
                EventHandler<SelectNewsCompletedEventArgs> comparand;
                do
                {
                    comparand = current;
                    EventHandler<SelectNewsCompletedEventArgs> updated = (EventHandler<SelectNewsCompletedEventArgs>) Delegate.Combine(comparand, value);
                    current = Interlocked.CompareExchange<EventHandler<SelectNewsCompletedEventArgs>>(ref this.completed, updated, comparand);
                }
                while (current != comparand);
            }
            // Unsubscribe uses the same loop with Delegate.Remove; removing a handler that was
            // never added leaves the list as it was.
            remove
            {
                EventHandler<SelectNewsCompletedEventArgs> current = this.completed;
                EventHandler<SelectNewsCompletedEventArgs> comparand;
                do
                {
                    comparand = current;
                    EventHandler<SelectNewsCompletedEventArgs> updated = (EventHandler<SelectNewsCompletedEventArgs>) Delegate.Remove(comparand, value);
                    current = Interlocked.CompareExchange<EventHandler<SelectNewsCompletedEventArgs>>(ref this.completed, updated, comparand);
                }
                while (current != comparand);
            }
        }

        public void DoWork(SqlFilterNews filter, object userState)
        {
            this.op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => this.PerformWork(filter, userState));
        }

        private void PerformWork(SqlFilterNews filter, object userState)
        {
            // If the query throws, result stays null and error holds the exception.
            SqlDictionaryNews result = null;
            Exception error = null;
            try
            {
                // A null IdWorld or a failed query throws here, and the completion then carries
                // that as its Error.
                result = SqlQuery.Select<SqlTableNews, SqlDictionaryNews>(filter, DataBaseLite.DBConfig.DBConfig.GetWorldParameter(filter.IdWorld.Value));
            }
            catch (Exception e)
            {
                error = e;
            }
            // Posted on both paths, so a failed query still reaches the handlers, as an Error.
            this.PostCompleted(result, userState, error);
        }

        private void PostCompleted(SqlDictionaryNews result, object userState, Exception error)
        {
            // result rides as the post's state object; error and userState are captured by the
            // closure.
            this.op.PostOperationCompleted(o => this.OnCompleted(new SelectNewsCompletedEventArgs((SqlDictionaryNews) o, userState) { Error = error }), result);
        }

        protected virtual void OnCompleted(SelectNewsCompletedEventArgs e)
        {
            // Reads completed once so that a concurrent removal cannot null it between the check
            // and the call.
            EventHandler<SelectNewsCompletedEventArgs> handler = this.completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
