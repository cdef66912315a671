namespace Server.Sql.Tool.Stat {
	public enum SqlStatGroup {
		/// <summary>
		/// FAKE is set to -1 so that PASSING keeps the value 0 and the groups after it stay
		/// numbered from 0.
		/// </summary>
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
		SACK,
		// Names the game rules (006_Tool's Contract) use for the stat group of a player type.
		UNKNOWN = FAKE, FORWARD_CENTRAL = PASSING, ATTACK_LATERAL = RUSHING, MIDFIELDER_LATERAL = RECEIVING,
		MIDFIELDER_CENTRAL = DEFENSE, DEFENSE_CENTRALE = SACK, BACK_LATERAL = INTERCEPTION,
		// Names the client (005_Client) uses.
		RankingPasser = PASSING, RankingRunner = RUSHING, RankingReceiver = RECEIVING, RankingTackler = DEFENSE,
		RankingBlocker = BLOCKING, RankingReturnMan = PUNT_RETURN, RankingDefense = INTERCEPTION, RankingOffense = SACK,
		RankingClockManagement = PUNT, RankingPenaltyRed = KICKING, RankingPenaltyYellow = FIELD_GOAL, RankingPenaltyBlue = KICKOFF_RETURN
	}
}
