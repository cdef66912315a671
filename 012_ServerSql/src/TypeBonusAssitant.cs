namespace Server.Sql {
	[System.Serializable]
	public enum TypeBonusAssitant {
		/// <summary>
		/// The values are the ids of the TypeBonusAssitant table rows; 0 is no bonus.
		/// </summary>
		Undefined
	}
}
