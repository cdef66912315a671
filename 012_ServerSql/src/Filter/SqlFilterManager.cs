/*
 * Builds a WHERE-clause fragment for managers by appending an AND condition to the base filter for
 * each field that is set; unset fields add nothing.
 */
namespace Server.Sql.Filter
{
	public class SqlFilterManager : SqlFilter
	{
		public TypeManager?								TypeManager;
		public TypeManager?								TypeManagerOr1;
		public TypeManager?								TypeManagerOr2;
		public ulong?									IdTeam;
		public uint?									IdAccount;

		public SqlFilterManager()
		{
			TypeManager										= null;
			TypeManagerOr1									= null;
			TypeManagerOr2									= null;
			IdAccount										= null;
		}

		public override string GetFilter()
		{
			string retVal = base.GetFilter();

			// TypeManager is written unquoted as its uint value, unlike the OR pair below, which
			// is quoted.
			if (TypeManager != null)
				retVal += " AND TypeManager = " + (uint)TypeManager + " ";

			// The OR condition is added only when both alternatives are set; with just one of them
			// set, neither is used.
			if (TypeManagerOr1 != null && TypeManagerOr2 != null)
				retVal += " AND (TypeManager = '" + (uint)TypeManagerOr1 + "' OR TypeManager = '" + (uint)TypeManagerOr2 + "') ";

			if (IdTeam != null)
				retVal += " AND IdTeam = " + IdTeam + " ";

			if (IdAccount != null)
				retVal += " AND IdAccount = " + IdAccount + " ";

			return retVal;
		}
	}
}
