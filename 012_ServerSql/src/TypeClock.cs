namespace Server.Sql {
	[System.Serializable]
	public enum TypeClock {
		/// <summary>
		/// The time of the match a game-plan situation is for: Empty is 0, then the second half of
		/// each quarter and overtime, in order.
		/// </summary>
		Empty,
		Q1_2,
		Q2_2,
		Q3_2,
		Q4_2,
		Overtime
	}
}
