namespace Server.Sql {
	[System.Serializable]
	public enum TypeMatch {
		/// <summary>
		/// Undefined is 0, and EXHIBITION is 4.
		/// </summary>
		Undefined,
		PRE_SEASON,
		REGULAR_SEASON,
		PLAY_OFF,
		EXHIBITION,
		// Names the world tools and the scheduler (010_ToolDB) use for the values above; ALL and
		// Null stand for no type.
		ALL = Undefined, Null = Undefined, PRESHOT = PRE_SEASON,
		SEASON = REGULAR_SEASON,
		REGULAR = REGULAR_SEASON, Regular_Season = REGULAR_SEASON, Season = REGULAR_SEASON, Match = REGULAR_SEASON,
		FINAL = PLAY_OFF, Final = PLAY_OFF, Playoff = PLAY_OFF, Championship = PLAY_OFF, Duel = PLAY_OFF, Play = PLAY_OFF,
		// Names the game rules (006_Tool's Contract, Championship) use: the regular season, and
		// the play-off match of week 20 that ends the season.
		NORMAL = REGULAR_SEASON, SuperBowl = PLAY_OFF,
		// Names the match simulation (011_SimulationServer) uses.
		Displaying = EXHIBITION,
		// Names the client (005_Client) uses.
		Regular = REGULAR_SEASON, League = REGULAR_SEASON, Official = REGULAR_SEASON, Calendar = REGULAR_SEASON, Cup = PLAY_OFF,
		// The play-off rounds the calendar box tells apart (divisional, conference, wild card, bowl).
		DIV = EXHIBITION + 1, CNF, WRD, BWL
	}
}
