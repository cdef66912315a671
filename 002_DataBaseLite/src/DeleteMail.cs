/*
 * Removes mail recipient rows in the background, and removes the mail itself once no recipient is
 * left. DoWork records the caller's synchronization context in op and queues PerformWork on the
 * thread pool. PerformWork runs the deletes on one connection and hands its StatusInfo to
 * PostCompleted. PostCompleted marshals OnCompleted back to the recorded context, so Completed
 * handlers run there. The Completed accessors and OnCompleted share the completed field without
 * locks.
 */
namespace DataBaseLite
{
    using Server.Sql;
    using Server.Sql.Filter;
    using Server.Sql.Object;
    using Server.Sql.Table;
    using Server.Tool;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;

    public class DeleteMail
    {
        /// <summary>
        /// Holds the operation of the latest DoWork call; PostCompleted reports through it, which
        /// also ends that operation.
        /// </summary>
        private AsyncOperation op;
        private EventHandler<DeleteMailCompletedEventArgs> completed;

        public event EventHandler<DeleteMailCompletedEventArgs> Completed
        {
            // Lock-free subscribe: Delegate.Combine builds a new list from the snapshot, and
            // CompareExchange stores it only if completed still holds that snapshot. Otherwise the
            // loop retries with the list another thread stored in the meantime.
            add
            {
                EventHandler<DeleteMailCompletedEventArgs> current = this.completed;
                EventHandler<DeleteMailCompletedEventArgs> comparand;
                do
                {
                    comparand = current;
                    EventHandler<DeleteMailCompletedEventArgs> updated = (EventHandler<DeleteMailCompletedEventArgs>) Delegate.Combine(comparand, value);
                    current = Interlocked.CompareExchange<EventHandler<DeleteMailCompletedEventArgs>>(ref this.completed, updated, comparand);
                }
                while (current != comparand);
            }
            // Uses the same retry loop as add; Delegate.Remove drops the last occurrence of value
            // and leaves the list unchanged if value is absent.
            remove
            {
                EventHandler<DeleteMailCompletedEventArgs> current = this.completed;
                EventHandler<DeleteMailCompletedEventArgs> comparand;
                do
                {
                    comparand = current;
                    EventHandler<DeleteMailCompletedEventArgs> updated = (EventHandler<DeleteMailCompletedEventArgs>) Delegate.Remove(comparand, value);
                    current = Interlocked.CompareExchange<EventHandler<DeleteMailCompletedEventArgs>>(ref this.completed, updated, comparand);
                }
                while (current != comparand);
            }
        }

        public void DoWork(SqlFilterMailRecipient filter, object userState)
        {
            this.op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => this.PerformWork(filter, userState));
        }

        private void PerformWork(SqlFilterMailRecipient filterMail, object userState)
        {
            StatusInfo info;
            SqlHandler sqlHandler = DataBaseLite.DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();
            // Deletes the recipient rows matching the filter; info then carries the status of the
            // last step that ran.
            info = SqlQuery.Delete<Server.Sql.Table.SqlTableMailRecipient>(filterMail, sqlHandler);
            if (info.Status)
            {
                // Looks up the recipients still left on the same mail. IdMail must be set here,
                // since .Value on a null id throws.
                SqlFilterMailRecipient filterObject = new SqlFilterMailRecipient {
                    IdMail = new ulong?(filterMail.IdMail.Value)
                };
                SqlDictionaryMailRecipient dictionary = SqlQuery.Select<Server.Sql.Table.SqlTableMailRecipient, SqlDictionaryMailRecipient>(filterObject, sqlHandler);
                info = dictionary.StatusInfoValue;
                // Example: mail 7 is sent to teams 3 and 5. Removing team 3's row leaves one
                // recipient and keeps the mail; removing team 5's row later leaves none and
                // deletes mail 7.
                if (info.Status && (dictionary.Data.Count<KeyValuePair<ulong, SqlMailRecipient>>() == 0))
                {
                    SqlMail objectData = new SqlMail {
                        Id = filterMail.IdMail.Value
                    };
                    info = SqlQuery.Delete<Server.Sql.Table.SqlTableMail>(objectData, sqlHandler);
                }
            }
            sqlHandler.TerminateConnection();
            this.PostCompleted(info, userState);
        }

        private void PostCompleted(StatusInfo result, object userState)
        {
            this.op.PostOperationCompleted(o => this.OnCompleted(new DeleteMailCompletedEventArgs((StatusInfo) o, userState)), result);
        }

        /// <summary>
        /// Copies completed to a local so that a handler removed on another thread between the null
        /// check and the call cannot cause a null dereference.
        /// </summary>
        protected virtual void OnCompleted(DeleteMailCompletedEventArgs e)
        {
            EventHandler<DeleteMailCompletedEventArgs> handler = this.completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
