using System;
using System.Linq;
using System.ComponentModel;

using Server.Sql.Filter;
using Server.Sql.Table;

using DataBaseLite.DBConfig;

namespace DataBaseLite
{
    /// <summary>
    /// Reads a team's draft player-type choices that match the filter, off the UI thread, and
    /// reports them through Completed.
    /// </summary>
    public class SelectInfoDraftTeamPlayerType
    {
        /// <summary>
        /// Выполняет операцию асинхронно.
        /// </summary>
        private AsyncOperation op;

        /// <summary>
        /// Событие, которое возникает после завершения выполнения операции.
        /// </summary>
        public event EventHandler<SelectInfoDraftTeamPlayerTypeCompletedEventArgs> Completed;

        /// <summary>
        /// Вызывает опреацию асинхронно.
        /// </summary>
        public void DoWork(SqlFilterInfoDraftTeamPlayerType filter, object userState, ulong idWorld)
        {
            // Must run on the UI thread so the completion is posted back to it. Each call replaces
            // op, so one instance serves one pending call at a time.
            op = AsyncOperationManager.CreateOperation(null);

            System.Threading.ThreadPool.QueueUserWorkItem(o =>
            {
                // The filter is shared with the pool thread, so the caller should not change it
                // until Completed fires.
                PerformWork(filter, userState, idWorld);
            });
        }

        /// <summary>
        /// Метод выполняет всю черновую работу асинхронно.
        /// </summary>
        private void PerformWork(SqlFilterInfoDraftTeamPlayerType filter, object userState, ulong idWorld)
        {
            var result = Server.Sql.SqlQuery.Select<SqlTableInfoDraftTeamPlayerType, Server.Sql.Object.SqlDictionaryInfoDraftTeamPlayerType>(filter,
                DBConfig.DBConfig.GetWorldParameter(idWorld));

            PostCompleted(result, userState);
        }

        /// <summary>
        /// Вызывает событие завершения в нити пользовательского интерфейса.
        /// </summary>
        private void PostCompleted(Server.Sql.Object.SqlDictionaryInfoDraftTeamPlayerType result, object userState)
        {
            // The event args take the result through Result and carry no error and no cancel flag.
            // Posting also ends the operation, so it happens once per DoWork.
            op.PostOperationCompleted(o =>
                OnCompleted(new SelectInfoDraftTeamPlayerTypeCompletedEventArgs(null, false, userState) { Result = result }), result);
        }

        /// <summary>
        /// Вызывает событие Completed.
        /// </summary>
        protected virtual void OnCompleted(SelectInfoDraftTeamPlayerTypeCompletedEventArgs e)
        {
            // Without a handler the loaded rows are discarded.
            if (Completed != null)
                Completed(this, e);
        }
    }
}
