/*
 * Stat categories; FAKE is -1, so PASSING starts at 0.
 */
namespace Server.Sql.Tool.Stat {
	public enum SqlStatGroup {
		FAKE = -1,
		PASSING,
		RECEIVING,
		RUSHING,
		INTERCEPTION,
		DEFENSE,
		BLOCKING,
		PUNT,
		PUNT_RETURN,
		KICKING,
		FIELD_GOAL,
		KICKOFF_RETURN,
		SACK
	}
}
