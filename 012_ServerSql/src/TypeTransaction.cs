namespace Server.Sql {
	[System.Serializable]
	public enum TypeTransaction {
		/// <summary>
		/// Undefined is 0, and TRANSFEROUT is 7.
		/// </summary>
		Undefined,
		SIGNATURE,
		RESIGNATURE,
		CUT,
		DRAFT,
		RETIRED,
		TRANSFERIN,
		TRANSFEROUT,
		// Name the data service (002_DataBaseLite) uses when a player is fired.
		FIRE = CUT,
		// Names the scheduler and world tools (010_ToolDB) use.
		Signature = SIGNATURE, SIGNED_BY = SIGNATURE
	}
}
