namespace Server.Sql {
	[System.Serializable]
	public enum TypeLeaderTeam {
		Undefined,
		/// <summary>
		/// Values are positional: TOTAL_OFFENSE_OFF is 1 and RUSHING_DEF is 6.
		/// </summary>
		TOTAL_OFFENSE_OFF,
		PASSING_OFF,
		RUSHING_OFF,
		TOTAL_OFFENSE_DEF,
		PASSING_DEF,
		RUSHING_DEF,
		// Names the client (005_Client) uses.
		TOTAL_OFFENSE = TOTAL_OFFENSE_OFF, PASSING = PASSING_OFF, RUSHING = RUSHING_OFF,
		TOTAL_DEFENSE = TOTAL_OFFENSE_DEF, PASSING_DEFENSE = PASSING_DEF, RUSHING_DEFENSE = RUSHING_DEF
	}
}
