/*
 * Loads the champions of one season and league type for a world on a thread-pool thread, then
 * raises Completed with them. PerformWork opens a connection for the world and passes idWorld,
 * season and typeLeague to Championship.Instance.GetChampions. It then closes the connection and
 * posts the resulting DictionaryChampion back through the AsyncOperation that DoWork created.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.Threading;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using DataBaseLite.DBConfig;
using Tool.Championship;

namespace DataBaseLite
{
    /// <summary>
    /// Lecture des champions d'une saison
    /// </summary>
    public class GetChampions
    {
        #region events and handler

        private AsyncOperation op;

        public event EventHandler<GetChampionsCompletedEventArgs> Completed;

        /// <summary>
        /// Here idWorld is a uint, while the budget readers take a ulong world id. It goes both to
        /// the world configuration lookup and to GetChampions.
        /// </summary>
        public void DoWork(uint idWorld, ushort season, Server.Sql.TypeLeague typeLeague, object userState)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem((o) =>
            {
                PerformWork(idWorld, season, typeLeague, userState);
            });
        }

        private void PerformWork(uint idWorld, ushort season, Server.Sql.TypeLeague typeLeague, object userState)
        {
            Server.Sql.SqlHandler sqlHandler = new Server.Sql.SqlHandler(DBConfig.DBConfig.GetWorldParameter(idWorld));
            sqlHandler.OpenConnection(); //Open

            DictionaryChampion result = Tool.Championship.Championship.Instance.GetChampions(idWorld, season, typeLeague, sqlHandler);
            
            sqlHandler.CloseConnection();
            PostCompleted(result, userState);
        }

        private void PostCompleted(DictionaryChampion result, object userState)
        {
            op.PostOperationCompleted((o) =>
            {
                // These args carry only the dictionary and userState, with no Error set.
                OnCompleted(new GetChampionsCompletedEventArgs((DictionaryChampion)o, userState));
            }, result);
        }

        protected virtual void OnCompleted(GetChampionsCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }

        #endregion
    }
}
