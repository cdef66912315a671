/*
 * Wraps a FullTeam result with the caller's state object for handlers. Error starts null whatever
 * result is given.
 */
namespace DataBaseLite 
{
	using System;
	using DataBaseLite.Handler;
	
	public class SelectFullTeamCompletedEventArgs : System.EventArgs 
	{
		public FullTeam Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectFullTeamCompletedEventArgs(FullTeam result, object userState) 
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}
}
