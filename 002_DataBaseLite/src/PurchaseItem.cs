/*
 * Records a purchase for a world on a pool thread and raises Completed with the StatusInfo from
 * the purchase handler. The status is posted back to the synchronization context that called
 * DoWork. Handlers of Completed therefore run there rather than on the worker thread.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace DataBaseLite {
    public class PurchaseItem {
        AsyncOperation op;

        public event EventHandler<PurchaseItemCompletedEventArgs> Completed;

        /// <summary>
        /// Each call replaces op, so the completion is posted through whichever operation the
        /// latest call created.
        /// </summary>
        public void DoWork(uint idWorld, Server.Sql.Object.SqlPurchase sqlPurchase, object userState) {
            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(delegate(object o) {
                this.PerformWork(userState, idWorld, sqlPurchase);
            });
        }

        private void PerformWork(object userState, uint idWorld, Server.Sql.Object.SqlPurchase sqlPurchase) {
            // The world id and purchase record are handed to the singleton purchase handler
            // unchanged.
            Server.Tool.StatusInfo result = Handler.PurchaseHandler.Instance.PurchaseItem(idWorld, sqlPurchase);
            this.PostCompleted(result, userState);
        }

        void PostCompleted(Server.Tool.StatusInfo result, object userState) {
            op.PostOperationCompleted(delegate(object o) {
                this.OnCompleted(new PurchaseItemCompletedEventArgs((Server.Tool.StatusInfo)o, userState));
            }, result);
        }

        protected virtual void OnCompleted(PurchaseItemCompletedEventArgs e) {
            EventHandler<PurchaseItemCompletedEventArgs> handler = Completed;
            if (handler != null) {
                handler(this, e);
            }
        }
    }
}
