/*
 * Holds a serializable game plan record for a team and a criteria, with its plan type and a list
 * of formations.
 */
using Server.Sql.Filter;
using System.Collections.Generic;

namespace Server.Sql.Object
{
	[System.Serializable]
	public class SqlGamePlan : SqlObject
	{
		public ulong?									IdTeam;
		public ulong?									IdCriteria;
		public ulong									IdSpecial;
		public TypeGamePlan								TypeGamePlan;
		public List<TypeFormation>						ListFormation;

		/// <summary>
		/// Both constructors create an empty formation list, so ListFormation is never null after
		/// construction; this one leaves IdTeam and IdCriteria null.
		/// </summary>
		public SqlGamePlan()
		{
			ListFormation = new List<TypeFormation>();
		}

		public SqlGamePlan(ulong idTeam, ulong idCriteria)
		{
			IdTeam = idTeam;
			IdCriteria = idCriteria;
			ListFormation = new List<TypeFormation>();
		}

	}
}
