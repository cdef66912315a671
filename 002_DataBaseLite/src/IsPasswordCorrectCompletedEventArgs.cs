/*
 * Event data that pairs a StatusInfo result with the caller's state object. Error is null on
 * construction and must be set separately to report a failure.
 */
namespace DataBaseLite 
{
		using System;

		using Server.Tool;

		public class IsPasswordCorrectCompletedEventArgs : System.EventArgs 
		{
			public StatusInfo Result { get; set; }
			public Exception Error { get; set; }
			public object UserState { get; set; }

			public IsPasswordCorrectCompletedEventArgs(StatusInfo result, object userState) 
			{
				this.Result = result;
				this.Error = null;
				this.UserState = userState;
			}
		}
}
