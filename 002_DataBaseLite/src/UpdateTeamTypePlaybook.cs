/*
 * Updates only the attacking and defensive playbook types of a team on a pool thread. It then
 * raises Completed with the update's StatusInfo on the caller's context. PerformWork builds a
 * fresh SqlTeam that carries just the id and the two playbook fields, writes it through the
 * generic update into the team's world database, and posts the status back.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace DataBaseLite {
    public class UpdateTeamTypePlaybook {
        AsyncOperation op;

        public event EventHandler<UpdateTeamTypePlaybookCompletedEventArgs> Completed;

        public void DoWork(Server.Sql.Object.SqlTeam team, object userState) {
            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(delegate(object o) {
                this.PerformWork(userState, team);
            });
        }

        private void PerformWork(object userState, Server.Sql.Object.SqlTeam team) {
            // A new object holds only the id and the two playbook values; other data from the
            // incoming team is not copied in.
            Server.Sql.Object.SqlTeam sqlTeam = new Server.Sql.Object.SqlTeam(team.Id);
            sqlTeam.TypePlaybookAtt = team.TypePlaybookAtt;
            sqlTeam.TypePlaybookDef = team.TypePlaybookDef;
            // The world is still read from the incoming team, because the trimmed object is given
            // no IdWorld.
            Server.Tool.StatusInfo InsertStatusInfo = Server.Sql.SqlQuery.Update<Server.Sql.Table.SqlTableTeam, Server.Sql.Object.SqlTeam>(sqlTeam, DBConfig.DBConfig.GetWorldParameter(team.IdWorld.Value));

            this.PostCompleted(InsertStatusInfo, userState);
        }

        void PostCompleted(Server.Tool.StatusInfo result, object userState) {
            op.PostOperationCompleted(delegate(object o) {
                this.OnCompleted(new UpdateTeamTypePlaybookCompletedEventArgs((Server.Tool.StatusInfo)o, userState));
            }, result);
        }

        protected virtual void OnCompleted(UpdateTeamTypePlaybookCompletedEventArgs e) {
            EventHandler<UpdateTeamTypePlaybookCompletedEventArgs> handler = Completed;
            if (handler != null) {
                handler(this, e);
            }
        }
    }
}
