/*
 * Carries a SqlDictionaryGamePlanDefensive result and the caller's state object to event handlers.
 * The constructor sets Error to null, and a null result is stored as is.
 */
namespace DataBaseLite 
{
		using System;

		using Server.Sql.Object;

		public class SelectGamePlanDefensiveCompletedEventArgs : System.EventArgs 
		{
			public SqlDictionaryGamePlanDefensive Result { get; set; }

			public Exception Error { get; set; }
			public object UserState { get; set; }

			public SelectGamePlanDefensiveCompletedEventArgs(SqlDictionaryGamePlanDefensive result, object userState) 
			{
				this.Result = result;
				this.Error = null;
				this.UserState = userState;
			}
		}
}
