/*
 * Selects teams matching a team filter directly against the world's database on a pool thread. It
 * then raises Completed with the team dictionary on the caller's context. PerformWork opens a
 * connection for the filter's world, runs the table select, and closes the connection before
 * posting. PostCompleted and OnCompleted deliver the result in the same way as the other request
 * classes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace DataBaseLite {
    public class SelectTeam {
        AsyncOperation op;

        public event EventHandler<SelectTeamCompletedEventArgs> Completed;

        public void DoWork(Server.Sql.Filter.SqlFilterTeam sqlFilter, object userState) {
            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(delegate(object o) {
                this.PerformWork(userState, sqlFilter);
            });
        }

        private void PerformWork(object userState, Server.Sql.Filter.SqlFilterTeam sqlFilter) {
            // The world id read from the filter chooses which database the handler points at, so
            // the filter must carry one.
            Server.Sql.SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler(sqlFilter.IdWorld.Value);
            sqlHandler.OpenConnection();
            Server.Sql.Table.SqlTableTeam sqlTableTeam = new Server.Sql.Table.SqlTableTeam(sqlHandler);
            // The as cast yields null when Select returns anything other than a SqlDictionaryTeam,
            // and Completed then reports null.
            Server.Sql.Object.SqlDictionaryTeam result = sqlTableTeam.Select(sqlFilter) as Server.Sql.Object.SqlDictionaryTeam;
            // The connection is closed before the result is posted, so subscribers never share the
            // open handler.
            sqlHandler.TerminateConnection();
            this.PostCompleted(result, userState);
        }

        void PostCompleted(Server.Sql.Object.SqlDictionaryTeam result, object userState) {
            op.PostOperationCompleted(delegate(object o) {
                this.OnCompleted(new SelectTeamCompletedEventArgs((Server.Sql.Object.SqlDictionaryTeam)o, userState));
            }, result);
        }

        protected virtual void OnCompleted(SelectTeamCompletedEventArgs e) {
            EventHandler<SelectTeamCompletedEventArgs> handler = Completed;
            if (handler != null) {
                handler(this, e);
            }
        }
    }
}
