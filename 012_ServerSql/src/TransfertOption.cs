namespace Server.Sql {
	[System.Serializable]
	public enum TransfertOption {
		/// <summary>
		/// Stored as a byte in TableTransfert's option columns; 0 is no option. The client shows
		/// each name as its Localized id (TransfertView).
		/// </summary>
		NONE,
		AJOIN
	}
}
