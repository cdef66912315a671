/*
 * Each class here runs one database read or write on a thread-pool thread and then raises its
 * Completed event. They all follow the same path: DoWork captures an AsyncOperation for the
 * caller's synchronization context and queues PerformWork, and PerformWork ends by calling
 * PostCompleted. PostCompleted sends OnCompleted back through that AsyncOperation, so handlers run
 * on the context that was current when DoWork was called. The asyncOp field is replaced on every
 * DoWork call, so one instance tracks only its latest operation. Connection parameters are chosen
 * per world id. Some classes open their own SqlHandler, and some also use a transaction; others
 * hand the world parameters straight to SqlQuery.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Server.Sql;
using System.Data.SqlClient;
using Server.Sql.Object;
using Server.Sql.Filter;
using DataBaseLite.DBConfig;
using Server.Tool;
using Server.Sql.Table;
using System.ServiceModel;
using DataBaseLite.Handler;
using System.ComponentModel;
using System.Threading;

namespace DataBaseLite
{
    /// <summary>
    /// A class that wraps the sql query and associated thread.  Completion is signaled
    /// via an event.
    /// </summary>
    public class RemoveListFromShortList
    {
        /// <summary>
        /// Set in DoWork and used once by PostCompleted to reach the caller's context.
        /// </summary>
        private AsyncOperation asyncOp;
        // This method starts an asynchronous operation.
        public void DoWork(List<SqlTeamShortList> ListToRemove, object userState, ulong idWorld)
        {
            // CreateOperation captures SynchronizationContext.Current, so it has to run here on
            // the calling thread rather than inside the queued work item.
            this.asyncOp = AsyncOperationManager.CreateOperation(null);
            // The deletions run on a pool thread, so DoWork returns before any row is removed.
            ThreadPool.QueueUserWorkItem(o =>
            {
                this.PerformWork(ListToRemove, userState, idWorld);
            });
        }
        /// <summary>
        /// Raised once per DoWork call, carrying the last StatusInfo from the loop in Result.
        /// </summary>
        public event EventHandler<RemoveListFromShortListCompletedEventArgs> Completed;
        /// <summary>
        /// One connection is opened for the whole list, without a transaction. Each item is deleted
        /// through a filter on its team id and player id, and the loop stops at the first failed
        /// delete. For example, with three items where the second fails, the first stays deleted,
        /// the third is never tried, and Result holds the second item's failing status. An empty
        /// list reports the freshly constructed StatusInfo.
        /// </summary>
        private void PerformWork(List<SqlTeamShortList> ListToRemove, object userState, ulong idWorld)
        {
            // Prepare for execution.
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler(idWorld);
            sqlHandler.OpenConnection();
            SqlTableTeamShortList sqlTableTeamShortList = new SqlTableTeamShortList(sqlHandler);
            StatusInfo statusInfo = new StatusInfo();
            foreach (SqlTeamShortList itemToRemove in ListToRemove)
            {
                // The filter is built from only these two fields, so every row matching this team
                // and player pair is targeted.
                SqlFilterTeamShortList filter = new SqlFilterTeamShortList()
                {
                    IdTeam = (uint?)itemToRemove.IdTeam,
                    IdPlayer = itemToRemove.IdPlayer
                };
                statusInfo = SqlQuery.Delete<SqlTableTeamShortList>(filter, sqlHandler);
                if (!statusInfo.Status)
                {
                    break;
                }
            }
            // The connection is released before completion is posted, so handlers never see it
            // still open.
            sqlHandler.TerminateConnection();
            // Report the result on the UI thread.
            this.PostCompleted(statusInfo, userState);
        }
        private void PostCompleted(StatusInfo result, object userState)
        {
            // PostOperationCompleted ends the AsyncOperation and it cannot be posted to again,
            // which is why DoWork creates a new one each time.
            asyncOp.PostOperationCompleted(delegate(object operationState)
            {
                // The event args report no error and no cancellation; the outcome is carried only
                // in Result.
                OnCompleted(new RemoveListFromShortListCompletedEventArgs(null, false, userState)
                { Result = result });
            }, result);
        }
        protected virtual void OnCompleted(RemoveListFromShortListCompletedEventArgs e)
        {
            // With no subscriber, the result is dropped silently.
            if (Completed != null)
            {
                Completed(this, e);
            }
        }
    }

    /// <summary>
    /// Inserts a single short-list entry in the background and signals completion without any
    /// result.
    /// </summary>
    public class AddToShortList
    {
        #region private fields
        private AsyncOperation asyncOp;
        #endregion

        #region public Methods
        public void DoWork(SqlTeamShortList sqlObject, ulong idWorld)
        {
            this.asyncOp = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o =>
            {
                this.PerformWork(sqlObject, idWorld);
            });
        }
        #endregion

        #region public Events
        public event EventHandler<AsyncCompletedEventArgs> Completed;
        #endregion

        #region private Methods
        private void PerformWork(SqlTeamShortList sqlObject, ulong idWorld)
        {
            // This overwrites TypeScout on the caller's own object, so the stored row always has
            // NONE whatever value was passed in.
            sqlObject.TypeScout = TypeScout.NONE;
            // The StatusInfo from Insert is not kept, so Completed fires the same way whether or
            // not the insert succeeded.
            SqlQuery.Insert<SqlTableTeamShortList, SqlTeamShortList>(sqlObject, DBConfig.DBConfig.GetWorldParameter(idWorld));
            this.PostCompleted();
        }
        private void PostCompleted()
        {
            asyncOp.PostOperationCompleted(delegate(object operationState)
            {
                // Error, cancellation and user state are all empty here.
                OnCompleted(new AsyncCompletedEventArgs(null, false, null));
            }, null);
        }
        protected virtual void OnCompleted(AsyncCompletedEventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, e);
            }
        }
        #endregion
    }

    /// <summary>
    /// Deletes the short-list rows selected by a caller-built filter and signals completion without
    /// any result.
    /// </summary>
    public class RemoveFromShortList
    {
        #region private fields
        private AsyncOperation asyncOp;
        #endregion

        #region public Methods
        public void DoWork(SqlFilterTeamShortList sqlFilter, ulong idWorld)
        {
            this.asyncOp = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o =>
            {
                this.PerformWork(sqlFilter, idWorld);
            });
        }
        #endregion

        #region public Events
        public event EventHandler<AsyncCompletedEventArgs> Completed;
        #endregion

        #region private Methods
        private void PerformWork(SqlFilterTeamShortList sqlFilter, ulong idWorld)
        {
            // The delete status is not read, so completion is reported whatever the outcome.
            SqlQuery.Delete<SqlTableTeamShortList>(sqlFilter, DBConfig.DBConfig.GetWorldParameter(idWorld));
            this.PostCompleted();
        }
        private void PostCompleted()
        {
            asyncOp.PostOperationCompleted(delegate(object operationState)
            {
                OnCompleted(new AsyncCompletedEventArgs(null, false, null));
            }, null);
        }
        protected virtual void OnCompleted(AsyncCompletedEventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, e);
            }
        }
        #endregion
    }

    /// <summary>
    /// Deletes one transfer record and passes the delete status to the Completed handler.
    /// </summary>
    public class DeleteTransfert
    {
        #region private fields
        private AsyncOperation asyncOp;
        #endregion

        #region public Methods
        public void DoWork(SqlTransfert sqlTransfert, object userState)
        {
            this.asyncOp = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o =>
            {
                this.PerformWork(sqlTransfert, userState);
            });
        }
        #endregion

        #region public Events
        public event EventHandler<DeleteTransfertCompletedEventArgs> Completed;
        #endregion

        #region private Methods
        private void PerformWork(SqlTransfert sqlTransfert, object userState)
        {
            // The world comes from the transfer's own IdWorld, cast to UInt64, because DoWork
            // takes no separate world id.
            StatusInfo status = SqlQuery.Delete<SqlTableTransfert, SqlTransfert>(sqlTransfert, DBConfig.DBConfig.GetWorldParameter((UInt64)sqlTransfert.IdWorld));
            this.PostCompleted(status, userState);
        }
        private void PostCompleted(StatusInfo result, object userState)
        {
            // The status is passed as operationState and cast back inside the delegate, which
            // gives the handler the value computed on the worker thread.
            asyncOp.PostOperationCompleted(delegate(object operationState)
            {
                OnCompleted(new DeleteTransfertCompletedEventArgs((StatusInfo)operationState, userState));
            }, result);
        }
        protected virtual void OnCompleted(DeleteTransfertCompletedEventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, e);
            }
        }
        #endregion
    }

    /// <summary>
    /// Writes a player's injury record. When the injury includes time off, it also records a news
    /// item and takes the player out of starting positions, all inside one transaction.
    /// </summary>
    public class UpdatePlayerInjury
    {
        private AsyncOperation asyncOp;
        public void DoWork(SqlPlayerInjury sqlPlayerInjury, object userState, ulong idWorld)
        {
            this.asyncOp = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o =>
            {
                this.PerformWork(sqlPlayerInjury, userState, idWorld);
            });
        }
        public event EventHandler<AsyncCompletedEventArgs> Completed;
        /// <summary>
        /// All steps share one handler and one transaction, and each step runs only if the previous
        /// status succeeded. Any failure rolls everything back, including the news insert. For
        /// example, if LeaveTitular fails, the news row is undone and neither the player row nor
        /// the injury row is updated.
        /// </summary>
        private void PerformWork(SqlPlayerInjury sqlPlayerInjury, object userState, ulong idWorld)
        {
            // Prepare for execution.
            StatusInfo status = new StatusInfo();
            SqlHandler sqlHandler = new SqlHandler(DBConfig.DBConfig.GetWorldParameter(idWorld));
            sqlHandler.OpenConnection();
            // The transaction starts before the time-off branch so the news, player and injury
            // writes commit or roll back together.
            sqlHandler.StartTransaction();
            //Si le joueur est mis en arreté, doit etre enlevé des titulaires
            if (sqlPlayerInjury.TimeOff.Value)
            {
                // On met à jour la table des news x->time off
                status = Tool.NewsInsertion.News.InsertNewsTimeOff(sqlPlayerInjury, sqlHandler);

                //si tt s'est bien passé, on met à jour les positions k'occupé le joueur s'il est remplaçant ou titulaire
                SqlPlayer sqlPlayer = SqlQuery.SelectUnique<SqlPlayer, SqlTablePlayer>(new SqlFilterPlayer() { Id = sqlPlayerInjury.IdPlayer }, sqlHandler);
                // LeaveTitular works on the player loaded just above. Its changes take effect only
                // through the player update that follows.
                if (status.Status) { status = Tool.Player.PlayerOp.LeaveTitular(sqlPlayer, sqlHandler); }
                if (status.Status)
                {
                    //On maj le joueur
                    status = SqlQuery.Update<SqlTablePlayer>(sqlPlayer, sqlHandler);
                }
            }
            // modification status joueur
            if (status.Status)
            {
                // When TimeOff is false, this line is reached with the freshly constructed status,
                // so whether it runs depends on that status's initial value.
                status = SqlQuery.Update<SqlTablePlayerInjury>(sqlPlayerInjury, sqlHandler);
            }
            if (!status.Status)
            {
                sqlHandler.RollbackTransaction();
            }
            else
            {
                sqlHandler.CommitTransaction();
            }
            // The connection is closed after the commit or rollback, before handlers are notified.
            sqlHandler.CloseConnection();
            this.PostCompleted(status, userState);
        }
        private void PostCompleted(StatusInfo status, object userState)
        {
            // The status is passed as operationState, but the event args carry only userState.
            asyncOp.PostOperationCompleted(delegate(object operationState)
            {
                OnCompleted(new AsyncCompletedEventArgs(null, false, userState));
            }, status);
        }
        protected virtual void OnCompleted(AsyncCompletedEventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, e);
            }
        }
    }

    /// <summary>
    /// Inserts or updates a team's icon image in one transaction, while the shared MultiBase world
    /// is set to the target world.
    /// </summary>
    public class UpdateTeamImage
    {
        private AsyncOperation op;
        public void DoWork(UInt64 idTeam, SqlImage sqlImage, UInt64 idWorld, object userState)
        {
            this.op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o =>
            {
                this.PerformWork(idTeam, sqlImage, idWorld, userState);
            });
        }
        public event EventHandler<AsyncCompletedEventArgs> Completed;
        private void PerformWork(UInt64 idTeam, SqlImage sqlImage, UInt64 idWorld, object userState)
        {
            // MultiBase.Instance is process-wide state. It is set to idWorld for this work and set
            // back to 0 at the end.
            MultiBase.Instance.SetWorldParameter(idWorld);
            SqlHandler handler = new SqlHandler(DBConfig.DBConfig.GetWorldParameter(idWorld));
            handler.OpenConnection();
            handler.StartTransaction();
            StatusInfo status = new StatusInfo();
            // An Id of 1 or lower takes the new-image path: insert the image, then point the
            // team's IdImageIcon at sqlImage.Id as it reads after the insert. For example, Id 0
            // inserts the image and updates the team, while Id 5 updates that image row only and
            // leaves the team untouched.
            if (sqlImage.Id <= 1)
            {
                status = SqlQuery.Insert<SqlTableImage>(sqlImage, handler);
                if (status.Status)
                {
                    status = SqlQuery.Update<SqlTableTeam>(new SqlTeam(idTeam) { IdImageIcon = sqlImage.Id }, handler);
                }
            }
            else
            {
                status = SqlQuery.Update<SqlTableImage>(sqlImage, handler);
            }
            // The commit happens only if every step succeeded, so a failed team update also rolls
            // back the newly inserted image.
            if (status.Status)
            {
                handler.CommitTransaction();
            }
            else
            {
                handler.RollbackTransaction();
            }
            handler.TerminateConnection();
            // The reset to 0 happens before completion is posted, so handlers run after the shared
            // world has been cleared.
            MultiBase.Instance.SetWorldParameter(0);
            this.PostCompleted(status, userState);
        }
        private void PostCompleted(StatusInfo status, object userState)
        {
            op.PostOperationCompleted(delegate(object operationState)
            {
                OnCompleted(new AsyncCompletedEventArgs(null, false, userState));
            }, status);
        }
        protected virtual void OnCompleted(AsyncCompletedEventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, e);
            }
        }
    }

    /// <summary>
    /// Deletes a list of draft player-type records one at a time and signals completion.
    /// </summary>
    public class DeleteInfoDraftTeamPlayerType
    {
        private AsyncOperation asyncOp;
        public void DoWork(List<SqlInfoDraftTeamPlayerType> sqlInfoDraftTeamPlayerToRemove, object userState, ulong idWorld)
        {
            this.asyncOp = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o =>
            {
                this.PerformWork(sqlInfoDraftTeamPlayerToRemove, userState, idWorld);
            });
        }
        public event EventHandler<AsyncCompletedEventArgs> Completed;
        /// <summary>
        /// Each delete is its own call with its own world parameters and no shared transaction, and
        /// the loop stops at the first failure. Earlier deletes stay in place, and the failure is
        /// replaced by a fixed error StatusInfo. An empty list reports a freshly constructed
        /// StatusInfo.
        /// </summary>
        private void PerformWork(List<SqlInfoDraftTeamPlayerType> sqlInfoDraftTeamPlayerToRemove, object userState, ulong idWorld)
        {
            StatusInfo status = new StatusInfo();
            foreach (SqlInfoDraftTeamPlayerType sqlInfoDraftTeamPlayer in sqlInfoDraftTeamPlayerToRemove)
            {
                if (!SqlQuery.Delete<SqlTableInfoDraftTeamPlayerType, SqlInfoDraftTeamPlayerType>(sqlInfoDraftTeamPlayer, DBConfig.DBConfig.GetWorldParameter(idWorld)).Status)
                {
                    // This fixed code replaces the StatusInfo returned by the failed delete.
                    status = new StatusInfo("ERROR_UPDATE_INFO_DRAFT_TEAM_PLAYER_TYPE");
                    break;
                }
            }
            this.PostCompleted(status, userState);
        }
        private void PostCompleted(StatusInfo status, object userState)
        {
            asyncOp.PostOperationCompleted(delegate(object operationState)
            {
                // The status is passed as operationState, but the event args carry only userState.
                OnCompleted(new AsyncCompletedEventArgs(null, false, userState));
            }, status);
        }
        protected virtual void OnCompleted(AsyncCompletedEventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, e);
            }
        }
    }

    /// <summary>
    /// Looks up the teams that match a filter and passes their ids to the Completed handler.
    /// </summary>
    public class SelectTeamIds
    {
        #region private fields
        private AsyncOperation asyncOp;
        #endregion

        #region public Methods
        public void DoWork(SqlFilterTeam sqlFilter, object userState)
        {
            this.asyncOp = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o =>
            {
                this.PerformWork(sqlFilter, userState);
            });
        }
        #endregion

        #region public Events
        public event EventHandler<SelectTeamIdsCompletedEventArgs> Completed;
        #endregion

        #region private Methods
        private void PerformWork(SqlFilterTeam sqlFilter, object userState)
        {
            // The world is taken from the filter's IdWorld, so that field must be set before
            // DoWork is called.
            SqlDictionaryTeam sqlDictionaryTeam = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(sqlFilter, DBConfig.DBConfig.GetWorldParameter((UInt64)sqlFilter.IdWorld));
            // Despite its name, status holds the team ids, in the same order as DataList.
            List<UInt64> status = sqlDictionaryTeam.DataList.ConvertAll(new Converter<SqlTeam, ulong>(delegate(SqlTeam team)
            {
                return team.Id;
            }));
            this.PostCompleted(status, userState);
        }
        private void PostCompleted(List<UInt64> status, object userState)
        {
            // The id list travels as operationState and is cast back to List<UInt64> for the event
            // args.
            asyncOp.PostOperationCompleted(delegate(object operationState)
            {
                OnCompleted(new SelectTeamIdsCompletedEventArgs((List<UInt64>)operationState, userState));
            }, status);
        }
        protected virtual void OnCompleted(SelectTeamIdsCompletedEventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, e);
            }
        }
        #endregion
    }
}
