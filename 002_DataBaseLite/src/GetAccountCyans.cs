/*
 * Looks up account cyan data matching an account filter without blocking the caller, then raises
 * Completed with the dictionary on the caller's context. The query runs on a pool thread through
 * the purchase handler singleton. The result returns through the AsyncOperation that DoWork stores
 * in op.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace DataBaseLite {
    public class GetAccountCyans {
        /// <summary>
        /// Created in DoWork on the calling thread, which captures its synchronization context; a
        /// second DoWork before completion overwrites it.
        /// </summary>
        AsyncOperation op;

        public event EventHandler<GetAccountCyansCompletedEventArgs> Completed;

        public void DoWork(Server.Sql.Filter.SqlFilterAccount sqlFilter, object userState) {
            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(delegate(object o) {
                this.PerformWork(userState, sqlFilter);
            });
        }

        private void PerformWork(object userState, Server.Sql.Filter.SqlFilterAccount sqlFilter) {
            Server.Sql.Object.SqlDictionaryAccount result = Handler.PurchaseHandler.Instance.GetAccountCyans(sqlFilter);
            this.PostCompleted(result, userState);
        }

        void PostCompleted(Server.Sql.Object.SqlDictionaryAccount result, object userState) {
            op.PostOperationCompleted(delegate(object o) {
                // The cast takes back the dictionary passed as the post state; a null result
                // arrives as null in the event args.
                this.OnCompleted(new GetAccountCyansCompletedEventArgs((Server.Sql.Object.SqlDictionaryAccount)o, userState));
            }, result);
        }

        protected virtual void OnCompleted(GetAccountCyansCompletedEventArgs e) {
            EventHandler<GetAccountCyansCompletedEventArgs> handler = Completed;
            if (handler != null) {
                handler(this, e);
            }
        }
    }
}
