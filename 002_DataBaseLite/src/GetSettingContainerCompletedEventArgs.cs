/*
 * Carries a SettingContainer result and the caller's opaque state object to event handlers. The
 * constructor always leaves Error null.
 */
namespace DataBaseLite 
{
	using System;

	using DataBaseLite.Handler;

	public class GetSettingContainerCompletedEventArgs : System.EventArgs 
	{
		public SettingContainer Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public GetSettingContainerCompletedEventArgs(SettingContainer result, object userState) 
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}
}
