/*
 * Reads the player face rows of one world that match a filter on a pool thread and raises
 * Completed with the resulting dictionary. DoWork creates an AsyncOperation on the calling thread.
 * The work item stores it in a thread-static field before calling PerformWork. PostCompleted,
 * running on that same thread, reads the field to post the result back to the captured context.
 */
namespace DataBaseLite
{
    using Server.Sql.Filter;
    using Server.Sql.Object;
    using Server.Sql.Table;
    using System;
    using System.ComponentModel;
    using System.Threading;

    public class SelectPlayerFace
    {
        /// <summary>
        /// Each thread has its own copy, so a value written inside a work item is seen only by code
        /// on that pool thread. PostCompleted finds the right operation only because it runs on the
        /// thread that set it. A pool thread keeps its last value between work items.
        /// </summary>
        [ThreadStatic]
        private static AsyncOperation op;
        private EventHandler<SelectPlayerFaceCompletedEventArgs> SelectPlayerFaceOperationCompleted;

        public event EventHandler<SelectPlayerFaceCompletedEventArgs> Completed
        {
            add
            {
                EventHandler<SelectPlayerFaceCompletedEventArgs> comparand;
                EventHandler<SelectPlayerFaceCompletedEventArgs> selectPlayerFaceOperationCompleted = this.SelectPlayerFaceOperationCompleted;
                do
                {
                    comparand = selectPlayerFaceOperationCompleted;
                    EventHandler<SelectPlayerFaceCompletedEventArgs> updated = (EventHandler<SelectPlayerFaceCompletedEventArgs>) Delegate.Combine(comparand, value);
                    selectPlayerFaceOperationCompleted = Interlocked.CompareExchange<EventHandler<SelectPlayerFaceCompletedEventArgs>>(ref this.SelectPlayerFaceOperationCompleted, updated, comparand);
                }
                while (selectPlayerFaceOperationCompleted != comparand);
            }
            remove
            {
                EventHandler<SelectPlayerFaceCompletedEventArgs> comparand;
                EventHandler<SelectPlayerFaceCompletedEventArgs> selectPlayerFaceOperationCompleted = this.SelectPlayerFaceOperationCompleted;
                do
                {
                    comparand = selectPlayerFaceOperationCompleted;
                    EventHandler<SelectPlayerFaceCompletedEventArgs> updated = (EventHandler<SelectPlayerFaceCompletedEventArgs>) Delegate.Remove(comparand, value);
                    selectPlayerFaceOperationCompleted = Interlocked.CompareExchange<EventHandler<SelectPlayerFaceCompletedEventArgs>>(ref this.SelectPlayerFaceOperationCompleted, updated, comparand);
                }
                while (selectPlayerFaceOperationCompleted != comparand);
            }
        }

        /// <summary>
        /// Each call posts through its own operation, held by the pool thread that runs it, so
        /// calls on one instance may overlap.
        /// </summary>
        public void DoWork(SqlFilterPlayerFace filter, object userState, ulong idWorld)
        {
            // Made on the caller's thread so that it captures that thread's synchronization
            // context. The lambda carries it to the pool thread.
            AsyncOperation operation = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(new WaitCallback((o) =>
                {
                    // Must come before PerformWork. PostCompleted reads op on this thread, and
                    // without the assignment it would see a value left by an earlier work item, or
                    // null.
                    op = operation;
                    this.PerformWork(filter, userState, idWorld);
                }));
        }

        private void PerformWork(SqlFilterPlayerFace filter, object userState, ulong idWorld)
        {
            // The select's dictionary is passed on as returned.
            this.PostCompleted(Server.Sql.SqlQuery.Select<SqlTablePlayerFace, SqlDictionaryPlayerFace>(filter, DataBaseLite.DBConfig.DBConfig.GetWorldParameter(idWorld)), userState);
        }

        private void PostCompleted(SqlDictionaryPlayerFace result, object userState)
        {
            // op here is this thread's copy, set at the start of the current work item. Posting
            // ends that operation and runs the callback on its context.
            op.PostOperationCompleted(new SendOrPostCallback((o) =>
                {
                    this.OnCompleted(new SelectPlayerFaceCompletedEventArgs((SqlDictionaryPlayerFace)o, userState));
                }), result);
        }

        protected virtual void OnCompleted(SelectPlayerFaceCompletedEventArgs e)
        {
            // Copying to a local keeps a handler removed on another thread from causing a
            // NullReferenceException after the check.
            EventHandler<SelectPlayerFaceCompletedEventArgs> selectPlayerFaceOperationCompleted = this.SelectPlayerFaceOperationCompleted;
            if (selectPlayerFaceOperationCompleted != null)
            {
                selectPlayerFaceOperationCompleted(this, e);
            }
        }
    }
}
