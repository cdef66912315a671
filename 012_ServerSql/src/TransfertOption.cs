namespace Server.Sql {
	[System.Serializable]
	public enum TransfertOption {
		/// <summary>
		/// Stored as a byte in TableTransfert's option columns; 0 is no option.
		/// </summary>
		None,
		// Names the client (005_Client) uses.
		NONE = None, AJOIN, Choice = AJOIN,
		// Names the scheduler (010_ToolDB) uses.
		Nothing = None, OptionNo = None, OptionTurn = AJOIN
	}
}
