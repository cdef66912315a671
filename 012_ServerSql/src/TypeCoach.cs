namespace Server.Sql {
	[System.Serializable]
	public enum TypeCoach {
		/// <summary>
		/// Stored as a byte in the team's TypeCoach column; 0 is no coach type and is never written
		/// by an update.
		/// </summary>
		Undefined,
		// The coach's style, from offense to defense.
		Offense = 1, Offense_Defense, Defense_Offense, Defense
	}
}
