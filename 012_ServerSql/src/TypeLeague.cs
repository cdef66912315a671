namespace Server.Sql {
	[System.Serializable]
	public enum TypeLeague {
		/// <summary>
		/// Undefined is 0, and the league values start at 1 in declaration order.
		/// </summary>
		Undefined,
		PRO,
		UNIVERSITY,
		HIGH_SCHOOL,
		COLLEGE,
		// A manager back in the pro league (002_DataBaseLite's character list).
		RETURN_PRO
	}
}
