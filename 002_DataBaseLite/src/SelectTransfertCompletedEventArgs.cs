/*
 * Event data for a SqlDictionaryTransfert result together with the caller's state object. The
 * constructor stores both and sets Error to null.
 */
namespace DataBaseLite 
{
	using System;

	using Server.Sql.Object;

		public class SelectTransfertCompletedEventArgs : System.EventArgs {
			public SqlDictionaryTransfert Result { get; set; }
			public Exception Error { get; set; }
			public object UserState { get; set; }

			public SelectTransfertCompletedEventArgs(SqlDictionaryTransfert result, object userState) {
				this.Result = result;
				this.Error = null;
				this.UserState = userState;
			}
		}
}
