/*
 * Each class runs one world-database operation in the event-based asynchronous pattern. DoWork
 * captures an AsyncOperation and queues PerformWork on the thread pool. PerformWork issues
 * SqlQuery or table calls with the connection parameters chosen by the world id, then hands its
 * outcome to PostCompleted. PostCompleted marshals that outcome through the captured
 * AsyncOperation so OnCompleted raises Completed on the caller's synchronization context. The
 * userState argument travels untouched from DoWork to the event arguments so callers can match
 * replies to requests.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Server.Sql;
using Server.Sql.Object;
using DataBaseLite.DBConfig;
using Server.Sql.Filter;
using Server.Sql.Table;
using Server.Tool;
using System.Linq;
using Server.Sql.Join;
using System.Collections.Generic;

namespace DataBaseLite
{
    public class SelectPlayerRotation
    {
        /// <summary>
        /// Shared between DoWork, which sets it before queuing the worker, and PostCompleted, which
        /// uses it from the worker thread to post the reply back.
        /// </summary>
        private AsyncOperation op;

        public event EventHandler<SelectPlayerRotationCompletedEventArgs> Completed;

        public void DoWork(SqlFilterPlayer filter , object userState)
        {
            // Passing null as user-supplied state creates an operation bound to the
            // SynchronizationContext current on the calling thread. It must be created here,
            // before queuing, because on the pool thread there would be no caller context to
            // capture.
            this.op = AsyncOperationManager
                .CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o =>
            {
                this.PerformWork(filter , userState);
            });
        }
        private void PerformWork(SqlFilterPlayer filter, object userState)
        {
            // The filter's IdWorld both narrows the rotation rows and selects which world's
            // connection parameters the select runs against; the typed dictionary returned is
            // posted as-is.
            this.PostCompleted(SqlQuery.Select<SqlTablePlayerRotation , SqlDictionaryPlayerRotation>(filter , DBConfig.DBConfig.GetWorldParameter((ulong)filter.IdWorld)) , userState);
        }

        private void PostCompleted(SqlDictionaryPlayerRotation result, object userState)
        {
            // PostOperationCompleted posts the callback to the captured context and ends the
            // operation; the result rides along as the state object and is cast back inside the
            // callback.
            this.op.PostOperationCompleted(o =>
            {
                this.OnCompleted(new SelectPlayerRotationCompletedEventArgs((SqlDictionaryPlayerRotation)o, userState));
            }, result);
        }

        protected virtual void OnCompleted(SelectPlayerRotationCompletedEventArgs e)
        {
            // Copying the delegate to a local means a subscriber leaving between the null check
            // and the call cannot make the invocation see null.
            EventHandler<SelectPlayerRotationCompletedEventArgs> handler = this.Completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    public class InsertPlayerRotation
    {
        private AsyncOperation op;

        public event EventHandler<InsertPlayerRotationCompletedEventArgs> Completed;

        public void DoWork(SqlPlayerRotation sqlPlayerRotation, object userState)
        {
            this.op = AsyncOperationManager
                .CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o =>
            {
                this.PerformWork(sqlPlayerRotation, userState);
            });
        }
        private void PerformWork(SqlPlayerRotation sqlPlayerRotation, object userState)
        {
            // The rotation passed in is not read; every call replies with a StatusInfo carrying
            // ACCESS_DENIED, still delivered asynchronously through Completed.
            this.PostCompleted(new StatusInfo("ACCESS_DENIED"), userState);
        }

        private void PostCompleted(StatusInfo result, object userState)
        {
            this.op.PostOperationCompleted(o =>
            {
                this.OnCompleted(new InsertPlayerRotationCompletedEventArgs((StatusInfo)o, userState));
            }, result);
        }

        protected virtual void OnCompleted(InsertPlayerRotationCompletedEventArgs e)
        {
            EventHandler<InsertPlayerRotationCompletedEventArgs> handler = this.Completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    public class UpdatePlayerRotation
    {
        private AsyncOperation op;

        public event EventHandler<UpdatePlayerRotationCompletedEventArgs> Completed;

        public void DoWork(SqlPlayerRotation sqlPlayerRotation, object userState)
        {
            this.op = AsyncOperationManager
                .CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o =>
            {
                this.PerformWork(sqlPlayerRotation, userState);
            });
        }
        private void PerformWork(SqlPlayerRotation sqlPlayerRotation, object userState)
        {
            // As with the insert, the supplied rotation is ignored and the reply is always an
            // ACCESS_DENIED status.
            this.PostCompleted(new StatusInfo("ACCESS_DENIED"), userState);
        }

        private void PostCompleted(StatusInfo result, object userState)
        {
            this.op.PostOperationCompleted(o =>
            {
                this.OnCompleted(new UpdatePlayerRotationCompletedEventArgs((StatusInfo)o, userState));
            }, result);
        }

        protected virtual void OnCompleted(UpdatePlayerRotationCompletedEventArgs e)
        {
            EventHandler<UpdatePlayerRotationCompletedEventArgs> handler = this.Completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }


    public class ChangeTitularDevelopment
    {
        private AsyncOperation op;

        public event EventHandler<ChangeTitularDevelopmentCompletedEventArgs> Completed;

        /// <summary>
        /// titular decides whether the player first leaves the titular role; idWorld picks the
        /// database for every query in the worker.
        /// </summary>
        public void DoWork(SqlPlayerJoin player, bool titular , object userState , ulong idWorld)
        {
            this.op = AsyncOperationManager
                .CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o =>
            {
                this.PerformWork(player , titular, userState , idWorld);
            });
        }
        private void PerformWork(SqlPlayerJoin player, bool titular, object userState, ulong idWorld)
        {

            //Valida si el nuevo titular esta activado y si tiene diamantes comprados
            SqlFilterPlayer filterTitularNew = new SqlFilterPlayer();
            // Only the player id is set, so the lookup returns the stored row for this player, if
            // one exists.
            filterTitularNew.Id = player.Id;

            SqlDictionaryPlayer newTitular = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(filterTitularNew , DBConfig.DBConfig.GetWorldParameter(idWorld));

            // With no stored row the purchase check is skipped entirely and the method goes
            // straight to the titular change and update.
            if (newTitular.Data.Count > 0)
            {
                // The dictionary is keyed by id; with an id filter the first entry is taken as
                // this player's row.
                KeyValuePair<ulong, SqlPlayer> titularPlayer = newTitular.Data.FirstOrDefault();
                // The purchase requirement applies only when the stored player already has Titular
                // equal to 1.
                if (titularPlayer.Value.Titular == 1 && titularPlayer.Value.Titular != null)
                {
                    //Buscamos los diamantes que tiene comprados
                    SqlFilterPurchase filterPurchase = new SqlFilterPurchase();
                    // The purchase filter sets only the purchase type, so the select returns
                    // purchases of type ePackTitular.
                    filterPurchase.TypePurchase = TypePurchase.ePackTitular;

                    SqlDictionaryPurchase purchases = SqlQuery.Select<SqlTablePurchase, SqlDictionaryPurchase>(filterPurchase , DBConfig.DBConfig.GetWorldParameter(idWorld));

                    // No matching purchase ends the work here with ERROR_PURCHASE_MISSING, before
                    // LeaveTitular or the update can write anything.
                    if (purchases.Data.Count == 0)
                    {
                        StatusInfo status = new StatusInfo();
                        status.SetErrorMessage("ERROR_PURCHASE_MISSING");
                        this.PostCompleted(status, userState);
                        return;
                    }
                }
            }


            // Leaving the role runs before the update below, so the player's leave is recorded
            // first and the update then writes the row.
            if (titular == false)
            {
                Tool.Player.PlayerOp.LeaveTitular(player, DBConfig.DBConfig.GetWorldParameter(idWorld));
            }

            SqlPlayer PlayerChangeTitular = new SqlPlayer(player);
            // The Titular value written comes from the joined player object, not from the titular
            // argument.
            PlayerChangeTitular.Titular = player.Titular;

            // The StatusInfo returned by the update is posted unchanged as the operation's result.
            this.PostCompleted(SqlQuery.Update<SqlTablePlayer , SqlPlayer>(PlayerChangeTitular , DBConfig.DBConfig.GetWorldParameter(idWorld)), userState);
        }

        private void PostCompleted(StatusInfo result, object userState)
        {
            this.op.PostOperationCompleted(o =>
            {
                this.OnCompleted(new ChangeTitularDevelopmentCompletedEventArgs((StatusInfo)o,
                    userState));
            }, result);
        }

        protected virtual void OnCompleted(ChangeTitularDevelopmentCompletedEventArgs e)
        {
            EventHandler<ChangeTitularDevelopmentCompletedEventArgs> handler = this.Completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    public class SelectDraftRoundJoin
    {
        private AsyncOperation op;

        public event EventHandler<SelectDraftRoundJoinCompletedEventArgs> Completed;

        public void DoWork(SqlFilterDraftRound sqlFilter, object userState)
        {
            this.op = AsyncOperationManager
                .CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o =>
            {
                this.PerformWork(sqlFilter , userState);
            });
        }
        private void PerformWork(SqlFilterDraftRound sqlFilter, object userState)
        {
            // When no season is given, the current season is read from the world's current-info
            // table; if that table has no row the season stays unset.
            if (!sqlFilter.Season.HasValue)
            {
                // IdWorld must hold a value here: the cast below and the Value read further down
                // both require it.
                SqlFilterInfoCurrent sqlFilterInfoCurrent = new SqlFilterInfoCurrent() { IdWorld = sqlFilter.IdWorld };
                SqlDictionaryInfoCurrent currentInfoDB = SqlQuery.Select<SqlTableInfoCurrent , SqlDictionaryInfoCurrent>(sqlFilterInfoCurrent , DBConfig.DBConfig.GetWorldParameter((ulong)sqlFilter.IdWorld));
                if(currentInfoDB.DataList.Count > 0)
                {
                    // This writes into the caller's filter object, so after the call the caller
                    // sees the season that was filled in.
                    sqlFilter.Season = currentInfoDB.DataList[0].Season;
                }
            }

            SqlTableDraftRoundJoin sqlTableDraft = new SqlTableDraftRoundJoin();
            // Both joins are attached before the select so the returned rows combine draft-round
            // data with the extra round data and player columns.
            sqlTableDraft.AddJoin(new SqlJoinDraftRoundMore());
            sqlTableDraft.AddJoin(new SqlJoinPlayer());

            this.PostCompleted(SqlQuery.Select<SqlDictionaryDraftRoundJoin>(sqlTableDraft, sqlFilter, DBConfig.DBConfig.GetWorldParameter(sqlFilter.IdWorld.Value)), userState);
        }

        private void PostCompleted(SqlDictionaryDraftRoundJoin result, object userState)
        {
            this.op.PostOperationCompleted(o =>
            {
                // The event arguments get no error and no cancellation; the result is set through
                // the initializer from the captured variable rather than from the posted state.
                this.OnCompleted(new SelectDraftRoundJoinCompletedEventArgs(null, false, userState) { Result = result});
            }, result);
        }

        protected virtual void OnCompleted(SelectDraftRoundJoinCompletedEventArgs e)
        {
            EventHandler<SelectDraftRoundJoinCompletedEventArgs> handler = this.Completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    public class InsertInfoDraftTeamPlayer
    {
        private AsyncOperation op;

        public event EventHandler<InsertInfoDraftTeamPlayerCompletedEventArgs> Completed;

        public void DoWork(SqlInfoDraftTeamPlayer sqlInfoDraftTeamPlayer, object userState , ulong idWorld)
        {
            this.op = AsyncOperationManager
                .CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o =>
            {
                this.PerformWork(sqlInfoDraftTeamPlayer , userState , idWorld);
            });
        }
        private void PerformWork(SqlInfoDraftTeamPlayer sqlInfoDraftTeamPlayer, object userState , ulong idWorld)
        {
            StatusInfo result = SqlQuery.Insert<SqlTableInfoDraftTeamPlayer>(sqlInfoDraftTeamPlayer , DBConfig.DBConfig.GetWorldParameter(idWorld));
            // Success posts back the same object that was inserted; a failed insert posts null, so
            // a null Result is how callers detect failure.
            this.PostCompleted(result.Status ? sqlInfoDraftTeamPlayer : null, userState);
        }

        private void PostCompleted(SqlInfoDraftTeamPlayer result, object userState)
        {
            this.op.PostOperationCompleted(o =>
            {
                // Result here is either the inserted row or null, as chosen in PerformWork.
                this.OnCompleted(new InsertInfoDraftTeamPlayerCompletedEventArgs(null, false, userState) { Result = result});
            }, result);
        }

        protected virtual void OnCompleted(InsertInfoDraftTeamPlayerCompletedEventArgs e)
        {
            EventHandler<InsertInfoDraftTeamPlayerCompletedEventArgs> handler = this.Completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    public class DeleteInfoDraftTeamPlayer
    {
        private AsyncOperation op;

        public event EventHandler<DeleteInfoDraftTeamPlayerCompletedEventArgs> Completed;

        /// <summary>
        /// The row to delete and the list of rows to rewrite afterwards are handled in one worker,
        /// in that order.
        /// </summary>
        public void DoWork(SqlInfoDraftTeamPlayer sqlInfoDraftTeamPlayer, List<SqlInfoDraftTeamPlayer> sqlInfoDraftTeamPlayerToUpdate,  object userState, ulong idWorld)
        {
            this.op = AsyncOperationManager
                .CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o =>
            {
                this.PerformWork(sqlInfoDraftTeamPlayer , sqlInfoDraftTeamPlayerToUpdate , userState, idWorld);
            });
        }
        private void PerformWork(SqlInfoDraftTeamPlayer sqlInfoDraftTeamPlayer, List<SqlInfoDraftTeamPlayer> sqlInfoDraftTeamPlayerToUpdate, object userState, ulong idWorld)
        {
            // Only the Status flag of the delete result is kept; its error text is replaced by the
            // fixed message below.
            bool deleteInfoDraft = SqlQuery.Delete<SqlTableInfoDraftTeamPlayer , SqlInfoDraftTeamPlayer>(sqlInfoDraftTeamPlayer , DBConfig.DBConfig.GetWorldParameter(idWorld)).Status;
            if(deleteInfoDraft == false)
            {
                // A failed delete stops the work before any of the follow-up updates run.
                this.PostCompleted(new StatusInfo("ERROR_UPDATE_INFO_DRAFT_TEAM_PLAYER"), userState);
                return;
            }

            // Updates run in list order and stop at the first failure; rows updated earlier in the
            // loop stay updated, since nothing here reverts them. An empty list skips straight to
            // success.
            foreach(SqlInfoDraftTeamPlayer update in sqlInfoDraftTeamPlayerToUpdate)
            {
                bool update_bool = SqlQuery.Update<SqlTableInfoDraftTeamPlayer>(update, DBConfig.DBConfig.GetWorldParameter(idWorld)).Status;
                if (update_bool == false)
                {
                    this.PostCompleted(new StatusInfo("ERROR_UPDATE_INFO_DRAFT_TEAM_PLAYER"), userState);
                    return;
                }
            }

            // A StatusInfo built with no message is the success reply once the delete and every
            // update have passed.
            this.PostCompleted(new StatusInfo(), userState);
        }

        private void PostCompleted(StatusInfo result, object userState)
        {
            this.op.PostOperationCompleted(o =>
            {
                this.OnCompleted(new DeleteInfoDraftTeamPlayerCompletedEventArgs(null, false, userState) { Result = result});
            }, result);
        }

        protected virtual void OnCompleted(DeleteInfoDraftTeamPlayerCompletedEventArgs e)
        {
            EventHandler<DeleteInfoDraftTeamPlayerCompletedEventArgs> handler = this.Completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    public class UpdateInfoDraftTeamPlayers
    {
        private AsyncOperation op;

        public event EventHandler<UpdateInfoDraftTeamPlayersCompletedEventArgs> Completed;

        public void DoWork(List<SqlInfoDraftTeamPlayer> sqlInfoDraftTeamPlayerList, object userState, ulong idWorld)
        {
            this.op = AsyncOperationManager
                .CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o =>
            {
                this.PerformWork(sqlInfoDraftTeamPlayerList, userState, idWorld);
            });
        }
        private void PerformWork(List<SqlInfoDraftTeamPlayer> sqlInfoDraftTeamPlayerList, object userState, ulong idWorld)
        {
            // Unlike the other operations, a single handler and open connection are reused for
            // every row, then closed once after the loop.
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler(idWorld);
            sqlHandler.OpenConnection();

            StatusInfo status = new StatusInfo();
            SqlTableInfoDraftTeamPlayer TableDraftPlayer = new SqlTableInfoDraftTeamPlayer(sqlHandler);
            foreach (SqlInfoDraftTeamPlayer updateInfoDraft in sqlInfoDraftTeamPlayerList)
            {
                // A failed row does not stop the loop: later rows are still updated and the error
                // status, once set, stays set. For example, with three rows where only the second
                // fails, rows one and three are written and the reply carries the error.
                if(!TableDraftPlayer.Update(updateInfoDraft))
                {
                    status = new StatusInfo("ERROR_UPDATE_INFO_DRAFT_TEAM_PLAYER");
                }
            }

            // The connection is closed before the reply is posted, so Completed handlers run after
            // the shared connection has been released.
            sqlHandler.TerminateConnection();
            this.PostCompleted(status, userState);
        }

        private void PostCompleted(StatusInfo result, object userState)
        {
            this.op.PostOperationCompleted(o =>
            {
                this.OnCompleted(new UpdateInfoDraftTeamPlayersCompletedEventArgs(null, false, userState) { Result = result});
            }, result);
        }

        protected virtual void OnCompleted(UpdateInfoDraftTeamPlayersCompletedEventArgs e)
        {
            EventHandler<UpdateInfoDraftTeamPlayersCompletedEventArgs> handler = this.Completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
