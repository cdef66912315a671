/*
 * Reads aggregated match statistics for one world on a thread-pool thread. It then raises
 * Completed, on the context saved by DoWork, with the Data bytes of the newest matching row, or
 * with null when no row matches.
 */
using System;
using Server.Sql.Filter;
using Server.Sql;
using Server.Sql.Table;
using Server.Sql.Object;
using System.Threading;
using System.ComponentModel;
using DataBaseLite.DBConfig;
using System.Linq;

namespace DataBaseLite
{
    public class GetMatchSumary
    {
        AsyncOperation op;
        public event EventHandler<GetMatchSumaryCompletedEventArgs> Completed;

        public void DoWork(SqlFilterStatAgrMatch filter, object userState, ulong idWorld)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o =>
            { PerformWork(filter, userState, idWorld); });
        }

        private void PerformWork(SqlFilterStatAgrMatch filter, object userState, ulong idWorld)
        {
            SqlDictionaryStatAgrMatch dicMatch = SqlQuery.Select<SqlTableStatAgrMatch, SqlDictionaryStatAgrMatch>(filter, DBConfig.DBConfig.GetWorldParameter(idWorld));
            // Sorting by Id in descending order and taking the first row picks the largest Id: for
            // rows 3, 7 and 5, row 7 wins, and an empty list yields null.
            var i = dicMatch.DataList.ToList().OrderByDescending<SqlStatAgrMatch, ulong>(p => p.Id).ToList().FirstOrDefault();

            if (i != null)
                PostCompleted(i.Data, userState);
            else
                PostCompleted(null, userState);
        }
        private void PostCompleted(byte[] result, object userState)
        {
            // The byte array travels as the callback state and is cast back when OnCompleted runs
            // on the saved context.
            op.PostOperationCompleted(o => OnCompleted(new GetMatchSumaryCompletedEventArgs((byte[])o, userState)), result);
        }
        protected virtual void OnCompleted(GetMatchSumaryCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }
    }
}
