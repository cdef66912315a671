/*
 * Hands a SqlDictionaryInfoCurrent result and the caller's state object to handlers. Error is null
 * after construction until code assigns it.
 */
namespace DataBaseLite 
{
		using System;

		using Server.Sql.Object;
		
		public class SelectInfoCurrentCompletedEventArgs : System.EventArgs 
		{
			public SqlDictionaryInfoCurrent Result { get; set; }
			public Exception Error { get; set; }
			public object UserState { get; set; }

			public SelectInfoCurrentCompletedEventArgs(SqlDictionaryInfoCurrent result, object userState) 
			{
				this.Result = result;
				this.Error = null;
				this.UserState = userState;
			}
		}
}
