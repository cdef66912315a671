/*
 * Writes a full team record to its world database on a pool thread and raises Completed with the
 * update's StatusInfo. The AsyncOperation is a local in DoWork and is passed down to PerformWork
 * and PostCompleted, so overlapping calls on one instance each post through their own operation.
 * When the caller is outside a world, the shared world parameter is switched around the update.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace DataBaseLite {
    public class UpdateTeam {
        public event EventHandler<UpdateTeamCompletedEventArgs> Completed;

        public void DoWork(Server.Sql.Object.SqlTeam team, bool inWorld, object userState) {
            AsyncOperation op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(delegate(object o) {
                this.PerformWork(userState, team, inWorld, op);
            });
        }

        private void PerformWork(object userState, Server.Sql.Object.SqlTeam team, bool inWorld, AsyncOperation op) {
            // When inWorld is false the shared MultiBase is pointed at the team's world for the
            // update, and set back to 0 afterwards.
            if(!inWorld){
                Handler.MultiBase.Instance.SetWorldParameter((uint) team.IdWorld.Value);
            }
            // The world parameter passed to the update comes from the team's own IdWorld,
            // whichever branch was taken.
            Server.Tool.StatusInfo statusInfo = Server.Sql.SqlQuery.Update<Server.Sql.Table.SqlTableTeam, Server.Sql.Object.SqlTeam>(team, DBConfig.DBConfig.GetWorldParameter(team.IdWorld.Value));
            if(!inWorld){
                // The reset runs only when the update returns normally; an exception in the update
                // leaves the team's world set.
                Handler.MultiBase.Instance.SetWorldParameter(0);
            }
            this.PostCompleted(statusInfo, userState, op);
        }

        void PostCompleted(Server.Tool.StatusInfo result, object userState, AsyncOperation op) {
            op.PostOperationCompleted(delegate(object o) {
                this.OnCompleted(new UpdateTeamCompletedEventArgs((Server.Tool.StatusInfo)o, userState));
            }, result);
        }

        protected virtual void OnCompleted(UpdateTeamCompletedEventArgs e) {
            EventHandler<UpdateTeamCompletedEventArgs> handler = Completed;
            if (handler != null) {
                handler(this, e);
            }
        }
    }
}
