/*
 * Filters turn-exchange rows by source team, turn, exchange team, or a team on either side, and
 * orders the results by turn.
 */
namespace Server.Sql.Filter
{
	public class SqlFilterTurnExchange : SqlFilter
	{
		public ulong?									IdTeamSource;
		public ulong?									Turn;
		public ulong?									IdTeamExchange;
		public ulong?									IdTeam;

		public SqlFilterTurnExchange()
		{
			IdTeamSource									= null;
			Turn											= null;
			IdTeamExchange									= null;
			IdTeam											= null;
		}

		public override string GetFilter()
		{
			string retVal = base.GetFilter();

			if (IdTeamSource != null)
				retVal += " AND IdTeamSource = '" + IdTeamSource + "' ";

			if (Turn != null)
				retVal += " AND Turn = '" + Turn + "' ";

			if (IdTeamExchange != null)
				retVal += " AND IdTeamExchange = '" + IdTeamExchange + "' ";

			// IdTeam matches rows where the team is on either side, e.g. 5 gives AND
			// (IdTeamExchange = '5' OR IdTeamSource = '5').
			if (IdTeam != null)
				retVal += " AND (IdTeamExchange = '" + IdTeam + "' OR IdTeamSource = '" + IdTeam + "') ";

			return retVal;
		}

		/// <summary>
		/// Replaces the base ordering so that exchanges come back earliest turn first.
		/// </summary>
		public override string GetOrderBy()
		{
			return " Turn ASC ";
		}

	}
}
