using System;
using System.ComponentModel;

using Server.Sql.Filter;
using Server.Sql.Table;
using Server.Tool;

using DataBaseLite.DBConfig;

namespace DataBaseLite
{
    /// <summary>
    /// Deletes all draft player-type choices of one team on a pool thread and raises Completed on
    /// the calling thread.
    /// </summary>
    public class DeleteTeamInfoDraftTeamPlayerType
    {
        /// <summary>
        /// Выполняет операцию асинхронно.
        /// </summary>
        private AsyncOperation op;

        /// <summary>
        /// Событие, которое возникает после завершения выполнения операции.
        /// </summary>
        public event EventHandler<DeleteTeamInfoDraftTeamPlayerTypeCompletedEventArgs> Completed;

        /// <summary>
        /// Вызывает опреацию асинхронно.
        /// </summary>
        public void DoWork(uint idTeam, object userState, ulong idWorld)
        {
            // Captures the caller's synchronization context, so DoWork belongs on the UI thread.
            // Each call replaces op, so calls on one instance should not overlap.
            op = AsyncOperationManager.CreateOperation(null);

            System.Threading.ThreadPool.QueueUserWorkItem(o =>
            {
                PerformWork(idTeam, userState, idWorld);
            });
        }

        /// <summary>
        /// Метод выполняет всю черновую работу асинхронно.
        /// </summary>
        private void PerformWork(uint idTeam, object userState, ulong idWorld)
        {
            // Only IdTeam is set, so all of the team's player-type rows match. This clears every
            // choice of the team, not a single one.
            SqlFilterInfoDraftTeamPlayerType sqlFilterInfoDraftTeamPlayerType = new SqlFilterInfoDraftTeamPlayerType { IdTeam = idTeam };

            var result = Server.Sql.SqlQuery.Delete<SqlTableInfoDraftTeamPlayerType>(sqlFilterInfoDraftTeamPlayerType,
                DBConfig.DBConfig.GetWorldParameter(idWorld));

            // The StatusInfo is passed on unchanged, and the handler decides from it whether the
            // delete succeeded.
            PostCompleted(result, userState);
        }

        /// <summary>
        /// Вызывает событие завершения в нити пользовательского интерфейса.
        /// </summary>
        private void PostCompleted(StatusInfo result, object userState)
        {
            // Posting ends the operation, so it may happen only once per DoWork.
            op.PostOperationCompleted(o =>
                OnCompleted(new DeleteTeamInfoDraftTeamPlayerTypeCompletedEventArgs(null, false, userState) { Result = result}), result);
        }

        /// <summary>
        /// Вызывает событие Completed.
        /// </summary>
        protected virtual void OnCompleted(DeleteTeamInfoDraftTeamPlayerTypeCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }
    }
}
