/*
 * Fetches a Captcha from AccountHandler on a thread-pool thread and raises Completed with it,
 * along with the caller's userState. The event is raised on the synchronization context captured
 * when DoWork was called; DoWork returns at once, and the result arrives only through the event.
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
    /// La classe DataBaseLite.GetCaptchaHandler.
    /// </summary>
	public class GetCaptcha
	{
		private AsyncOperation op;

        /// <summary>
        /// Écouteur de l'événement de retour.
        /// </summary>
		public event EventHandler<GetCaptchaCompletedEventArgs> Completed;

        /// <summary>
        /// Création du thread pour DataBaseLite.GetCaptchaHandler.DoWork.
        /// </summary>
		public void DoWork(object userState)
		{
			op = AsyncOperationManager.CreateOperation(null);
			ThreadPool.QueueUserWorkItem(o => PerformWork(userState));
		}

		void PerformWork(object userState)
		{
            Captcha result = AccountHandler.Instance.GetCaptcha();

			PostCompleted(result, userState);
		}

		void PostCompleted(Captcha result, object userState)
		{
			// PostOperationCompleted runs the lambda on the captured context and ends the
			// operation, so op cannot report a second result; the cast recovers the Captcha passed
			// as the state object.
			op.PostOperationCompleted(o => OnCompleted(new GetCaptchaCompletedEventArgs((Captcha)o, userState)), (Captcha)result);
		}

		protected virtual void OnCompleted(GetCaptchaCompletedEventArgs e)
		{
			EventHandler<GetCaptchaCompletedEventArgs> handler = Completed;
			if (handler != null)
				handler(this, e);
		}
	}
}
