/*
 * Reads objective rows for one world on a thread-pool thread, using a SqlHandler that DBConfig
 * builds from the world id. The connection is opened before the SqlTableObjective select and
 * closed after it. The SqlDictionaryObjective result then goes to Completed on the context
 * captured by DoWork.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Threading;
using Server.Tool;
using Server.Sql;
using Server.Sql.Table;
using Server.Sql.Object;
using Server.Sql.Filter;
using DataBaseLite.Handler;
using System.ComponentModel;

namespace DataBaseLite
{
    /// <summary>
    /// La classe DataBaseLite.SelectObjectiveHandler.
    /// </summary>
	public class SelectObjective
    {
		private AsyncOperation op;

        /// <summary>
        /// Écouteur de l'événement de retour.
        /// </summary>
		public event EventHandler<SelectObjectiveCompletedEventArgs> Completed;

        /// <summary>
        /// Création du thread pour DataBaseLite.SelectObjectiveHandler.DoWork.
        /// </summary>
		public void DoWork(SqlFilterObjective sqlFilter, object userState, ulong idWorld)
		{
			op = AsyncOperationManager.CreateOperation(null);
			ThreadPool.QueueUserWorkItem(o => PerformWork(userState, sqlFilter, idWorld));
		}

		void PerformWork(object userState, SqlFilterObjective sqlFilter, ulong idWorld)
		{
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler(idWorld);
            sqlHandler.OpenConnection();

            SqlTableObjective sqlTableObjective = new SqlTableObjective(sqlHandler);

            // This explicit cast throws InvalidCastException if Select returns another type,
            // whereas SelectManager uses as and gets null. In the throwing case Completed is never
            // raised.
            SqlDictionaryObjective result = (SqlDictionaryObjective)sqlTableObjective.Select(sqlFilter);

            // If Select throws, this line is not reached, and neither is PostCompleted.
            sqlHandler.TerminateConnection();

			PostCompleted(result, userState);
		}

		void PostCompleted(SqlDictionaryObjective result, object userState)
		{
			op.PostOperationCompleted(o => OnCompleted(new SelectObjectiveCompletedEventArgs((SqlDictionaryObjective)o, userState)), (SqlDictionaryObjective)result);
		}

		protected virtual void OnCompleted(SelectObjectiveCompletedEventArgs e)
		{
			EventHandler<SelectObjectiveCompletedEventArgs> handler = Completed;
			if (handler != null)
				handler(this, e);
		}
	}
}
