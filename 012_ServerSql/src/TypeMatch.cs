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
		// The play-off rounds the client's calendar box (005_Client) tells apart (divisional,
		// conference, wild card, bowl).
		DIV, CNF, WRD, BWL
	}
}
