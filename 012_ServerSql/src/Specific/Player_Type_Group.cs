/*
 * Serializable player position groups, with Undefined as the zero default.
 */
namespace Server.Sql.Specific {
	[System.Serializable]
	public enum Player_Type_Group {
		Undefined,
		QB,
		HB,
		WR,
		TE,
		OL,
		DL,
		LB,
		DB,
		P,
		K
	}
}
