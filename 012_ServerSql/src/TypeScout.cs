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
		// The short list's own kinds (002_DataBaseLite's data service).
		SHORT_LIST = SCOUTED + 1,
		Custom
	}
}
