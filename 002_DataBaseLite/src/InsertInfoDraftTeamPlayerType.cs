using System;
using System.ComponentModel;

using Server.Sql.Object;
using Server.Tool;

using DataBaseLite.DBConfig;

namespace DataBaseLite
{
    /// <summary>
    /// Inserts one draft player-type choice on a pool thread and raises Completed on the calling
    /// thread.
    /// </summary>
    public class InsertInfoDraftTeamPlayerType
    {
        /// <summary>
        /// Выполняет операцию асинхронно.
        /// </summary>
        [ThreadStatic]
        private static AsyncOperation op;

        /// <summary>
        /// Событие, которое возникает после завершения выполнения операции.
        /// </summary>
        public event EventHandler<InsertInfoDraftTeamPlayerTypeCompletedEventArgs> Completed;

        /// <summary>
        /// Вызывает опреацию асинхронно.
        /// </summary>
        public void DoWork(SqlInfoDraftTeamPlayerType sqlInfoDraftTeamPlayerType, object userState, ulong idWorld)
        {
            // Captures the caller's synchronization context, so DoWork belongs on the UI thread. A
            // call gets its own operation, so calls on one instance may overlap.
            var operation = AsyncOperationManager.CreateOperation(null);

            System.Threading.ThreadPool.QueueUserWorkItem(o =>
            {
                op = operation;
                PerformWork(sqlInfoDraftTeamPlayerType, userState, idWorld);
            });
        }

        /// <summary>
        /// Метод выполняет всю черновую работу асинхронно.
        /// </summary>
        private void PerformWork(SqlInfoDraftTeamPlayerType sqlInfoDraftTeamPlayerType, object userState, ulong idWorld)
        {
            // The row is written to the database of the world given by idWorld.
            var result = Server.Sql.SqlQuery.Insert<Server.Sql.Table.SqlTableInfoDraftTeamPlayerType>(sqlInfoDraftTeamPlayerType,
                DBConfig.DBConfig.GetWorldParameter(idWorld));

            // On success the same object that was passed in comes back. On failure Result is null,
            // which is the only failure signal the handler gets.
            PostCompleted(result.Status ? sqlInfoDraftTeamPlayerType : null, userState);
        }

        /// <summary>
        /// Вызывает событие завершения в нити пользовательского интерфейса.
        /// </summary>
        private void PostCompleted(SqlInfoDraftTeamPlayerType result, object userState)
        {
            // The args carry no error and no cancel flag. Posting ends the operation, so it
            // happens once per DoWork.
            op.PostOperationCompleted(o =>
                OnCompleted(new InsertInfoDraftTeamPlayerTypeCompletedEventArgs(null, false, userState) { Result = result}), result);
        }

        /// <summary>
        /// Вызывает событие Completed.
        /// </summary>
        protected virtual void OnCompleted(InsertInfoDraftTeamPlayerTypeCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }
    }
}
