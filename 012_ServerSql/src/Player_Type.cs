namespace Server.Sql {
	[System.Serializable]
	public enum Player_Type {
		/// <summary>
		/// Stored as a byte in TablePlayer.IdPlayerType: None is 0, then the offence, the
		/// defence and the kickers in declaration order, the order of ToolShadowManager's
		/// TypeQuantities: NT (10) is the position no roster holds.
		/// </summary>
		None,
		QB,
		HB,
		FB,
		WR,
		TE,
		C,
		G,
		T,
		DT,
		NT,
		DE,
		OLB,
		MLB,
		CB,
		FS,
		SS,
		K,
		P
	}
}
