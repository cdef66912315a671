/*
 * Delivers a dictionary that maps each RanckHeader to its list of RankLine rows, plus the caller's
 * state object. The dictionary reference is stored as given, not copied.
 */
namespace DataBaseLite 
{
		using System;
		using System.Collections.Generic;

		using Server.Sql.Tool.Stat;
		
		public class GetFullStatCompletedEventArgs : System.EventArgs 
		{
			public Dictionary<RanckHeader, List<RankLine>> Result { get; set; }
			public Exception Error { get; set; }
			public object UserState { get; set; }

			public GetFullStatCompletedEventArgs(Dictionary<RanckHeader, List<RankLine>> result, object userState) 
			{
				this.Result = result;
				this.Error = null;
				this.UserState = userState;
			}
		}
}
