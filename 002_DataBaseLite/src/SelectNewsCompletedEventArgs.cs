/*
 * Carries a SqlDictionaryNews result and the caller's state object to event handlers. Error starts
 * null on every construction.
 */
namespace DataBaseLite {
		using System;

		using Server.Sql.Object;

		public class SelectNewsCompletedEventArgs : System.EventArgs 
		{
			public SqlDictionaryNews Result { get; set; }
			public Exception Error { get; set; }
			public object UserState { get; set; }

			public SelectNewsCompletedEventArgs(SqlDictionaryNews result, object userState) 
			{
				this.Result = result;
				this.Error = null;
				this.UserState = userState;
			}
		}
}
