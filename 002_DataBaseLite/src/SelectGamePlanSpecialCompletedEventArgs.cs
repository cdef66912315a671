/*
 * Carries a SqlDictionaryGamePlanSpecial result and the caller's state object to event handlers.
 * The constructor always sets Error to null.
 */
namespace DataBaseLite 
{
		using System;

		using Server.Sql.Object;
		
		public class SelectGamePlanSpecialCompletedEventArgs : System.EventArgs 
		{
			public SqlDictionaryGamePlanSpecial Result { get; set; }

			public Exception Error { get; set; }
			public object UserState { get; set; }

			public SelectGamePlanSpecialCompletedEventArgs(SqlDictionaryGamePlanSpecial result, object userState) 
			{
				this.Result = result;
				this.Error = null;
				this.UserState = userState;
			}
		}
}
