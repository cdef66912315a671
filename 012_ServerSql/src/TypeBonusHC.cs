namespace Server.Sql {
	[System.Serializable]
	public enum TypeBonusHC {
		/// <summary>
		/// The values are the ids of the TypeBonusHC table rows; 0 is no bonus.
		/// </summary>
		Undefined
	}
}
