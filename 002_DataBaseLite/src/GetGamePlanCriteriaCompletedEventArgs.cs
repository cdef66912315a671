/*
 * Carries a SqlDictionaryGamePlanCriteria result and the caller's state object to handlers. Error
 * is null after construction unless it is assigned afterwards.
 */
namespace DataBaseLite 
{
		using System;

		using Server.Sql.Object;
		
		public class GetGamePlanCriteriaCompletedEventArgs : System.EventArgs 
		{
			public SqlDictionaryGamePlanCriteria Result { get; set; }

			public Exception Error { get; set; }
			public object UserState { get; set; }


			public GetGamePlanCriteriaCompletedEventArgs(SqlDictionaryGamePlanCriteria result, object userState) 
			{
				this.Result = result;
				this.Error = null;
				this.UserState = userState;
			}
		}
}
