/*
 * Links an account to a Facebook identity through AccountHandler on a thread-pool thread, passing
 * the token and id along unchanged. It then raises Completed with the returned StatusInfo on the
 * context saved by DoWork.
 */
using System;
using Server.Tool;
using Server.Sql.Filter;
using Server.Sql.Table;
using Server.Sql.Object;
using System.Threading;
using System.ComponentModel;
using DataBaseLite.DBConfig;
using Server.Sql.Join;
using DataBaseLite.Account;

namespace DataBaseLite
{
    public class LinkAccountToFacebook
    {
        AsyncOperation op;
        public event EventHandler<LinkAccountToFacebookCompletedEventArgs> Completed;

        public void DoWork(ulong _idAccount, string strFacebookToken, string strFacebookId, object userState)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o =>
            { PerformWork(_idAccount, strFacebookToken, strFacebookId, userState); });
        }
        private void PerformWork(ulong _idAccount, string strFacebookToken, string strFacebookId, object userState)
        {
            // The outcome of the link reaches the caller only through this StatusInfo, because
            // this class makes no checks of its own on the token or id.
            StatusInfo res = AccountHandler.Instance.LinkToFacebook(_idAccount, strFacebookToken, strFacebookId);
            PostCompleted(res, userState);
        }
        private void PostCompleted(StatusInfo result, object userState)
        {
            // PostOperationCompleted ends op, and the StatusInfo passed as state is cast back
            // inside the lambda.
            op.PostOperationCompleted(o => OnCompleted(new LinkAccountToFacebookCompletedEventArgs((StatusInfo)o, userState)), result);
        }
        protected virtual void OnCompleted(LinkAccountToFacebookCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }
    }
}
