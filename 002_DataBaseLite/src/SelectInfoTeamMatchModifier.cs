/*
 * Fetches InfoTeamMatchModifier rows for a filter from the database of the given world and hands
 * them to Completed handlers. DoWork creates the AsyncOperation on the caller's thread and queues
 * PerformWork. The worker opens a connection, selects through SqlTableInfoTeamMatchModifier and
 * always closes the connection. Exactly one of PostCompleted or PostFailed then posts back through
 * the operation.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Filter;
using DataBaseLite.DBConfig;
namespace DataBaseLite
{
    public class SelectInfoTeamMatchModifier
    {
        private AsyncOperation op;

        public void DoWork(SqlFilterInfoTeamMatchModifier sqlFilter, ulong idWorld)
        {
            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o =>
            {
                PerformWork(sqlFilter, idWorld);
            });
        }

        private void PerformWork(SqlFilterInfoTeamMatchModifier filter, ulong idWorld)
        {
            Server.Sql.SqlHandler sql = DBConfig.DBConfig.NewSqlHandler(idWorld);
            SqlDictionaryInfoTeamMatchModifier dic = null;
            try
            {
                sql.OpenConnection();
                SqlTableInfoTeamMatchModifier tbl = new SqlTableInfoTeamMatchModifier(sql);
                // If Select returns something other than SqlDictionaryInfoTeamMatchModifier, the
                // as cast gives null and that null is posted as a normal result.
                dic = tbl.Select(filter) as SqlDictionaryInfoTeamMatchModifier;
            }
            catch (Exception ex)
            {
                // The error is posted from inside the catch, before the finally block closes the
                // connection; the return keeps PostCompleted from also running.
                PostFailed(ex);
                return;
            }
            finally
            {
                // Runs even when Select throws, so the connection is always closed.
                sql.TerminateConnection();
            }

            PostCompleted(dic);
        }

        /// <summary>
        /// Only the exception goes into the args and Result stays unset, so handlers must not treat
        /// a failed query as an empty result.
        /// </summary>
        private void PostFailed(Exception error)
        {
            op.PostOperationCompleted(o =>
            {
                OnCompleted(new SelectInfoTeamMatchModifierCompletedEventArgs(error, false, null));
            }, null);
        }

        protected virtual void OnCompleted(SelectInfoTeamMatchModifierCompletedEventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, e);
            }
        }

        public event EventHandler<SelectInfoTeamMatchModifierCompletedEventArgs> Completed;

        private void PostCompleted(SqlDictionaryInfoTeamMatchModifier result)
        {
            op.PostOperationCompleted(o =>
            {
                OnCompleted(new SelectInfoTeamMatchModifierCompletedEventArgs(null, false, null) { Result = result });
            }, result);
        }
    }
}
