/*
 * Event data that pairs a StatusInfo result with the caller's opaque state object. Error is null
 * after construction until something assigns it.
 */
namespace DataBaseLite 
{
		using System;

		using Server.Tool;

		public class EraseGamePlanCompletedEventArgs : System.EventArgs 
		{
			public StatusInfo Result { get; set; }

			public Exception Error { get; set; }
			public object UserState { get; set; }

			public EraseGamePlanCompletedEventArgs(StatusInfo result, object userState) 
			{
				this.Result = result;
				this.Error = null;
				this.UserState = userState;
			}
		}
}
