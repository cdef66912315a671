/*
 * Computes an average from the PlayerGameKnowledge table for one id in a given world on a
 * thread-pool thread, then hands the float to Completed handlers on the context captured by
 * DoWork.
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
    public class SelectPlayerAverageKnowledge
    {
        private AsyncOperation op;

        public void DoWork(ulong id, ulong idWorld)
        {
            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o =>
            {
                PerformWork(id, idWorld);
            });
        }

        private void PerformWork(ulong id, ulong idWorld)
        {
            Server.Sql.SqlHandler sql = DBConfig.DBConfig.NewSqlHandler(idWorld);
            // The connection lives only for this single SelectAverage call and is closed before
            // the result is posted.
            sql.OpenConnection();
            SqlTablePlayerGameKnowledge tbl = new SqlTablePlayerGameKnowledge(sql);
            float f = tbl.SelectAverage(id);
            sql.TerminateConnection();

            PostCompleted(f);
        }

        protected virtual void OnCompleted(SelectPlayerAverageKnowledgeCompletedEventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, e);
            }
        }

        public event EventHandler<SelectPlayerAverageKnowledgeCompletedEventArgs> Completed;

        private void PostCompleted(float result)
        {
            // The float is both the Result in the args and the userState passed to
            // PostOperationCompleted, where it is boxed.
            op.PostOperationCompleted(o =>
            {
                OnCompleted(new SelectPlayerAverageKnowledgeCompletedEventArgs(null, false, null) { Result = result });
            }, result);
        }
    }
}
