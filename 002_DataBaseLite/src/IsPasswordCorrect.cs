/*
 * Checks an account's password through AccountHandler.Instance on a pool thread and raises
 * Completed with the returned status on the context captured by DoWork. The instance field holds
 * the operation from the most recent DoWork call, and PostCompleted completes that operation.
 */
using System;
using System.ComponentModel;
using System.Threading;
using DataBaseLite.Account;
using Server.Tool;
using Server.Sql.Object;

namespace DataBaseLite
{
    public class IsPasswordCorrect
    {
        private AsyncOperation op;

        public event EventHandler<IsPasswordCorrectCompletedEventArgs> Completed;

        public void DoWork(object userState, SqlAccount sqlAccount)
        {
            this.op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o => { this.PerformWork(userState, sqlAccount); });
        }

        private void PerformWork(object userState, SqlAccount sqlAccount)
        {
            this.PostCompleted(AccountHandler.Instance.IsPasswordCorrect(sqlAccount), userState);
        }

        private void PostCompleted(StatusInfo result, object userState)
        {
            // The status travels as the posted state object and is cast back to StatusInfo on the
            // target context.
            this.op.PostOperationCompleted(o => { this.OnCompleted(new IsPasswordCorrectCompletedEventArgs((StatusInfo)o, userState)); }, result);
        }

        protected virtual void OnCompleted(IsPasswordCorrectCompletedEventArgs e)
        {
            if (this.Completed != null)
                this.Completed(this, e);
        }
    }
}
