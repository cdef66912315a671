namespace Server.Sql {
	[System.Serializable]
	public enum TypeScout {
		/// <summary>
		/// Undefined (0) and NONE (1) are separate values, so a default field is not the same as
		/// NONE.
		/// </summary>
		Undefined,
		NONE,
		TO_SCOUT,
		SCOUTED,
		// Used by the data service (002_DataBaseLite): vide (empty) is NONE; the short list's own kinds follow.
		SHORT_LIST = SCOUTED + 1,
		Custom,
		vide = NONE
	}
}
