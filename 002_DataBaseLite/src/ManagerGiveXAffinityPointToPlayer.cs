/*
 * Moves xPoints affinity points from a manager to a player on a thread-pool thread, then raises
 * Completed. PerformWork loads both rows for the world and writes them back only if the player's
 * new total stays under 99 and the manager holds at least xPoints. In any other case no row
 * changes. The completion args never carry an error or a result, only userState.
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
    public class ManagerGiveXAffinityPointToPlayer
    {
        #region events and handler

        private AsyncOperation op;
        public event EventHandler<AsyncCompletedEventArgs> Completed;

        public void DoWork(uint idManager, ulong idPlayer, byte xPoints, object userState, ulong idWorld)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem((o) =>
                {
                    PerformWork(idManager, idPlayer, xPoints, userState, idWorld);
                });
        }

        private void PerformWork(uint idManager, ulong idPlayer, byte xPoints, object userState, ulong idWorld)
        {
            SqlFilterManager sqlFilterManager = new SqlFilterManager() { Id = idManager };
            SqlManager sqlManager = SqlQuery.SelectUnique<SqlManager, SqlTableManager>(sqlFilterManager,
                                                                                       DBConfig.DBConfig.GetWorldParameter(idWorld));
            SqlFilterPlayer filterPlayer = new SqlFilterPlayer() { Id = idPlayer };
            SqlPlayer sqlPlayer = SqlQuery.SelectUnique<SqlPlayer, SqlTablePlayer>(filterPlayer,
                                                                                   DBConfig.DBConfig.GetWorldParameter(idWorld));
            // The sum must be below 99. A player at 90 can take 8 points (98) but not 9 (99), and
            // in that case nothing is transferred.
            if ((sqlPlayer.Affinity + xPoints) < 99)
            {
                // With xPoints 0, both checks can pass, and both rows are written back with
                // affinity unchanged and AffinityOld set to the current value.
                if (sqlManager.Affinity >= xPoints)
                {
                    sqlManager.Affinity -= xPoints;
                    sqlPlayer.AffinityOld = sqlPlayer.Affinity;
                    sqlPlayer.Affinity += xPoints;

                    // Refusal is lifted once the raised affinity reaches 20, e.g. 15 plus 5.
                    if ((bool)sqlPlayer.RefuseToPlay)
                    {
                        if (sqlPlayer.Affinity >= 20)
                            sqlPlayer.RefuseToPlay = false;
                    }

                    // These are two separate updates: the player row first, then the manager row.
                    SqlQuery.Update<SqlTablePlayer>(sqlPlayer, DBConfig.DBConfig.GetWorldParameter(idWorld));
                    SqlQuery.Update<SqlTableManager>(sqlManager, DBConfig.DBConfig.GetWorldParameter(idWorld));
                }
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
