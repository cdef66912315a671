/*
 * Event data for a SqlDictionaryObjective result and the caller's state object. Error is null
 * after construction unless it is assigned later.
 */
namespace DataBaseLite 
{
		using System;

		using Server.Sql.Object;

		public class SelectObjectiveCompletedEventArgs : System.EventArgs 
		{
			public SqlDictionaryObjective Result { get; set; }
			public Exception Error { get; set; }
			public object UserState { get; set; }

			public SelectObjectiveCompletedEventArgs(SqlDictionaryObjective result, object userState) 
			{
				this.Result = result;
				this.Error = null;
				this.UserState = userState;
			}

		}
}
