/*
 * Carries a SqlGamePlan result and the caller's state object to event handlers. The constructor
 * leaves Error null, so it reports a failure only if it is set later.
 */
namespace DataBaseLite 
{
		using System;

		using Server.Sql.Object;

		public class AddGamePlanCriteriaCompletedEventArgs : System.EventArgs 
		{
			public SqlGamePlan Result { get; set; }

			public Exception Error { get; set; }
			public object UserState { get; set; }

			public AddGamePlanCriteriaCompletedEventArgs(SqlGamePlan result, object userState) 
			{
				this.Result = result;
				this.Error = null;
				this.UserState = userState;
			}


		}
}
