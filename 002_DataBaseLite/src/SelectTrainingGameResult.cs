/*
 * Reads TrainingGameResult rows for a filter from one world's database on a thread-pool thread and
 * reports them, or the exception, through Completed. The operation for each call travels to its
 * worker through a thread-static field rather than an instance field, and PerformWork opens,
 * queries and closes the connection in the same way as the other select classes.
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
    public class SelectTrainingGameResult
    {
        /// <summary>
        /// ThreadStatic gives each thread its own op, which starts as null on that thread. The pool
        /// thread stores this call's operation before it runs PerformWork, so the posts below,
        /// running on that same thread, use the operation of the call that queued them even when
        /// calls overlap.
        /// </summary>
        [ThreadStatic]
        private static AsyncOperation op;

        public void DoWork(SqlFilterTrainingGameResult sqlFilter, ulong idWorld)
        {
            AsyncOperation operation = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o =>
            {
                // This must happen before PerformWork, since PostCompleted and PostFailed read op
                // on this thread.
                op = operation;
                PerformWork(sqlFilter, idWorld);
            });
        }

        private void PerformWork(SqlFilterTrainingGameResult filter, ulong idWorld)
        {
            Server.Sql.SqlHandler sql = DBConfig.DBConfig.NewSqlHandler(idWorld);
            SqlDictionaryTrainingGameResult dic = null;
            try
            {
                sql.OpenConnection();
                SqlTableTrainingGameResult tbl = new SqlTableTrainingGameResult(sql);
                dic = tbl.Select(filter) as SqlDictionaryTrainingGameResult;
            }
            catch (Exception ex)
            {
                // PostFailed runs inside the catch, so the error is posted before the finally
                // block closes the connection.
                PostFailed(ex);
                return;
            }
            finally
            {
                sql.TerminateConnection();
            }

            PostCompleted(dic);
        }

        protected virtual void OnCompleted(SelectTrainingGameResultCompletedEventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, e);
            }
        }

        public event EventHandler<SelectTrainingGameResultCompletedEventArgs> Completed;

        private void PostCompleted(SqlDictionaryTrainingGameResult result)
        {
            op.PostOperationCompleted(o =>
            {
                OnCompleted(new SelectTrainingGameResultCompletedEventArgs(null, false, null) { Result = result });
            }, result);
        }

        private void PostFailed(Exception error)
        {
            op.PostOperationCompleted(o =>
            {
                OnCompleted(new SelectTrainingGameResultCompletedEventArgs(error, false, null));
            }, null);
        }
    }
}
