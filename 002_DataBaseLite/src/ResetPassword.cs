/*
 * Resets an account's password through AccountHandler.Instance.ResetPasswordWithCaptcha on a pool
 * thread, passing a mail subject and message, and raises Completed with the returned status on the
 * context captured by DoWork. DoWork creates the operation first, so the queued work has one to
 * post to.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Server.Tool;
using Server.Sql.Object;
using DataBaseLite.Account;

namespace DataBaseLite
{
    public class ResetPassword
    {
        private AsyncOperation op;

        public event EventHandler<DataBaseLite.ResetPasswordCompletedEventArgs> Completed;

        public void DoWork(object userState, SqlAccount sqlAccount, String subject, String message)
        {
            // Replaces any operation left from an earlier call on this instance.
            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o => { this.PerformWork(userState, sqlAccount, subject, message); });
        }

        private void PerformWork(object userState, SqlAccount sqlAccount, String subject, String message)
        {
            this.PostCompleted(AccountHandler.Instance.ResetPasswordWithCaptcha(sqlAccount, subject, message), userState);
        }

        private void PostCompleted(StatusInfo result, object userState)
        {
            op.PostOperationCompleted(o => { this.OnCompleted(new ResetPasswordCompletedEventArgs((StatusInfo)o, userState)); }, result);
        }

        protected virtual void OnCompleted(ResetPasswordCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }
    }
}
