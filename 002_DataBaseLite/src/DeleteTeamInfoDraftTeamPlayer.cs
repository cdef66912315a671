using System;
using System.ComponentModel;

using Server.Sql.Filter;
using Server.Sql.Table;
using Server.Tool;

using DataBaseLite.DBConfig;

namespace DataBaseLite
{
    /// <summary>
    /// Deletes every draft player row of one team on a pool thread and raises Completed on the
    /// calling thread.
    /// </summary>
    public class DeleteTeamInfoDraftTeamPlayer
    {
        /// <summary>
        /// Выполняет операцию асинхронно.
        /// </summary>
        private AsyncOperation op;

        /// <summary>
        /// Событие, которое возникает после завершения выполнения операции.
        /// </summary>
        public event EventHandler<DeleteTeamInfoDraftTeamPlayerCompletedEventArgs> Completed;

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
            // Only IdTeam is set, so every row of that team matches and is deleted, not a single
            // player.
            SqlFilterInfoDraftTeamPlayer sqlFilterInfoDraftTeamPlayer = new SqlFilterInfoDraftTeamPlayer { IdTeam = idTeam };

            var result = Server.Sql.SqlQuery.Delete<SqlTableInfoDraftTeamPlayer>(sqlFilterInfoDraftTeamPlayer,
                DBConfig.DBConfig.GetWorldParameter(idWorld));

            // The StatusInfo from Delete is handed on unchanged, so the handler reads success from
            // it.
            PostCompleted(result, userState);
        }

        /// <summary>
        /// Вызывает событие завершения в нити пользовательского интерфейса.
        /// </summary>
        private void PostCompleted(StatusInfo result, object userState)
        {
            // Posting ends the operation, so it happens once per DoWork. The args carry no error
            // and no cancel flag.
            op.PostOperationCompleted(o =>
                OnCompleted(new DeleteTeamInfoDraftTeamPlayerCompletedEventArgs(null, false, userState) { Result = result}), result);
        }

        /// <summary>
        /// Вызывает событие Completed.
        /// </summary>
        protected virtual void OnCompleted(DeleteTeamInfoDraftTeamPlayerCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }
        
    }
}
