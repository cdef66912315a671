/*
 * Serializable team leaderboard categories, offense side first and then defense side.
 */
namespace Server.Sql {
	[System.Serializable]
	public enum TypeLeaderTeam {
		Undefined,
		TOTAL_OFFENSE_OFF,
		PASSING_OFF,
		RUSHING_OFF,
		TOTAL_OFFENSE_DEF,
		PASSING_DEF,
		RUSHING_DEF,
	}
}
