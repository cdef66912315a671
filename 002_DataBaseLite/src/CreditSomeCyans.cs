/*
 * Credits cyans to one account on a thread-pool thread and raises Completed with the boolean
 * outcome on the context that called DoWork. DoWork captures that context in an AsyncOperation,
 * PerformWork calls the shared purchase handler off-thread, and PostCompleted sends the result
 * back so OnCompleted runs where the caller started.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace DataBaseLite {
    public class CreditSomeCyans {
        /// <summary>
        /// Replaced on every DoWork call, so an instance should have one request in flight at a
        /// time; PostOperationCompleted also ends this operation.
        /// </summary>
        AsyncOperation op;

        public event EventHandler<CreditSomeCyansCompletedEventArgs> Completed;

        public void DoWork(string secretKey, uint idAccount, uint cyans, object userState) {
            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(delegate(object o) {
                this.PerformWork(userState, secretKey, idAccount, cyans);
            });
        }

        private void PerformWork(object userState, string secretKey, uint idAccount, uint cyans) {
            bool result = Handler.PurchaseHandler.Instance.CreditSomeCyans(secretKey, idAccount, cyans);
            this.PostCompleted(result, userState);
        }

        void PostCompleted(bool result, object userState) {
            // The bool is boxed as the callback state and unboxed inside the posted delegate,
            // while userState reaches the event args through the closure.
            op.PostOperationCompleted(delegate(object o) {
                this.OnCompleted(new CreditSomeCyansCompletedEventArgs((bool)o, userState));
            }, result);
        }

        protected virtual void OnCompleted(CreditSomeCyansCompletedEventArgs e) {
            EventHandler<CreditSomeCyansCompletedEventArgs> handler = Completed;
            // Copying Completed to a local first keeps an unsubscribe on another thread from
            // nulling it between the check and the call; with no subscribers the result is
            // dropped.
            if (handler != null) {
                handler(this, e);
            }
        }
    }
}
