namespace Server.Sql {
	[System.Serializable]
	public enum Player_Type {
		/// <summary>
		/// Stored as a byte in TablePlayer.IdPlayerType: None is 0, then the offence, the
		/// defence and the kickers in declaration order.
		/// </summary>
		None,
		QB,
		HB,
		FB,
		WR,
		TE,
		T,
		G,
		C,
		DE,
		DT,
		NT,
		OLB,
		MLB,
		CB,
		FS,
		SS,
		K,
		P
	}
}
