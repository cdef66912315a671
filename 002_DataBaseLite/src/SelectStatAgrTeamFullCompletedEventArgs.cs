/*
 * Passes a List of SqlStatAgrTeamFull rows and the caller's state object to handlers. The list is
 * stored by reference, not copied, and Error starts null.
 */
namespace DataBaseLite 
{
		using System;
		using System.Collections.Generic;

		using Server.Sql.Object;
		using Server.Sql.Tool.Stat;
		
		public class SelectStatAgrTeamFullCompletedEventArgs : System.EventArgs 
		{
			public List<SqlStatAgrTeamFull> Result { get; set; }
			public Exception Error { get; set; }
			public object UserState { get; set; }

			public SelectStatAgrTeamFullCompletedEventArgs(List<SqlStatAgrTeamFull> result, object userState) 
			{
				this.Result = result;
				this.Error = null;
				this.UserState = userState;
			}
		}
}
