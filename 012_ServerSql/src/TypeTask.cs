/*
 * Serializable task kinds from GENERATE_CALENDAR = 1 to DISPLAY_MATCH = 11, with Undefined as 0.
 */
namespace Server.Sql {
	[System.Serializable]
	public enum TypeTask {
		Undefined,
		GENERATE_CALENDAR,
		PLAY_MATCH,
		DRAFT,
		TRAINING,
		SHADOW_MANAGEMENT,
		GENERATE_TEAM,
		GENERATE_PLAYER,
		END_DAY,
		END_SEASON,
		ADD_FIRST_TASK,
		DISPLAY_MATCH
	}
}
