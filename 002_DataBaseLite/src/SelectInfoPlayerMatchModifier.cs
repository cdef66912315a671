/*
 * Reads InfoPlayerMatchModifier rows that match a filter from one world's database on a
 * thread-pool thread and reports them through Completed. DoWork captures an AsyncOperation and
 * queues PerformWork. PerformWork opens a connection from DBConfig.NewSqlHandler for that world,
 * selects through SqlTableInfoPlayerMatchModifier and closes the connection. On success the
 * dictionary is posted as Result; if opening or selecting throws, the exception is posted as the
 * error instead.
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
    public class SelectInfoPlayerMatchModifier
    {
        private AsyncOperation op;

        public void DoWork(SqlFilterInfoPlayerMatchModifier sqlFilter, ulong idWorld)
        {
            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o =>
            {
                PerformWork(sqlFilter, idWorld);
            });
        }

        private void PerformWork(SqlFilterInfoPlayerMatchModifier filter, ulong idWorld)
        {
            Server.Sql.SqlHandler sql = DBConfig.DBConfig.NewSqlHandler(idWorld);
            SqlDictionaryInfoPlayerMatchModifier dic = null;
            try
            {
                sql.OpenConnection();
                SqlTableInfoPlayerMatchModifier tbl = new SqlTableInfoPlayerMatchModifier(sql);
                // The as cast yields null if Select returns some other type, so Result can be null
                // even though no error is reported.
                dic = tbl.Select(filter) as SqlDictionaryInfoPlayerMatchModifier;
            }
            catch (Exception ex)
            {
                // Returning here skips PostCompleted, so a failed run posts only the error; the
                // finally block still closes the connection before the method exits.
                PostFailed(ex);
                return;
            }
            finally
            {
                // Runs whether or not Select throws.
                sql.TerminateConnection();
            }

            PostCompleted(dic);
        }

        protected virtual void OnCompleted(SelectInfoPlayerMatchModifierCompletedEventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, e);
            }
        }

        public event EventHandler<SelectInfoPlayerMatchModifierCompletedEventArgs> Completed;

        private void PostCompleted(SqlDictionaryInfoPlayerMatchModifier result)
        {
            op.PostOperationCompleted(o =>
            {
                OnCompleted(new SelectInfoPlayerMatchModifierCompletedEventArgs(null, false, null) { Result = result });
            }, result);
        }

        private void PostFailed(Exception error)
        {
            op.PostOperationCompleted(o =>
            {
                OnCompleted(new SelectInfoPlayerMatchModifierCompletedEventArgs(error, false, null));
            }, null);
        }
    }
}
