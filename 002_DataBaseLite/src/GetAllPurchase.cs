/*
 * Fetches every purchase for one account id in the background and raises Completed with the
 * purchase dictionary on the caller's synchronization context. DoWork stores the AsyncOperation
 * and queues PerformWork. PerformWork queries the purchase handler. PostCompleted posts the result
 * back, where OnCompleted raises the event.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace DataBaseLite {
    public class GetAllPurchase {
        /// <summary>
        /// Shared between DoWork and PostCompleted; it holds the context of the most recent DoWork
        /// call.
        /// </summary>
        AsyncOperation op;

        public event EventHandler<GetAllPurchaseCompletedEventArgs> Completed;

        public void DoWork(uint _idAccount, object userState) {
            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(delegate(object o) {
                this.PerformWork(userState, _idAccount);
            });
        }

        private void PerformWork(object userState, uint _idAccount) {
            // Runs on a pool thread, so the handler is called without the caller's synchronization
            // context.
            Server.Sql.Object.SqlDictionaryPurchase result = Handler.PurchaseHandler.Instance.GetAllPurchase(_idAccount);
            this.PostCompleted(result, userState);
        }

        void PostCompleted(Server.Sql.Object.SqlDictionaryPurchase result, object userState) {
            op.PostOperationCompleted(delegate(object o) {
                this.OnCompleted(new GetAllPurchaseCompletedEventArgs((Server.Sql.Object.SqlDictionaryPurchase)o, userState));
            }, result);
        }

        protected virtual void OnCompleted(GetAllPurchaseCompletedEventArgs e) {
            EventHandler<GetAllPurchaseCompletedEventArgs> handler = Completed;
            if (handler != null) {
                handler(this, e);
            }
        }
    }
}
