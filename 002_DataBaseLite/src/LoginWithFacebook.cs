/*
 * Runs an account login from an external token, email and id through AccountHandler on a
 * thread-pool thread. It then raises Completed with the returned StatusInfo on the synchronization
 * context captured by DoWork.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Threading;
using Server.Sql;
using Server.Sql.Table;
using Server.Sql.Object;
using Server.Sql.Filter;
using DataBaseLite.Handler;
using Server.Tool;
using System.ComponentModel;
using DataBaseLite.Account;

namespace DataBaseLite
{
    /// <summary>
    /// La classe DataBaseLite.LoginWithFacebookHandler.
    /// </summary>
	public class LoginWithFacebook
	{
		private AsyncOperation op;

        /// <summary>
        /// Écouteur de l'événement de retour.
        /// </summary>
		public event EventHandler<LoginWithFacebookCompletedEventArgs> Completed;

        /// <summary>
        /// Création du thread pour DataBaseLite.LoginWithFacebookHandler.DoWork.
        /// </summary>
		public void DoWork(string strFacebookToken, string strFacebookEmail, string strFacebookId, object userState)
		{
			op = AsyncOperationManager.CreateOperation(null);
			// The three strings are captured by the lambda and forwarded unchanged; this class
			// does not check them for null or empty values.
			ThreadPool.QueueUserWorkItem(o => PerformWork(strFacebookToken, strFacebookEmail, strFacebookId, userState));
		}

		void PerformWork(string strFacebookToken, string strFacebookEmail, string strFacebookId, object userState)
		{
            // If AccountHandler throws here, nothing is posted and Completed does not fire.
            StatusInfo result = AccountHandler.Instance.LoginWithFacebook(strFacebookToken, strFacebookEmail, strFacebookId);

			PostCompleted(result, userState);
		}

		void PostCompleted(StatusInfo result, object userState)
		{
			// Subscribers receive the login status together with the original userState in one
			// event args object.
			op.PostOperationCompleted(o => OnCompleted(new LoginWithFacebookCompletedEventArgs((StatusInfo)o, userState)), (StatusInfo)result);
		}

		protected virtual void OnCompleted(LoginWithFacebookCompletedEventArgs e)
		{
			EventHandler<LoginWithFacebookCompletedEventArgs> handler = Completed;
			if (handler != null)
				handler(this, e);
		}
	}
}
