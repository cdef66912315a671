/*
 * Event data for a SqlGamePlanDefensive result. The constructor stores the result and the caller's
 * state object and sets Error to null.
 */
namespace DataBaseLite 
{
		using System;

		using Server.Sql.Object;
		
		public class GetClampGamePlanDefensiveCompletedEventArgs : System.EventArgs 
		{
			public SqlGamePlanDefensive Result { get; set; }

			public Exception Error { get; set; }
			public object UserState { get; set; }

			public GetClampGamePlanDefensiveCompletedEventArgs(SqlGamePlanDefensive result, object userState) 
			{
				this.Result = result;
				this.Error = null;
				this.UserState = userState;
			}

		}
}
