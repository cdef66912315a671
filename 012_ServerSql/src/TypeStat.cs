/*
 * Serializable statistic kinds, numbered implicitly from Undefined = 0 to TACKLE_RAFFUT = 65, so
 * any insertion renumbers all later members and any stored values.
 */
namespace Server.Sql {

    [System.Serializable]
	public enum TypeStat {
		Undefined,
		PASSING_ATT,
		PASSING_COM,
		PASSING_TD,
		PASSING_INTERCEPTED,
		PASSING_FUMBLE,
		PASSING_SKS,
		BLOCK_R_OK,
		BLOCK_R_MISS,
		BLOCK_P_OK,
		BLOCK_P_MISS,
		KICKOFF_YDS,
		RECEPT_YDS_RUN,
		RUSH_YDS,
		KICKOFF_R_YDS,
		FUMBLE,
		INTERCEPTION_PDEF,
		SCORE_TD_RUSH,
		SCORE_TD_RCV,
		SCORE_TD_PRET,
		SCORE_TD_KRET,
		SCORE_TD_INT,
		SCORE_TD_FUM,
		SCORE_TD_BLKFG,
		SCORE_TD_BLKP,
		SCORE_2XP,
		SCORE_XP,
		SCORE_FG,
		SCORE_SAFETY,
		PUNT,
		PUNT_IN_20,
		/// <summary>
		/// TACKLE is 31 here, while TypeLeaderPlayer.TACKLE is 4, so the two enums convert by name,
		/// not by number.
		/// </summary>
		TACKLE,
		TACKLE_ASSIST,
		SACK,
		FUMBLE_FORCED,
		INTERCEPTION,
		PENALTY,
		FIRSTDOWN_RUN,
		FIRSTDOWN_PASS,
		FIRSTDOWN_PENALTY,
		/// <summary>
		/// PASSING_COM_TOT (40) and RECEPT_YDS_TOT (41) share their names with TypeLeaderPlayer
		/// members but not their numbers.
		/// </summary>
		PASSING_COM_TOT,
		RECEPT_YDS_TOT,
		FUMBLE_RECOVERY,
		FIELD_GOAL_YDS,
		FIELD_GOAL_BLOCK,
		FIELD_GOAL_FAILED,
		PUNT_R_YDS,
		PUNT_R_TD,
		PUNT_R_FC,
		PUNT_R_FUMBLE,
		INJURY,
		SACK_SUFFERED,
		FIRSTDOWN_ATT,
		KICKOFF_IN_ENDZONE,
		SACK_ALLOWED,
		INTERCEPTION_PASS,
		RUSH_TD,
		PUNT_R_SUFFERED,
		MATCH_PLAYED,
		EXTRA_POINT,
		TWO_POINT,
		IN_OPPONENT_RED_ZONE,
		RED_ZONE_TD,
		TACKLE_BREAK,
		TACKLE_DODGE,
		TACKLE_RAFFUT
	}
}
