/*
 * Moves one affinity point from a manager to a player on a thread-pool thread, then raises
 * Completed. PerformWork reads the manager and the player by id from the world's database. Only
 * when the player is below 99 and the manager has a point left does it update both rows; otherwise
 * nothing is written. Completed is raised either way with no error and no result, so a handler
 * cannot tell from the args whether the transfer happened.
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

namespace DataBaseLite
{
    /// <summary>
    /// Classe Entraineur
    /// </summary>
    public class ManagerGive1AffinityPointToPlayer
    {
        #region events and handler

        private AsyncOperation op;
        public event EventHandler<AsyncCompletedEventArgs> Completed;

        public void DoWork(uint idManager, ulong idPlayer, object userState, ulong idWorld)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem((o) =>
                {
                    PerformWork(idManager, idPlayer, userState, idWorld);
                });
        }

        private void PerformWork(uint idManager, ulong idPlayer, object userState, ulong idWorld)
        {
            SqlFilterManager sqlFilterManager = new SqlFilterManager() { Id = idManager };
            SqlManager sqlManager = SqlQuery.SelectUnique<SqlManager, SqlTableManager>(sqlFilterManager,
                                                                                       DBConfig.DBConfig.GetWorldParameter(idWorld));
            SqlFilterPlayer filterPlayer = new SqlFilterPlayer() { Id = idPlayer };
            SqlPlayer sqlPlayer = SqlQuery.SelectUnique<SqlPlayer, SqlTablePlayer>(filterPlayer,
                                                                                   DBConfig.DBConfig.GetWorldParameter(idWorld));
            if (sqlPlayer.Affinity < 99 && sqlManager.Affinity > 0)
            {
                sqlManager.Affinity--;
                // AffinityOld keeps the value from before this change, e.g. 19 while Affinity
                // becomes 20.
                sqlPlayer.AffinityOld = sqlPlayer.Affinity;
                sqlPlayer.Affinity++;

                // A player who refuses to play is released once affinity reaches 20. With 19
                // before the transfer and 20 after, RefuseToPlay is cleared and saved in the same
                // update.
                if ((bool)sqlPlayer.RefuseToPlay)
                {
                    if (sqlPlayer.Affinity >= 20)
                        sqlPlayer.RefuseToPlay = false;
                }

                // Player and manager are written in two separate updates, player first.
                SqlQuery.Update<SqlTablePlayer>(sqlPlayer, DBConfig.DBConfig.GetWorldParameter(idWorld));
                SqlQuery.Update<SqlTableManager>(sqlManager, DBConfig.DBConfig.GetWorldParameter(idWorld));
            }

            PostCompleted(userState);
        }

        private void PostCompleted(object userState)
        {
            op.PostOperationCompleted((o) =>
            {
                OnCompleted(new AsyncCompletedEventArgs(null, false, userState));
            }, userState);
        }

        protected virtual void OnCompleted(AsyncCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }

        #endregion
    }
}
