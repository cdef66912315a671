namespace Server.Sql {
	[System.Serializable]
	public enum TypeBonusGM {
		/// <summary>
		/// The values are the ids of the TypeBonusGM table rows; 0 is no bonus.
		/// </summary>
		Undefined
	}
}
