/*
 * Player leaderboard categories named like TypeStat members, though their numbers differ.
 */
namespace Server.Sql {
	[System.Serializable]
	public enum TypeLeaderPlayer {
		Undefined,
		PASSING_COM_TOT,
		RUSH_YDS,
		RECEPT_YDS_TOT,
		TACKLE,
		SACK,
		INTERCEPTION_PASS,
	}
}
