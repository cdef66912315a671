/*
 * Serializable injury kinds; Undefined is 0, so INJURY_MT is 1 and INJURY_HA is 18.
 */
namespace Server.Sql {
	[System.Serializable]
	public enum TypeInjury {
		Undefined,
		INJURY_MT,
		INJURY_ACL,
		INJURY_CLT,
		INJURY_SA,
		INJURY_SD,
		INJURY_AS,
		INJURY_NS,
		INJURY_BS,
		INJURY_HD,
		INJURY_HP,
		INJURY_HS,
		INJURY_QC,
		INJURY_FB,
		INJURY_TO, 
		INJURY_FO,
		INJURY_GR,
		INJURY_FI,
		INJURY_HA
	}
}
