/*
 * Inserts an account, with a mail subject and message, through AccountHandler.Instance on a pool
 * thread, then raises Completed on the context captured when DoWork ran. An exception from the
 * insert is caught and reported through the event's Error instead of being thrown. The operation
 * reaches PostCompleted through a thread-static field that the queued work sets before it starts.
 */
using System;
using System.ComponentModel;
using System.Threading;
using DataBaseLite.Account;
using Server.Tool;
using Server.Sql.Object;

namespace DataBaseLite
{
    public class InsertAccountHandler
    {
        /// <summary>
        /// Thread-static, so concurrent requests on different pool threads each read back the
        /// operation set by their own queued work.
        /// </summary>
        [ThreadStatic]
        private static AsyncOperation op;

        public event EventHandler<DataBaseLite.InsertAccountHandlerCompletedEventArgs> Completed;

        public void DoWork(object userState, SqlAccount sqlAccount, String mailSubject, String mailMessage)
        {
            // Each call gets its own operation, handed to the pool thread that runs the request.
            AsyncOperation operation = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o => { op = operation; this.PerformWork(userState, sqlAccount, mailSubject, mailMessage); });
        }

        private void PerformWork(object userState, SqlAccount sqlAccount, String mailSubject, String mailMessage)
        {
            StatusInfo result = null;
            Exception error = null;
            try
            {
                // If the insert throws, the completion carries it as its Error.
                result = AccountHandler.Instance.InsertAccount(sqlAccount, mailSubject, mailMessage);
            }
            catch (Exception e)
            {
                error = e;
            }
            this.PostCompleted(result, userState, error);
        }

        private void PostCompleted(StatusInfo result, object userState, Exception error)
        {
            // Result is null when the insert threw.
            op.PostOperationCompleted(o => { this.OnCompleted(new InsertAccountHandlerCompletedEventArgs((StatusInfo)o, userState) { Error = error }); }, result);
        }

        protected virtual void OnCompleted(InsertAccountHandlerCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }
    }
}
