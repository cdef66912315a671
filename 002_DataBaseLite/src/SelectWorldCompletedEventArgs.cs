/*
 * Wraps a SqlDictionaryWorld result and the caller's state object for event handlers. Error always
 * starts null, whatever result is passed.
 */
namespace DataBaseLite 
{
		using System;

		using Server.Sql.Object;

		public class SelectWorldCompletedEventArgs : System.EventArgs 
		{
			public SqlDictionaryWorld Result { get; set; }
			public Exception Error { get; set; }
			public object UserState { get; set; }

			public SelectWorldCompletedEventArgs(SqlDictionaryWorld result, object userState) 
			{
				this.Result = result;
				this.Error = null;
				this.UserState = userState;
			}
		}
}
