/*
 * Holds a SqlDictionaryStatMatch result and the caller's state object for event handlers. The
 * constructor sets Error to null every time.
 */
namespace DataBaseLite {
		using System;

		using Server.Sql.Object;

		public class SelectStatMatchCompletedEventArgs : System.EventArgs 
		{
			public SqlDictionaryStatMatch Result { get; set; }
			public Exception Error { get; set; }
			public object UserState { get; set; }

			public SelectStatMatchCompletedEventArgs(SqlDictionaryStatMatch result, object userState) 
			{
				this.Result = result;
				this.Error = null;
				this.UserState = userState;
			}
		}

}
