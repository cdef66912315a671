/*
 * Queries purchases matching a purchase filter on a pool thread and raises Completed with the
 * resulting dictionary plus the caller's userState. DoWork must create op before the work is
 * queued, because PostCompleted relies on it to marshal the result back to the context that made
 * the request.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace DataBaseLite {
    public class GetPurchase {
        AsyncOperation op;

        public event EventHandler<GetPurchaseCompletedEventArgs> Completed;

        public void DoWork(Server.Sql.Filter.SqlFilterPurchase sqlFilter, object userState) {
            op = AsyncOperationManager.CreateOperation(null);

            // The queued delegate ignores its own state argument; the filter and userState are
            // captured by the closure.
            ThreadPool.QueueUserWorkItem(delegate(object o) {
                this.PerformWork(userState, sqlFilter);
            });
        }

        private void PerformWork(object userState, Server.Sql.Filter.SqlFilterPurchase sqlFilter) {
            Server.Sql.Object.SqlDictionaryPurchase result = Handler.PurchaseHandler.Instance.GetPurchase(sqlFilter);
            this.PostCompleted(result, userState);
        }

        void PostCompleted(Server.Sql.Object.SqlDictionaryPurchase result, object userState) {
            // PostOperationCompleted both runs this delegate on the captured context and marks op
            // finished, so op cannot post again.
            op.PostOperationCompleted(delegate(object o) {
                this.OnCompleted(new GetPurchaseCompletedEventArgs((Server.Sql.Object.SqlDictionaryPurchase)o, userState));
            }, result);
        }

        protected virtual void OnCompleted(GetPurchaseCompletedEventArgs e) {
            EventHandler<GetPurchaseCompletedEventArgs> handler = Completed;
            if (handler != null) {
                handler(this, e);
            }
        }
    }
}
