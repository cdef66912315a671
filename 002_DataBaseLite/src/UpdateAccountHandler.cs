/*
 * Updates an account from its old to its new values in the background and raises Completed with
 * the resulting StatusInfo. PerformWork runs on a pool thread and calls the singleton account
 * handler. The status is then posted back through the AsyncOperation stored by DoWork.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace DataBaseLite {
    public class UpdateAccountHandler {
        AsyncOperation op;

        public event EventHandler<UpdateAccountHandlerCompletedEventArgs> Completed;

        /// <summary>
        /// Both the old and the new account records are passed along, so the handler can compare
        /// them.
        /// </summary>
        public void DoWork(object userState, Server.Sql.Object.SqlAccount sqlAccountOld, Server.Sql.Object.SqlAccount sqlAccountNew) {
            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(delegate(object o) {
                this.PerformWork(userState, sqlAccountOld, sqlAccountNew);
            });
        }

        private void PerformWork(object userState, Server.Sql.Object.SqlAccount sqlAccountOld, Server.Sql.Object.SqlAccount sqlAccountNew) {
            Server.Tool.StatusInfo result = Account.AccountHandler.Instance.UpdateAccount(sqlAccountOld, sqlAccountNew);
            this.PostCompleted(result, userState);
        }

        void PostCompleted(Server.Tool.StatusInfo result, object userState) {
            op.PostOperationCompleted(delegate(object o) {
                // The posted state is the StatusInfo; userState is captured by the closure and
                // paired with it in the event args.
                this.OnCompleted(new UpdateAccountHandlerCompletedEventArgs((Server.Tool.StatusInfo)o, userState));
            }, result);
        }

        protected virtual void OnCompleted(UpdateAccountHandlerCompletedEventArgs e) {
            EventHandler<UpdateAccountHandlerCompletedEventArgs> handler = Completed;
            if (handler != null) {
                handler(this, e);
            }
        }
    }
}
