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
		K
	};
}
