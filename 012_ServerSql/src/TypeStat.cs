namespace Server.Sql {

    [System.Serializable]
	public enum TypeStat {
		/// <summary>
		/// Values are implicit from 0, so any stored stat code is tied to this order. Only append
		/// new stats at the end.
		/// </summary>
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
		/// This value is also named in TypeLeaderPlayer, but the numbers of the two enums are not
		/// linked.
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
		/// <summary>
		/// The last member has a value of 64.
		/// </summary>
		TACKLE_RAFFUT,
		// Start of the scoring stats that StatCalculator sums for points and touchdowns.
		_PASS_IN_20 = SCORE_TD_RUSH,
		// Names the game rules (006_Tool's News) use for the values above.
		ReceptionReceived = RECEPT_YDS_RUN, ReceptionYards = RECEPT_YDS_TOT, Sack = SACK, SackTaken = SACK_ALLOWED,
		Pressure = BLOCK_P_OK, PressureTaken = BLOCK_P_MISS, PuntDistance = PUNT, FieldGoal = SCORE_FG,
		Interceptions = INTERCEPTION,
		// Names the season's fame ranking (010_ToolDB's ToolSeason) uses: the actions of a match run
		// from FirstGameAction to LastGameAction; each position group is ranked on its own stats.
		FirstGameAction = PASSING_ATT, LastGameAction = TACKLE_RAFFUT,
		Adjusted = PASSING_COM_TOT, AdjustedPlus = PASSING_TD, AdjustedMinus = PASSING_INTERCEPTED,
		Points = RUSH_YDS, activite_note = RECEPT_YDS_RUN,
		SO_Reel = BLOCK_R_OK, SO_Faux = BLOCK_R_MISS, GBP = BLOCK_P_OK, GBC = BLOCK_P_MISS,
		sanction = PENALTY, faute_commise = SACK, action_reussite = TACKLE
	}
}
