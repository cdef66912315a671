/*
 * Inserts a manager and updates its team, along with an image, for a given world, off the calling
 * thread. It then raises Completed with the resulting StatusInfo. The work is queued on the thread
 * pool and goes through a ManagerHandler. The status returns to the caller's synchronization
 * context through the AsyncOperation held in op.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace DataBaseLite {
    public class InsertManagerUpdateTeamHandler {
        AsyncOperation op;

        public event EventHandler<InsertManagerUpdateTeamHandlerCompletedEventArgs> Completed;

        /// <summary>
        /// idWorld comes after userState here, unlike the PerformWork order; the closure reorders
        /// the arguments.
        /// </summary>
        public void DoWork(Server.Sql.Object.SqlManager sqlManager, Handler.FullTeam fullTeam, Server.Sql.Object.SqlImage sqlImage, object userState, ulong idWorld) {
            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(delegate(object o) {
                this.PerformWork(userState, sqlManager, fullTeam, sqlImage, idWorld);
            });
        }

        private void PerformWork(object userState, Server.Sql.Object.SqlManager sqlManager, Handler.FullTeam fullTeam, Server.Sql.Object.SqlImage sqlImage, ulong idWorld) {
            // A fresh ManagerHandler is built for each request rather than taken from a shared
            // instance.
            Handler.ManagerHandler managerHandler = new Handler.ManagerHandler();
            Server.Tool.StatusInfo result = managerHandler.InsertManagerUpdateTeam(sqlManager, fullTeam, sqlImage, idWorld);

            this.PostCompleted(result, userState);
        }

        void PostCompleted(Server.Tool.StatusInfo result, object userState) {
            op.PostOperationCompleted(delegate(object o) {
                // The StatusInfo is passed as the post state and cast back here before the event
                // args are built.
                this.OnCompleted(new InsertManagerUpdateTeamHandlerCompletedEventArgs((Server.Tool.StatusInfo)o, userState));
            }, result);
        }

        protected virtual void OnCompleted(InsertManagerUpdateTeamHandlerCompletedEventArgs e) {
            EventHandler<InsertManagerUpdateTeamHandlerCompletedEventArgs> handler = Completed;
            if (handler != null) {
                handler(this, e);
            }
        }
    }
}
