/*
 * Carries a SqlDictionaryPlayerFace result and the caller's opaque state object to event handlers.
 * The constructor always clears Error to null.
 */
namespace DataBaseLite 
{
	using System;

	using Server.Sql.Object;

	public class SelectPlayerFaceCompletedEventArgs : System.EventArgs 
	{

		public SqlDictionaryPlayerFace Result { get; set; }

		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectPlayerFaceCompletedEventArgs(SqlDictionaryPlayerFace result, object userState) 
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}

	}
}
