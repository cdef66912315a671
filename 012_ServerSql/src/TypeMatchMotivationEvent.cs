namespace Server.Sql {
	[System.Serializable]
	public enum TypeMatchMotivationEvent {
		/// <summary>
		/// Each member is numbered from its position, from Undefined at 0 up to
		/// GO_BACK_ON_KICK_22YDS_MORE at 17.
		/// </summary>
		Undefined,
		FIRSTDOWN,
		TOUCHDOWN,
		SAFETY,
		FIELD_GOAL,
		PASS_15YDS_MORE,
		OPPONENT_PASS_5YDS_LESS,
		RUN_4_5YDS_MORE,
		OPPONENT_RUN_2YDS_LESS,
		SACK,
		INTERCEPTION,
		OPPONENT_PUNT,
		OPPONENT_FIELD_GOAL_FAILED,
		OPPONENT_INJURED,
		OPPONENT_FUMBLE_RECOVERY,
		OPPONENT_FOUL,
		GO_BACK_ON_PUNT_10YDS_MORE,
		GO_BACK_ON_KICK_22YDS_MORE,
		// Names the match simulation (011_SimulationServer) uses. The _matchMotivation* members are the ones Team.SumMotivationEvent scores.
		first_down = FIRSTDOWN, touchdown = TOUCHDOWN, safety = SAFETY, field_goal = FIELD_GOAL,
		completion_long = PASS_15YDS_MORE, completion_short = OPPONENT_PASS_5YDS_LESS,
		carry_large_gain = RUN_4_5YDS_MORE, carry_short_loss = OPPONENT_RUN_2YDS_LESS, sack = SACK,
		interception = INTERCEPTION, punt_stort_football = OPPONENT_PUNT,
		miss_kick = OPPONENT_FIELD_GOAL_FAILED, injury = OPPONENT_INJURED,
		fumble = OPPONENT_FUMBLE_RECOVERY, foul = OPPONENT_FOUL,
		return_punt = GO_BACK_ON_PUNT_10YDS_MORE, return_kickoff = GO_BACK_ON_KICK_22YDS_MORE,
		_matchMotivationAlign, _matchMotivationOffTurnover, _matchMotivationDefTurnover,
		_matchMotivationOffSack, _matchMotivationDefSack, _matchMotivationOffFairCatch,
		_matchMotivationDefFairCatch, _matchMotivationOffTd, _matchMotivationDefTd,
		_matchMotivationOffTdRush, _matchMotivationDefTdRush, _matchMotivationOffSafety,
		_matchMotivationDefSafety, _matchMotivationOffBlockPunt, _matchMotivationDefBlockPunt,
		_matchMotivationOffInterception, _matchMotivationDefInterception, _matchMotivationPerf
	}
}
