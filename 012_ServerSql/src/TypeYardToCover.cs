namespace Server.Sql {
	/// <summary>
	/// Type de correspondance des type point pour le % d'accomplissement
	/// </summary>
	[System.Serializable]
	public enum TypeYardToCover {
		/// <summary>
		/// NONE is 0, and the yard bands follow as 1 to 4.
		/// </summary>
		NONE,
		Y1_2,
		Y3_6,
		Y7_10,
		MORE_THAN_11
	}
}
