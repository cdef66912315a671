namespace Server.Sql {
	[System.Serializable]
	public enum TypePlayerGroup {
		/// <summary>
		/// The undefined member is 0, and the positions start at QB = 1, the same numbers as
		/// Player_Type_Group.
		/// </summary>
		TYPE_PLAYERGROUPE_UNDEFINED,
		QB,
		HB,
		WR,
		TE,
		OL,
		DL,
		LB,
		DB,
		P,
		K,
		// The staff groups that come after the positions.
		HC_ON, HC_OFF, GM
	};
}
