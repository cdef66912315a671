/*
 * Builds the WHERE-clause fragment for game plans by appending optional team and playbook
 * conditions to the base filter.
 */
namespace Server.Sql.Filter
{
	public class SqlFilterGamePlanLight : SqlFilter
	{
		public ulong?									IdTeam;
		public TypeGameClass?							TypePlaybook;

		public SqlFilterGamePlanLight()
		{
			IdTeam											= null;
			TypePlaybook									= null;
		}

		public override string GetFilter()
		{
			string retVal = base.GetFilter();

			if (IdTeam != null)
				retVal += " AND IdTeam = '" + IdTeam + "' ";

			// The playbook enum is written as its byte value in quotes, e.g. a value of 2 gives
			// AND TypePlaybook = '2'.
			if (TypePlaybook != null)
				retVal += " AND TypePlaybook = '" + (byte)TypePlaybook + "' ";

			return retVal;
		}

	}
}
