/*
 * Queries manager rows for one world on a thread-pool thread. PerformWork opens a connection that
 * DBConfig builds for the given world id and runs the filter through SqlTableManager. It then
 * closes the connection and posts the resulting SqlDictionaryManager to Completed on the context
 * captured by DoWork.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Threading;
using Server.Sql;
using Server.Sql.Table;
using Server.Sql.Object;
using Server.Sql.Filter;
using Server.Tool;
using DataBaseLite.Handler;
using DataBaseLite.DBConfig;
using System.ComponentModel;

namespace DataBaseLite
{
    /// <summary>
    /// La classe DataBaseLite.SelectManagerHandler.
    /// </summary>
	public class SelectManager
    {
		private AsyncOperation op;

        /// <summary>
        /// Écouteur de l'événement de retour.
        /// </summary>
		public event EventHandler<SelectManagerCompletedEventArgs> Completed;

        /// <summary>
        /// Création du thread pour DataBaseLite.SelectManagerHandler.DoWork.
        /// </summary>
		public void DoWork(SqlFilterManager sqlFilter, object userState, ulong idWorld)
		{
			op = AsyncOperationManager.CreateOperation(null);
			ThreadPool.QueueUserWorkItem(o => PerformWork(userState, sqlFilter, idWorld));
		}

		void PerformWork(object userState, SqlFilterManager sqlFilter, ulong idWorld)
		{
            // A new handler is created for each call, so each query opens and closes its own
            // connection.
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler(idWorld);
            sqlHandler.OpenConnection();

            SqlTableManager sqlTableManager = new SqlTableManager(sqlHandler);
            // The as cast yields null instead of throwing when Select returns some other type, so
            // subscribers may receive a null result.
            SqlDictionaryManager result = sqlTableManager.Select(sqlFilter) as SqlDictionaryManager;

            // This line is reached only when Select returns; if Select throws, both the close and
            // the Completed event are skipped.
            sqlHandler.TerminateConnection();

			PostCompleted(result, userState);
		}

		void PostCompleted(SqlDictionaryManager result, object userState)
		{
			op.PostOperationCompleted(o => OnCompleted(new SelectManagerCompletedEventArgs((SqlDictionaryManager)o, userState)), (SqlDictionaryManager)result);
		}

		protected virtual void OnCompleted(SelectManagerCompletedEventArgs e)
		{
			EventHandler<SelectManagerCompletedEventArgs> handler = Completed;
			if (handler != null)
				handler(this, e);
		}
	}
}
