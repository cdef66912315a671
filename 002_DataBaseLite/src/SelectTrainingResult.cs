/*
 * Reads TrainingResult rows for a filter from one world's database on a thread-pool thread and
 * reports them through Completed, allowing only one query per instance at a time. DoWork refuses
 * new requests while m_performingWork is set; OnCompleted clears the flag and then raises the
 * event. Opening, selecting and closing follow the same try/catch/finally pattern as the other
 * select classes.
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
    public class SelectTrainingResult
    {
        private AsyncOperation op;

        /// <summary>
        /// True from the moment DoWork accepts a request until its completion is raised. While it
        /// is true, DoWork ignores new requests without raising any event, and the filter of an
        /// ignored call is dropped.
        /// </summary>
        private bool m_performingWork = false;

        public void DoWork(SqlFilterTrainingResult sqlFilter, ulong idWorld)
        {
            // The flag is only cleared in OnCompleted, which a failed query raises too.
            if (m_performingWork)
            {
                return;
            }

            // The flag is set before the work is queued, so a second call made before the worker
            // starts is already refused.
            m_performingWork = true;

            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o =>
            {
                PerformWork(sqlFilter, idWorld);
            });
        }

        private void PerformWork(SqlFilterTrainingResult filter, ulong idWorld)
        {
            Server.Sql.SqlHandler sql = DBConfig.DBConfig.NewSqlHandler(idWorld);
            SqlDictionaryTrainingResult dic = null;
            try
            {
                sql.OpenConnection();
                SqlTableTrainingResult tbl = new SqlTableTrainingResult(sql);
                dic = tbl.Select(filter) as SqlDictionaryTrainingResult;
            }
            catch (Exception ex)
            {
                PostFailed(ex);
                return;
            }
            finally
            {
                sql.TerminateConnection();
            }

            PostCompleted(dic);
        }

        protected virtual void OnCompleted(SelectTrainingResultCompletedEventArgs e)
        {
            // The flag is cleared before handlers run, so a handler may call DoWork again and
            // start a new query.
            m_performingWork = false;
            if (Completed != null)
            {
                Completed(this, e);
            }
        }

        public event EventHandler<SelectTrainingResultCompletedEventArgs> Completed;

        private void PostCompleted(SqlDictionaryTrainingResult result)
        {
            op.PostOperationCompleted(o =>
            {
                OnCompleted(new SelectTrainingResultCompletedEventArgs(null, false, null) { Result = result });
            }, result);
        }

        private void PostFailed(Exception error)
        {
            op.PostOperationCompleted(o =>
            {
                OnCompleted(new SelectTrainingResultCompletedEventArgs(error, false, null));
            }, null);
        }
    }
}
