using System;
using System.Linq;
using System.ComponentModel;

using Server.Sql.Filter;
using Server.Sql.Table;

using DataBaseLite.DBConfig;

namespace DataBaseLite
{
    /// <summary>
    /// Loads team leaderboard rows on a pool thread. Unlike the other helpers it takes the world
    /// from the filter, then raises Completed on the calling thread.
    /// </summary>
    public class SelectLeaderTeams
    {
        /// <summary>
        /// Выполняет операцию асинхронно.
        /// </summary>
        private AsyncOperation op;

        /// <summary>
        /// Событие, которое возникает после завершения выполнения операции.
        /// </summary>
        public event EventHandler<SelectLeaderTeamsCompletedEventArgs> Completed;

        /// <summary>
        /// Вызывает опреацию асинхронно.
        /// </summary>
        public void DoWork(SqlFilterStatAgrLeaderTeam filter, object userState)
        {
            // Created on the calling thread to capture its synchronization context. Each call
            // replaces op, so one instance handles one pending call at a time.
            op = AsyncOperationManager.CreateOperation(null);

            System.Threading.ThreadPool.QueueUserWorkItem(o =>
            {
                PerformWork(filter, userState);
            });
        }

        /// <summary>
        /// Метод выполняет всю черновую работу асинхронно.
        /// </summary>
        private void PerformWork(SqlFilterStatAgrLeaderTeam filter, object userState)
        {
            // The world comes from filter.IdWorld, so it must be set. Reading Value when IdWorld
            // is null throws InvalidOperationException on the pool thread.
            var result = Server.Sql.SqlQuery.Select<SqlTableStatAgrLeaderTeam, Server.Sql.Object.SqlDictionaryStatLeaderTeam>(
                filter,
                DBConfig.DBConfig.GetWorldParameter(filter.IdWorld.Value));

            PostCompleted(result, userState);
        }

        /// <summary>
        /// Вызывает событие завершения в нити пользовательского интерфейса.
        /// </summary>
        private void PostCompleted(Server.Sql.Object.SqlDictionaryStatLeaderTeam result, object userState)
        {
            // The result travels as the post state and is cast back to its type. Posting ends the
            // operation, so it happens only once.
            op.PostOperationCompleted(o =>
                OnCompleted(new SelectLeaderTeamsCompletedEventArgs((Server.Sql.Object.SqlDictionaryStatLeaderTeam)o, userState)), result);
        }

        /// <summary>
        /// Вызывает событие Completed.
        /// </summary>
        protected virtual void OnCompleted(SelectLeaderTeamsCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }
    }
}
