/*
 * Follows the same DoWork, pool thread, PostCompleted and Completed path as the other handlers.
 * PerformWork reads and writes no data, though: every call completes with a StatusInfo holding the
 * fixed message "NEW TEAM DISABLE".
 */
using System;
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
    /// La classe DataBaseLite.InsertManagerInsertTeamHandler.
    /// </summary>
	public class InsertManagerInsertTeamHandler
    {
		private AsyncOperation op;

        /// <summary>
        /// Écouteur de l'événement de retour.
        /// </summary>
		public event EventHandler<InsertManagerInsertTeamHandlerCompletedEventArgs> Completed;

        /// <summary>
        /// Création du thread pour DataBaseLite.InsertManagerInsertTeamHandler.DoWork.
        /// </summary>
		public void DoWork(SqlManager sqlManager, DataBaseLite.Handler.FullTeam fullTeam, SqlImage sqlImage, object userState)
		{
			op = AsyncOperationManager.CreateOperation(null);
			ThreadPool.QueueUserWorkItem(o => PerformWork(userState, sqlManager, fullTeam, sqlImage));
		}

        void PerformWork(object userState, SqlManager sqlManager, DataBaseLite.Handler.FullTeam fullTeam, SqlImage sqlImage)
        {
            // The team described by sqlManager, fullTeam and sqlImage is not stored, and this
            // message is the only outcome reported.
            StatusInfo result = new StatusInfo("NEW TEAM DISABLE");

            PostCompleted(result, userState);
        }

        void PostCompleted(StatusInfo result, object userState)
		{
			// userState is captured by the lambda rather than passed as the state object, so it
			// reaches the event args unchanged alongside the result.
			op.PostOperationCompleted(o => OnCompleted(new InsertManagerInsertTeamHandlerCompletedEventArgs((StatusInfo)o, userState)), (StatusInfo)result);
		}

		protected virtual void OnCompleted(InsertManagerInsertTeamHandlerCompletedEventArgs e)
		{
			EventHandler<InsertManagerInsertTeamHandlerCompletedEventArgs> handler = Completed;
			if (handler != null)
				handler(this, e);
		}
	}
}
