/*
 * Carries a StatusInfo result and the caller's opaque state object to event handlers. The
 * constructor always sets Error to null.
 */
namespace DataBaseLite 
{
		using System;

		using Server.Tool;

		public class UpdateGamePlanSpecialCompletedEventArgs : System.EventArgs 
		{
			public StatusInfo Result { get; set; }

			public Exception Error { get; set; }
			public object UserState { get; set; }


			public UpdateGamePlanSpecialCompletedEventArgs(StatusInfo result, object userState) 
			{
				this.Result = result;
				this.Error = null;
				this.UserState = userState;
			}
		}
}
