/*
 * Sends a sponsorship message from an account to an email address without blocking the caller. The
 * subject and message are passed through to the singleton account handler on a pool thread. The
 * handler's StatusInfo is then reported through Completed. DoWork captures the calling context in
 * op, and PostCompleted raises the event back on that context.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace DataBaseLite {
    public class SendSponsorship {
        AsyncOperation op;

        public event EventHandler<SendSponsorshipCompletedEventArgs> Completed;

        /// <summary>
        /// Unlike most of these request classes, userState comes first in the argument list.
        /// </summary>
        public void DoWork(object userState, 
            Server.Sql.Object.SqlAccount sqlAccount, 
            string emailSponsorship, 
            string subject, 
            string message) {
            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(delegate(object o) {
                this.PerformWork(userState, sqlAccount, emailSponsorship, subject, message);
            });
        }

        private void PerformWork(object userState, 
            Server.Sql.Object.SqlAccount sqlAccount, 
            string emailSponsorship, 
            string subject, 
            string message) {
            // The email address, subject and message reach the account handler exactly as given;
            // nothing is checked at this point.
            Server.Tool.StatusInfo result = Account.AccountHandler.Instance.SendSponsorship(sqlAccount, emailSponsorship, subject, message);
            this.PostCompleted(result, userState);
        }

        /// <summary>
        /// Runs on the worker thread; the handler raising Completed runs later on the context held
        /// in op.
        /// </summary>
        void PostCompleted(Server.Tool.StatusInfo result, object userState) {
            op.PostOperationCompleted(delegate(object o) {
                this.OnCompleted(new SendSponsorshipCompletedEventArgs((Server.Tool.StatusInfo)o, userState));
            }, result);
        }

        protected virtual void OnCompleted(SendSponsorshipCompletedEventArgs e) {
            EventHandler<SendSponsorshipCompletedEventArgs> handler = Completed;
            if (handler != null) {
                handler(this, e);
            }
        }
    }
}
