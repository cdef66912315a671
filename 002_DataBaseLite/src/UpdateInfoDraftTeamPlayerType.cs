using System;
using System.ComponentModel;

using Server.Sql.Object;
using Server.Tool;

using DataBaseLite.DBConfig;

namespace DataBaseLite
{
    /// <summary>
    /// Updates one draft player-type choice on a pool thread and raises Completed on the calling
    /// thread.
    /// </summary>
    public class UpdateInfoDraftTeamPlayerType
    {
        /// <summary>
        /// Выполняет операцию асинхронно.
        /// </summary>
        private AsyncOperation op;

        /// <summary>
        /// Событие, которое возникает после завершения выполнения операции.
        /// </summary>
        public event EventHandler<UpdateInfoDraftTeamPlayerTypeCompletedEventArgs> Completed;

        /// <summary>
        /// Вызывает опреацию асинхронно.
        /// </summary>
        public void DoWork(SqlInfoDraftTeamPlayerType sqlInfoDraftTeamPlayerType, object userState, ulong idWorld)
        {
            // Captures the caller's synchronization context, so DoWork belongs on the UI thread. A
            // second call replaces op, so calls on one instance should not overlap.
            op = AsyncOperationManager.CreateOperation(null);

            System.Threading.ThreadPool.QueueUserWorkItem(o =>
            {
                PerformWork(sqlInfoDraftTeamPlayerType, userState, idWorld);
            });
        }

        /// <summary>
        /// Метод выполняет всю черновую работу асинхронно.
        /// </summary>
        private void PerformWork(SqlInfoDraftTeamPlayerType sqlInfoDraftTeamPlayerType, object userState, ulong idWorld)
        {
            // The row is updated in the database of the world given by idWorld.
            var result = Server.Sql.SqlQuery.Update<Server.Sql.Table.SqlTableInfoDraftTeamPlayerType>(sqlInfoDraftTeamPlayerType,
                DBConfig.DBConfig.GetWorldParameter(idWorld));

            // On success the passed-in object is returned. On failure Result is null, so handlers
            // must check for null before using it.
            PostCompleted(result.Status ? sqlInfoDraftTeamPlayerType : null, userState);
        }

        /// <summary>
        /// Вызывает событие завершения в нити пользовательского интерфейса.
        /// </summary>
        private void PostCompleted(SqlInfoDraftTeamPlayerType result, object userState)
        {
            // The args carry no error and no cancel flag. PostOperationCompleted ends the
            // operation and may run only once per DoWork.
            op.PostOperationCompleted(o =>
                OnCompleted(new UpdateInfoDraftTeamPlayerTypeCompletedEventArgs(null, false, userState) { Result = result}), result);
        }

        /// <summary>
        /// Вызывает событие Completed.
        /// </summary>
        protected virtual void OnCompleted(UpdateInfoDraftTeamPlayerTypeCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }
    }
}
