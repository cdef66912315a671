/*
 * Serializable motivation events, numbered implicitly from Undefined = 0 up to
 * GO_BACK_ON_KICK_22YDS_MORE = 17, with the underscore-named members continuing that sequence from
 * _matchMotivationAlign = 18.
 */
namespace Server.Sql {
	[System.Serializable]
	public enum TypeMatchMotivationEvent {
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
		// The events Team.SumMotivationEvent scores.
		_matchMotivationAlign, _matchMotivationOffTurnover, _matchMotivationDefTurnover,
		/// <summary>
		/// _matchMotivationOffSack is 21, and each Off/Def pair takes adjacent values, so
		/// reordering shifts every later member.
		/// </summary>
		_matchMotivationOffSack, _matchMotivationDefSack, _matchMotivationOffFairCatch,
		_matchMotivationDefFairCatch, _matchMotivationOffTd, _matchMotivationDefTd,
		_matchMotivationOffTdRush, _matchMotivationDefTdRush, _matchMotivationOffSafety,
		_matchMotivationDefSafety, _matchMotivationOffBlockPunt, _matchMotivationDefBlockPunt,
		/// <summary>
		/// _matchMotivationOffInterception is 33, and _matchMotivationPerf, the last member, is 35.
		/// </summary>
		_matchMotivationOffInterception, _matchMotivationDefInterception, _matchMotivationPerf
	}
}
