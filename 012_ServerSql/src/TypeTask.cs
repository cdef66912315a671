namespace Server.Sql {
	[System.Serializable]
	public enum TypeTask {
		/// <summary>
		/// Undefined is 0, and task values are positional, so appending keeps existing ones stable.
		/// </summary>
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
		DISPLAY_MATCH,
		// Names the scheduler (010_ToolDB) writes and reads for the values above.
		Calendar = GENERATE_CALENDAR, Generer = GENERATE_CALENDAR,
		Match = PLAY_MATCH, Terminer = PLAY_MATCH,
		Draft = DRAFT, Training = TRAINING, ShadowManager = SHADOW_MANAGEMENT,
		GenerateTeam = GENERATE_TEAM, GenerateShadowLeagueTeam = GENERATE_TEAM,
		GeneratePlayer = GENERATE_PLAYER, CreatePlayerWorld = GENERATE_PLAYER,
		Day = END_DAY, DAY_SCHEDULE = END_DAY, Season = END_SEASON, ScheduleSeason = END_SEASON,
		First = ADD_FIRST_TASK, Display = DISPLAY_MATCH, DisplayMatch = DISPLAY_MATCH
	}
}
