/*
 * Unlike the other event data classes here, its constructor takes only the SqlDictionaryMail
 * result, so both UserState and Error start null.
 */
namespace DataBaseLite {
	using System;

	using Server.Sql.Object;

		public class SelectMailCompletedEventArgs : System.EventArgs 
		{
			public SqlDictionaryMail Result { get; set; }

			public Exception Error { get; set; }
			public object UserState { get; set; }

			public SelectMailCompletedEventArgs(SqlDictionaryMail result) 
			{
				this.Result = result;
				this.Error = null;
				this.UserState = null;
			}
		}
}
