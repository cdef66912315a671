/*
 * Wraps a Captcha result for event handlers, together with whatever state object the caller passed
 * in. Error always starts null.
 */
namespace DataBaseLite 
{
	using System;

	using DataBaseLite.Account;

	public class GetCaptchaCompletedEventArgs : System.EventArgs 
	{
		public Captcha Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public GetCaptchaCompletedEventArgs(Captcha result, object userState) 
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}

	}
}
