namespace Server.Sql {
	[System.Serializable]
	public enum TypeCoach {
		/// <summary>
		/// Stored as a byte in the team's TypeCoach column; 0 is no coach type and is never written
		/// by an update.
		/// </summary>
		Undefined,
		// The coach's style, from offense to defense, and the names the world tools (010_ToolDB) give it.
		Offense = 1, Offense_Defense, Defense_Offense, Defense, Offensive = Offense, SpecialOffense = Offense,
		Forward1 = Offense, Balanced = Offense_Defense, OffenseDefense = Offense_Defense, Forward2 = Offense_Defense,
		Defensive = Defense_Offense, DefenseOffense = Defense_Offense, Forward3 = Defense_Offense, VeryDefensive = Defense,
		Specialist = Defense, Forward4 = Defense
	}
}
