namespace Server.Sql {
	[System.Serializable]
	public enum TypeFormation {
		/// <summary>
		/// The formation flags a play carries, in the order SqlJoinGame reads them; Empty is no formation set.
		/// </summary>
		Empty,
		FORMATION_FAST,
		FORMATION_HANDY,
		FORMATION_ELUSIVE,
		FORMATION_VERSATIL,
		FORMATION_NORMAL,
		FORMATION_WEIGHT,
		FORMATION_STRONG,
		FORMATION_POWER,
		FORMATION_PREVENT,
		FORMATION_COVER,
		Goalline
	}
}
