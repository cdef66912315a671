/*
 * Event data that holds a SqlDictionaryManager result and the caller's state object. The
 * constructor always sets Error to null.
 */
namespace DataBaseLite {
		using System;

		using Server.Sql.Object;

		public class SelectManagerCompletedEventArgs : System.EventArgs 
		{
			public SqlDictionaryManager Result { get; set; }
			public Exception Error { get; set; }
			public object UserState { get; set; }

			public SelectManagerCompletedEventArgs(SqlDictionaryManager result, object userState) 
			{
				this.Result = result;
				this.Error = null;
				this.UserState = userState;
			}
		}
}
