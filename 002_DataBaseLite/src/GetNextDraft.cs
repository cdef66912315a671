using System;
using System.Linq;
using System.ComponentModel;
using Server.Sql.Filter;
using Server.Sql.Table;

using DataBaseLite.DBConfig;

namespace DataBaseLite
{
    /// <summary>
    /// Runs one lookup of a team's next draft turn on a pool thread and raises Completed on the
    /// thread that called DoWork.
    /// </summary>
    public class GetNextDraft
    {
        /// <summary>
        /// Выполняет операцию асинхронно.
        /// </summary>
        private AsyncOperation op;

        /// <summary>
        /// Событие, которое возникает после завершения выполнения операции.
        /// </summary>
        public event EventHandler<GetNextDraftCompletedEventArgs> Completed;

        /// <summary>
        /// Вызывает опреацию асинхронно.
        /// </summary>
        public void DoWork(ulong idTeam, object userState, ulong idWorld)
        {
            // Created on the calling thread so it captures that thread's synchronization context.
            // Each call replaces op, so one instance tracks one pending call at a time.
            op = AsyncOperationManager.CreateOperation(null);

            System.Threading.ThreadPool.QueueUserWorkItem(o =>
            {
                // Runs on a pool thread, so no UI objects may be touched here.
                PerformWork(idTeam, userState, idWorld);
            });
        }

        /// <summary>
        /// Метод выполняет всю черновую работу асинхронно.
        /// </summary>
        private void PerformWork(ulong idTeam, object userState, ulong idWorld)
        {
            var result = Server.Sql.SqlQuery.Select<SqlTableTurnExchange, Server.Sql.Object.SqlDictionaryTurnExchange>(
                new SqlFilterTurnExchange(){IdTeam = idTeam},
                DBConfig.DBConfig.GetWorldParameter(idWorld));

            PostCompleted(result, userState);
        }

        /// <summary>
        /// Вызывает событие завершения в нити пользовательского интерфейса.
        /// </summary>
        private void PostCompleted(Server.Sql.Object.SqlDictionaryTurnExchange result, object userState)
        {
            // The result goes to the captured context as the callback state.
            // PostOperationCompleted also ends the operation, so it may be called only once per
            // DoWork.
            op.PostOperationCompleted(o =>
                OnCompleted(new GetNextDraftCompletedEventArgs((Server.Sql.Object.SqlDictionaryTurnExchange)o, userState)), result);
        }

        /// <summary>
        /// Вызывает событие Completed.
        /// </summary>
        protected virtual void OnCompleted(GetNextDraftCompletedEventArgs e)
        {
            // With no subscribers the result is dropped.
            if (Completed != null)
                Completed(this, e);
        }

    }
}
