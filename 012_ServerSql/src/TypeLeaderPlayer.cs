namespace Server.Sql {
	[System.Serializable]
	public enum TypeLeaderPlayer {
		/// <summary>
		/// Each leader category shares its name with a TypeStat member, yet the numeric values
		/// differ between the two enums.
		/// </summary>
		Undefined,
		PASSING_COM_TOT,
		RUSH_YDS,
		RECEPT_YDS_TOT,
		TACKLE,
		SACK,
		INTERCEPTION_PASS,
		// Names the client (005_Client) uses.
		PASSER_RATING = PASSING_COM_TOT, RUSHING = RUSH_YDS, RECEPTIONS = RECEPT_YDS_TOT, TACKLES = TACKLE,
		SACKS = SACK, INTERCEPTIONS = INTERCEPTION_PASS
	}
}
