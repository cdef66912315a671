/*
 * Replaces a team's favorite-player rows with a new list in one transaction on one world's
 * database. DoWork queues PerformWork on the thread pool. PerformWork deletes the team's rows and
 * inserts each item, then commits only if every step kept result.Status true and rolls back
 * otherwise. PostCompleted then raises Completed on the context captured by DoWork.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

using Server.Sql;
using Server.Tool;
using Server.Sql.Object;
using Server.Sql.Filter;
using Server.Sql.Table;

namespace DataBaseLite
{
    public class SavePlayerFavorite
    {
        #region CREATE_ASYNC
        public SavePlayerFavorite() { }
        #endregion

        #region ASYNC
		AsyncOperation op;

        //***********************************************
		//Events
        //***********************************************
		
		public event EventHandler<SavePlayerFavoriteCompletedEventArgs> Completed;
        protected virtual void OnCompleted(SavePlayerFavoriteCompletedEventArgs e)
		{
            if (Completed != null)
				Completed(this, e);
		}

        //***********************************************
		//Functions
        //***********************************************

		public void DoWork(ulong idTeam, List<SqlInfoPlayerFavorite> list, object userState, ulong idWorld)
		{
			op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => PerformWork(idTeam, list, userState, idWorld));
		}

        private void PerformWork(ulong idTeam, List<SqlInfoPlayerFavorite> list, object userState, ulong idWorld)
		{
            // The delete and the inserts share this handler, so a failed insert also undoes the
            // delete.
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler(idWorld);

            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();
            
            SqlTableInfoPlayerFavorite table = new SqlTableInfoPlayerFavorite(sqlHandler);

            StatusInfo result = new StatusInfo();
            // idTeam is cast to uint, so only its low 32 bits are used to find the rows to remove.
            if (!table.Delete(new SqlFilterInfoPlayerFavorite() { IdTeam = (uint)idTeam }))
            {
                result = new StatusInfo("ERROR_DELETE_PLAYER_FAVORITE");
            }
            if (result.Status == true)
            {
                // Stops at the first failed insert, and list must not be null; an empty list
                // leaves the team with no favorites.
                foreach (SqlInfoPlayerFavorite item in list)
                {
                    if (!table.Insert(item))
                    {
                        result = new StatusInfo("ERROR_INSERT_PLAYER_FAVORITE");
                        break;
                    }
                }
            }

            if (result.Status == true)
            {
                sqlHandler.CommitTransaction();
            }
            else
            {
                sqlHandler.RollbackTransaction();
            }
            // Runs after both commit and rollback, before the result is posted.
            sqlHandler.TerminateConnection();

            PostCompleted(result, userState);
		}

        private void PostCompleted(StatusInfo result, object userState)
        {
            // PostOperationCompleted ends op, so each DoWork call posts exactly once through it.
            op.PostOperationCompleted(o => OnCompleted(new SavePlayerFavoriteCompletedEventArgs((StatusInfo)o, userState)), result);
        }

        #endregion
    }
}
