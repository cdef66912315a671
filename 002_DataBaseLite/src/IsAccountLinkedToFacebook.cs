/*
 * Asks AccountHandler on a thread-pool thread whether an account is linked to Facebook. It then
 * raises Completed with that bool and the caller's userState on the context saved by DoWork.
 */
using System;
using Server.Sql.Filter;
using Server.Sql.Table;
using Server.Sql.Object;
using Server.Sql.Join;
using System.Threading;
using System.ComponentModel;
using DataBaseLite.DBConfig;
using DataBaseLite.Account;

namespace DataBaseLite
{
    public class IsAccountLinkedToFacebook
    {
        AsyncOperation op;
        public event EventHandler<IsAccountLinkedToFacebookCompletedEventArgs> Completed;

        public void DoWork(ulong _idAccount, object userState)
        {
            // Saved before the work is queued, since the worker reads op when it posts its result.
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o =>
            { PerformWork(_idAccount, userState); });
        }
        private void PerformWork(ulong _idAccount, object userState)
        {
            bool res = AccountHandler.Instance.IsLinkedToFacebook(_idAccount);
            PostCompleted(res, userState);
        }
        private void PostCompleted(bool result, object userState)
        {
            // The bool is boxed as callback state and unboxed inside the lambda on the saved
            // context.
            op.PostOperationCompleted(o => OnCompleted(new IsAccountLinkedToFacebookCompletedEventArgs((bool)o, userState)), result);
        }
        protected virtual void OnCompleted(IsAccountLinkedToFacebookCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }
    }
}
