/*
 * Returns the world list from MultiBase on a thread-pool thread and raises Completed with it on
 * the synchronization context captured by DoWork.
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
using DataBaseLite.DBConfig;
using System.ComponentModel;

namespace DataBaseLite
{
    /// <summary>
    /// La classe DataBaseLite.SelectWorldHandler.
    /// </summary>
	public class SelectWorld
    {
		private AsyncOperation op;

        /// <summary>
        /// Écouteur de l'événement de retour.
        /// </summary>
		public event EventHandler<SelectWorldCompletedEventArgs> Completed;

        /// <summary>
        /// Création du thread pour DataBaseLite.SelectWorldHandler.DoWork.
        /// </summary>
		public void DoWork(SqlFilterWorld sqlFilter, object userState)
		{
			// op must exist before the work item is queued, because PerformWork can finish and
			// call PostCompleted on another thread right away.
			op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => PerformWork(userState, sqlFilter));
        }

		void PerformWork(object userState, SqlFilterWorld sqlFilter)
		{
            // The filter argument is not applied: the result is whatever
            // MultiBase.Instance.GetWorld returns, regardless of sqlFilter.
            PostCompleted(MultiBase.Instance.GetWorld(), userState);
        }

		void PostCompleted(SqlDictionaryWorld result, object userState)
		{
			// The SqlDictionaryWorld travels as the state object and is cast back inside the
			// callback, while userState is captured by the lambda.
			op.PostOperationCompleted(o => OnCompleted(new SelectWorldCompletedEventArgs((SqlDictionaryWorld)o, userState)), (SqlDictionaryWorld)result);
		}

		protected virtual void OnCompleted(SelectWorldCompletedEventArgs e)
		{
			EventHandler<SelectWorldCompletedEventArgs> handler = Completed;
			if (handler != null)
				handler(this, e);
		}
	}
}
