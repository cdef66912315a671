namespace Server.Sql {
	[System.Serializable]
	public enum TypeDay {
		/// <summary>
		/// Stored as a byte: the day of the season, 1 to 27, and 0 for the world's creation. The
		/// scheduler steps the day by one every 24 hours and goes from D27 back to Monday of the
		/// next season. The draft is launched on Wednesday (Thursday in the first season) and
		/// picked on Friday and SATURDAY; the matches are played from SATURDAY (D6) to D27: the
		/// two pre-season weeks on days 6 and 7, then each week w on day w + 7, the regular season
		/// to week 16 (FINISH, day 23) and the play-offs from D24 to the final on D27.
		/// </summary>
		First = 0,
		Monday = 1,
		Tuesday = 2,
		Wednesday = 3,
		Thursday = 4,
		Friday = 5,
		SATURDAY = 6,
		PreSeason2 = 7,
		EndMatchDay1 = 8,
		RegularSeason2Start = 21,
		FINISH = 23,
		D24 = 24,
		EndOfSeason3 = 25,
		EndOfSeason4 = 26,
		D27 = 27
	}
}
