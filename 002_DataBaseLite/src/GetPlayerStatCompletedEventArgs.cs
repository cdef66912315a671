/*
 * Passes a List of StatPlayer to handlers with the caller's state object. The list reference is
 * kept as passed, so its owner's later changes show through Result.
 */
namespace DataBaseLite 
{
		using System;
		using System.Collections.Generic;

		using Server.Sql.Tool.Stat;

		public class GetPlayerStatCompletedEventArgs : System.EventArgs 
		{
			public List<StatPlayer> Result { get; set; }
			public Exception Error { get; set; }
			public object UserState { get; set; }

			public GetPlayerStatCompletedEventArgs(List<StatPlayer> result, object userState) 
			{
				this.Result = result;
				this.Error = null;
				this.UserState = userState;
			}
		}
}
