/*
 * Loads the players that match a join filter together with data from five joined tables, off the
 * caller's thread. PerformWork builds a SqlTablePlayerJoin, adds the joins and runs one select
 * using idWorld's parameters. PostCompleted then raises Completed with the SqlDictionaryPlayerJoin
 * on the context captured by DoWork.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;

using Server.Sql;
using Server.Sql.Table;
using Server.Sql.Object;
using Server.Sql.Filter;
using Server.Sql.Join;

namespace DataBaseLite
{
    public class SelectPlayerShortList
    {
        #region CREATE_ASYNC
        public SelectPlayerShortList() { }
        #endregion

        #region ASYNC
		AsyncOperation op;

        //***********************************************
		//Events
        //***********************************************
		
		public event EventHandler<SelectPlayerShortListCompletedEventArgs> Completed;
        protected virtual void OnCompleted(SelectPlayerShortListCompletedEventArgs e)
		{
            if (Completed != null)
				Completed(this, e);
		}

        //***********************************************
		//Functions
        //***********************************************

		public void DoWork(SqlFilterPlayerJoin sqlFilter, object userState, ulong idWorld)
		{
			op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => PerformWork(sqlFilter, userState, idWorld));
		}
        private void PerformWork(SqlFilterPlayerJoin sqlFilter, object userState, ulong idWorld)
		{
            SqlTablePlayerJoin table = new SqlTablePlayerJoin();
            // All joins are added before the select, so the query sees all five.
            table.AddJoin<SqlJoinPlayerShortList>(new SqlJoinPlayerShortList());
            table.AddJoin<SqlJoinContract>(new SqlJoinContract(true));
            table.AddJoin<SqlJoinPlayerTransferable>(new SqlJoinPlayerTransferable());
            table.AddJoin<SqlJoinPlayerMore>(new SqlJoinPlayerMore());
            // The main-stat join is limited to the season given in sqlFilter.StatSaison.
            table.AddJoin<SqlJoinPlayerMainStat>(new SqlJoinPlayerMainStat(){ Season = sqlFilter.StatSaison });

            SqlDictionaryPlayerJoin result =
                SqlQuery.Select<SqlDictionaryPlayerJoin>(table, sqlFilter, DBConfig.DBConfig.GetWorldParameter(idWorld));

            PostCompleted(result, userState);
        }

        private void PostCompleted(SqlDictionaryPlayerJoin result, object userState)
		{
            // The event args carry no error and are not marked cancelled. The result is set
            // through the Result property from the captured variable; the posted state is passed
            // but the callback does not read it.
            op.PostOperationCompleted(o => OnCompleted(new SelectPlayerShortListCompletedEventArgs(null, false, userState){ Result = result }), result);
		}

        #endregion
    }
}
