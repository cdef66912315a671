namespace Server.Sql {
	[System.Serializable]
	public enum TypeDay {
		/// <summary>
		/// Stored as a byte. 0 is the world's creation. The scheduler steps the day by one every
		/// 24 hours from Monday; the two pre-season match days are 6 and 7, and each regular and
		/// play-off match day is seven above its week number (week 1 is 8).
		/// </summary>
		Undefined = 0,
		Notdefine = 0,
		Nan = 0,
		None = 0,
		First = 0,
		FirstSeason = 0,

		Monday = 1,
		Tuesday = 2,
		Wednesday = 3,
		Thursday = 4,
		Friday = 5,
		Saturday = 6,
		Sunday = 7,
		MONDAY = Monday,
		WEDNESDAY = Wednesday,
		THURSDAY = Thursday,
		FRIDAY = Friday,
		SATURDAY = Saturday,

		D1 = 1,
		D6 = 6,
		D24 = 24,
		D27 = 27,

		PRE_SEASON_1 = 6,
		PRE_SEASON_2 = 7,
		PreSeason1 = PRE_SEASON_1,
		PreSeason2 = PRE_SEASON_2,

		Regular1 = 8,
		Regular2 = 9,
		Regular3 = 10,
		Week = Regular1,
		Week1Game1 = Regular1,
		StartedMatchDay1 = Regular1,
		EndMatchDay1 = Regular1,
		RegularSeason2Start = 21,
		Week27Game1 = 34,

		PlayoffsRound1 = 35,
		PlayoffsRound2 = 36,
		StarteMatchOdd1 = PlayoffsRound1,
		EndDuelOdd1 = PlayoffsRound1,
		FINISH = PlayoffsRound2,
		END_OF_DAY = 8,
		AggregationDayFinished = END_OF_DAY,

		EndOfSeason1 = 37,
		EndOfSeason2 = 38,
		EndOfSeason3 = 39,
		EndOfSeason4 = 40,
		EndOfSeason5 = 41,
		EndSeason = EndOfSeason1,
		EndContract = EndOfSeason2,
		PreSeason4 = 42,
		Last = PreSeason4,
		// Names the client (005_Client) uses.
		// The draft days before the pre-season (turns 1-2, then 3-7), the day after which the days
		// have matches, the season's last day and the day the count starts again from.
		NEWREGULARSEASON = Monday, TRAININGCAMP = Tuesday, BYETRAININGCAMP = Friday, Rest = Friday,
		FINALS = Last, OFF = None
	}
}
