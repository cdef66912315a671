/*
 * Replaces a team's stored player order and sets each player's Titular flag to match it, all in
 * one transaction on one world's database. DoWork queues PerformWork on the thread pool.
 * PerformWork runs the delete, the inserts and the updates on one SqlHandler, and commits only if
 * every step kept result.Status true; otherwise it rolls back. PostCompleted then raises Completed
 * on the context captured by DoWork.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;

using Server.Sql;
using Server.Tool;
using Server.Sql.Object;
using Server.Sql.Filter;
using Server.Sql.Table;

namespace DataBaseLite
{
    public class SaveDepthChart
    {
        #region CREATE_ASYNC
        public SaveDepthChart() { }
        #endregion

        #region ASYNC
		AsyncOperation op;

        //***********************************************
		//Events
        //***********************************************
		
		public event EventHandler<SaveDepthChartCompletedEventArgs> Completed;
        protected virtual void OnCompleted(SaveDepthChartCompletedEventArgs e)
		{
            if (Completed != null)
				Completed(this, e);
		}

        //***********************************************
		//Functions
        //***********************************************

		public void DoWork(ulong idTeam,List<SqlInfoPlayerOrder> listOrder, object userState, ulong idWorld)
		{
			op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => PerformWork(idTeam, listOrder, userState, idWorld));
		}

        private void PerformWork(ulong idTeam, List<SqlInfoPlayerOrder> listOrder, object userState, ulong idWorld)
		{
            // Every later query gets this handler, so all of them run inside the transaction
            // started below, and a late failure also undoes the delete and the inserts.
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler(idWorld);

            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();
            
            SqlTableInfoPlayerOrder table = new SqlTableInfoPlayerOrder(sqlHandler);

            StatusInfo result = new StatusInfo();
            // The team's old rows are removed first so the inserts below make up the whole new
            // order. idTeam is cast to uint, so only its low 32 bits are used here.
            if (!table.Delete(new SqlFilterInfoPlayerOrder(){ IdTeam = (uint)idTeam }))
            {
                result = new StatusInfo("ERROR_DELETE_PLAYER_ORDER");
            }
            if (result.Status == true)
            {
                // Stops at the first failed insert, and listOrder must not be null. An empty list
                // leaves the team with no order rows and, below, sets every player's Titular to 0.
                foreach (SqlInfoPlayerOrder item in listOrder)
                {
                    if (!table.Insert(item))
                    {
                        result = new StatusInfo("ERROR_INSERT_PLAYER_ORDER");
                        break;
                    }
                }
            }

            if (result.Status == true)
            {
                SqlDictionaryPlayer listPlayer = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(new SqlFilterPlayer(){ IdTeam = idTeam }, sqlHandler);
                result = listPlayer.StatusInfoValue;
                // Players found in listOrder get Titular 1 and the rest get 0, and a row is
                // written only when the flag changes. Example: the order lists players 5 and 7,
                // and the stored flags are 5=0, 7=1, 9=1; player 5 is updated to 1, player 9 to 0,
                // and player 7 is not written. The check at the top ends the loop after a failed
                // select or the first failed update.
                foreach (SqlPlayer player in listPlayer.DataList)
                {
                    if (result.Status == false)
                        break;
                    if (listOrder.FirstOrDefault(item => item.IdPlayer == player.Id) == null)
                    {
                        if (player.Titular == 1)
                        {
                            player.Titular = 0;
                            result = SqlQuery.Update<SqlTablePlayer>(player, sqlHandler);
                        }
                    }
                    else
                    {
                        if (player.Titular == 0)
                        {
                            player.Titular = 1;
                            result = SqlQuery.Update<SqlTablePlayer>(player, sqlHandler);
                        }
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
            op.PostOperationCompleted(o => OnCompleted(new SaveDepthChartCompletedEventArgs((StatusInfo)o, userState)), result);
        }

        #endregion
    }
}
