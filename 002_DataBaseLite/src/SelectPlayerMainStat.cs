using System;
using System.Linq;
using System.ComponentModel;

using Server.Sql.Filter;
using Server.Sql.Table;
using DataBaseLite.DBConfig;

namespace DataBaseLite
{
    /// <summary>
    /// Loads aggregated main player statistics that match the filter, on a pool thread, and raises
    /// Completed on the calling thread.
    /// </summary>
    public class SelectPlayerMainStat
    {
        /// <summary>
        /// Выполняет операцию асинхронно.
        /// </summary>
        private AsyncOperation op;

        /// <summary>
        /// Событие, которое возникает после завершения выполнения операции.
        /// </summary>
        public event EventHandler<SelectPlayerMainStatCompletedEventArgs> Completed;

        /// <summary>
        /// Вызывает опреацию асинхронно.
        /// </summary>
        public void DoWork(SqlFilterStatAgrPlayerMain filter, object userState, ulong idWorld)
        {
            // Created on the calling thread to capture its synchronization context. Each call
            // replaces op, so one instance handles one pending call at a time.
            op = AsyncOperationManager.CreateOperation(null);

            System.Threading.ThreadPool.QueueUserWorkItem(o =>
            {
                // The filter is read later on the pool thread, so it should stay unchanged until
                // Completed fires.
                PerformWork(filter, userState, idWorld);
            });
        }

        /// <summary>
        /// Метод выполняет всю черновую работу асинхронно.
        /// </summary>
        private void PerformWork(SqlFilterStatAgrPlayerMain filter, object userState, ulong idWorld)
        {
            // The world database is chosen by idWorld, not by any field of the filter.
            var result = Server.Sql.SqlQuery.Select<SqlTableStatAgrPlayerMain, Server.Sql.Object.SqlDictionaryStatAgrPlayerMain>(filter,
                DBConfig.DBConfig.GetWorldParameter(idWorld));

            PostCompleted(result, userState);
        }

        /// <summary>
        /// Вызывает событие завершения в нити пользовательского интерфейса.
        /// </summary>
        private void PostCompleted(Server.Sql.Object.SqlDictionaryStatAgrPlayerMain result, object userState)
        {
            // The result travels as the post state and is cast back here. Posting ends the
            // operation, so it happens only once.
            op.PostOperationCompleted(o =>
                OnCompleted(new SelectPlayerMainStatCompletedEventArgs((Server.Sql.Object.SqlDictionaryStatAgrPlayerMain)o, userState)), result);
        }

        /// <summary>
        /// Вызывает событие Completed.
        /// </summary>
        protected virtual void OnCompleted(SelectPlayerMainStatCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }
    }
}
