/*
 * Fetches mail through the joined mail table on a worker thread, then marks the matching recipient
 * rows as received. DoWork captures the synchronization context in op and queues PerformWork.
 * PerformWork uses the shared connection parameters rather than a per-world one. It hands the mail
 * dictionary, or null, to PostCompleted, which raises Completed on the captured context.
 */
namespace DataBaseLite
{
    using Server.Sql;
    using Server.Sql.Filter;
    using Server.Sql.Join;
    using Server.Sql.Object;
    using System;
    using System.ComponentModel;
    using System.ServiceModel;
    using System.Threading;

    public class SelectMail
    {
        private AsyncOperation op;
        private EventHandler<SelectMailCompletedEventArgs> completed;

        public event EventHandler<SelectMailCompletedEventArgs> Completed
        {
            // Subscribe retries Combine plus CompareExchange until no other thread has changed
            // completed in between.
            add
            {
                EventHandler<SelectMailCompletedEventArgs> current = this.completed;
                EventHandler<SelectMailCompletedEventArgs> comparand;
                do
                {
                    comparand = current;
                    EventHandler<SelectMailCompletedEventArgs> updated = (EventHandler<SelectMailCompletedEventArgs>) Delegate.Combine(comparand, value);
                    current = Interlocked.CompareExchange<EventHandler<SelectMailCompletedEventArgs>>(ref this.completed, updated, comparand);
                }
                while (current != comparand);
            }
            remove
            {
                EventHandler<SelectMailCompletedEventArgs> current = this.completed;
                EventHandler<SelectMailCompletedEventArgs> comparand;
                do
                {
                    comparand = current;
                    EventHandler<SelectMailCompletedEventArgs> updated = (EventHandler<SelectMailCompletedEventArgs>) Delegate.Remove(comparand, value);
                    current = Interlocked.CompareExchange<EventHandler<SelectMailCompletedEventArgs>>(ref this.completed, updated, comparand);
                }
                while (current != comparand);
            }
        }

        public void DoWork(SqlFilterMail filter)
        {
            this.op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => this.PerformWork(filter));
        }

        private void PerformWork(SqlFilterMail filter)
        {
            SqlDictionaryMail result;
            try
            {
                // The select runs before the update, so the returned rows show the Recept values
                // as they were before this read.
                result = SqlQuery.Select<SqlTableJoinMail, SqlDictionaryMail>(filter, DataBaseLite.DBConfig.DBConfig.ConnectionParameters);
                SqlMailRecipient objectDataToUpdate = new SqlMailRecipient {
                    Recept = true
                };
                // Sets Recept to true on the recipient rows chosen by the same filter, marking the
                // fetched mail as received.
                SqlQuery.Update<Server.Sql.Table.SqlTableMailRecipient>(objectDataToUpdate, filter, DataBaseLite.DBConfig.DBConfig.ConnectionParameters);
            }
            catch (Exception)
            {
                // An exception from either the select or the update yields null, so handlers get
                // no data even when the select itself succeeded.
                result = null;
            }
            this.PostCompleted(result);
        }

        private void PostCompleted(SqlDictionaryMail result)
        {
            this.op.PostOperationCompleted(o => this.OnCompleted(new SelectMailCompletedEventArgs((SqlDictionaryMail) o)), result);
        }

        protected virtual void OnCompleted(SelectMailCompletedEventArgs e)
        {
            // The local copy keeps a concurrent unsubscribe from nulling the delegate between the
            // check and the call.
            EventHandler<SelectMailCompletedEventArgs> handler = this.completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
