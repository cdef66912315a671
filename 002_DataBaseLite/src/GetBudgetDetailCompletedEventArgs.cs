/*
 * Hands a BudgetDetail result and the caller's state object to event handlers. The constructor
 * always clears Error to null.
 */
namespace DataBaseLite 
{
		using System;

		using Tool.Money;

		public class GetBudgetDetailCompletedEventArgs : System.EventArgs 
		{
			public BudgetDetail Result { get; set; }
			public Exception Error { get; set; }
			public object UserState { get; set; }

			public GetBudgetDetailCompletedEventArgs(BudgetDetail result, object userState) 
			{
				this.Result = result;
				this.Error = null;
				this.UserState = userState;
			}
		}
}
