/*
 * Loads the current-info rows for a world on a thread-pool thread and posts them to Completed on
 * the caller's context, with the login flag passed through unchanged. PerformWork sets the world
 * parameter on MultiBase and opens a handler for that world. It then selects through a
 * SqlTableInfoCurrent bound to that handler. Finally it ends the connection with
 * TerminateConnection rather than CloseConnection.
 */
using System;
using System.Linq;
using System.Threading;
using System.ComponentModel;

using Server.Sql.Join;
using Server.Sql.Filter;
using Server.Tool;
using Server.Sql;
using Server.Sql.Table;
using DataBaseLite.DBConfig;
using Server.Sql.Object;
using DataBaseLite.Handler;

namespace DataBaseLite
{
    public class WorldConnection
    {
        private AsyncOperation op;

        public void DoWork(ulong idWorld, bool login,  object userState)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem((o) => { PerformWork(idWorld, login, userState); });
        }

        public event EventHandler<WorldConnectionCompletedEventArgs> Completed;

        private void PerformWork(ulong idWorld, bool login, object userState)
        {
            // Set before the handler is created, in the same order SelectInfoCurrent uses.
            MultiBase.Instance.SetWorldParameter(idWorld);

            SqlFullManager sqlFullManager = null;
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler(idWorld);
            sqlHandler.OpenConnection();
            
            SqlTableInfoCurrent sqlTable = new SqlTableInfoCurrent(sqlHandler);
            // The select result is cast with as, so a result of another type becomes null and is
            // posted as null.
            SqlDictionaryInfoCurrent sqlInfoCurrent = sqlTable.Select(new SqlFilterInfoCurrent { IdWorld = idWorld }) as SqlDictionaryInfoCurrent;

            if (sqlFullManager != null)
            {
                SqlQuery.Update<SqlTableManager>(new SqlManager(sqlFullManager.Id) { DateConnection = DateTime.Now }, sqlHandler);
            }

            sqlHandler.TerminateConnection();

            PostCompleted(sqlInfoCurrent, login, userState);
        }

        private void PostCompleted(SqlDictionaryInfoCurrent result, bool login, object userState)
        {
            // login is captured by the lambda and copied into the event args alongside the posted
            // result.
            op.PostOperationCompleted((o) => { OnCompleted(new WorldConnectionCompletedEventArgs(o as SqlDictionaryInfoCurrent, login, userState)); }, result);
        }

        protected virtual void OnCompleted(WorldConnectionCompletedEventArgs e)
        {
            var handler = Completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
