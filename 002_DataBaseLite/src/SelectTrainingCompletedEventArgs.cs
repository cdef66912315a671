/*
 * Carries a SqlDictionaryTraining result and the caller's state object to event handlers. Error is
 * null after construction until something assigns it.
 */
namespace DataBaseLite {
		using System;

		using Server.Sql.Object;

		public class SelectTrainingCompletedEventArgs : System.EventArgs 
		{
			public SqlDictionaryTraining Result { get; set; }
			public Exception Error { get; set; }
			public object UserState { get; set; }

			public SelectTrainingCompletedEventArgs(SqlDictionaryTraining result, object userState) 
			{
				this.Result = result;
				this.Error = null;
				this.UserState = userState;
			}
		}
}
