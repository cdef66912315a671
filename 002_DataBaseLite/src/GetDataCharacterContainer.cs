/*
 * Loads the DataCharacterContainer for one account id from MultiBase on a thread-pool thread. It
 * hands that container to Completed subscribers on the context captured by DoWork, together with
 * the unchanged userState.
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
    /// La classe DataBaseLite.GetDataCharacterContainerHandler.
    /// </summary>
	public class GetDataCharacterContainer
    {
		private AsyncOperation op;

        /// <summary>
        /// Écouteur de l'événement de retour.
        /// </summary>
		public event EventHandler<GetDataCharacterContainerCompletedEventArgs> Completed;

        /// <summary>
        /// Création du thread pour DataBaseLite.GetDataCharacterContainerHandler.DoWork.
        /// </summary>
		public void DoWork(ulong idAccount, object userState)
		{
			op = AsyncOperationManager.CreateOperation(null);
			// The work runs on a pool thread; if GetInfoContainer throws there, nothing here
			// catches the exception and Completed is never raised.
			ThreadPool.QueueUserWorkItem(o => PerformWork(userState, idAccount));
		}

		void PerformWork(object userState, ulong idAccount)
		{
			DataCharacterContainer result = MultiBase.Instance.GetInfoContainer(idAccount);

			PostCompleted(result, userState);
		}

		void PostCompleted(DataCharacterContainer result, object userState)
		{
			op.PostOperationCompleted(o => OnCompleted(new GetDataCharacterContainerCompletedEventArgs((DataCharacterContainer)o, userState)), (DataCharacterContainer)result);
		}

		protected virtual void OnCompleted(GetDataCharacterContainerCompletedEventArgs e)
		{
			// Copying the delegate to a local before the null check stops a subscriber removed on
			// another thread from causing a null call between the test and the invoke.
			EventHandler<GetDataCharacterContainerCompletedEventArgs> handler = Completed;
			if (handler != null)
				handler(this, e);
		}
	}
}
