/*
 * Stores a new image for one manager on a thread-pool thread. PerformWork sets MultiBase's world
 * parameter to idWorld and lets a new ManagerHandler do the update. It then sets the parameter
 * back to 0 and posts the StatusInfo to Completed on the context captured by DoWork.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Threading;
using Server.Sql;
using Server.Sql.Object;
using Server.Tool;
using DataBaseLite.Handler;
using System.ComponentModel;

namespace DataBaseLite
{
    /// <summary>
    /// La classe DataBaseLite.UpdateManagerImageHandler.
    /// </summary>
	public class UpdateManagerImage
    {
		private AsyncOperation op;

        /// <summary>
        /// Écouteur de l'événement de retour.
        /// </summary>
		public event EventHandler<UpdateManagerImageCompletedEventArgs> Completed;

        /// <summary>
        /// Création du thread pour DataBaseLite.UpdateManagerImageHandler.DoWork.
        /// </summary>
		public void DoWork(ulong idManager, SqlImage sqlImage, ulong idWorld, object userState)
		{
			op = AsyncOperationManager.CreateOperation(null);
			ThreadPool.QueueUserWorkItem(o => PerformWork(userState, idManager, sqlImage, idWorld));
		}

		void PerformWork(object userState, ulong idManager, SqlImage sqlImage, ulong idWorld)
		{
            // Unlike UpdateManager, there is no bInWorld switch: the parameter is always set here
            // and reset to 0 afterwards, so a caller already in a world ends up with it at 0.
            MultiBase.Instance.SetWorldParameter(idWorld);

            ManagerHandler managerHandler = new ManagerHandler();
            StatusInfo result = managerHandler.UpdateManagerImage(idManager, sqlImage, idWorld);

            // This reset is not reached if UpdateManagerImage throws, which leaves the parameter
            // at idWorld.
            MultiBase.Instance.SetWorldParameter(0UL);

			PostCompleted(result, userState);
		}

		void PostCompleted(StatusInfo result, object userState)
		{
			op.PostOperationCompleted(o => OnCompleted(new UpdateManagerImageCompletedEventArgs((StatusInfo)o, userState)), (StatusInfo)result);
		}

		protected virtual void OnCompleted(UpdateManagerImageCompletedEventArgs e)
		{
			EventHandler<UpdateManagerImageCompletedEventArgs> handler = Completed;
			if (handler != null)
				handler(this, e);
		}
	}
}
