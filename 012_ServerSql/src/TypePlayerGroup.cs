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
		// Names the world tools (010_ToolDB) use: the ranked groups of ToolSeason, the training
		// pairs of ToolTraining, and the staff groups that come after the positions.
		SGA = QB, MilieuRelayeur = HB, ArriereMilieuLateral = WR, Central = TE, Defenseur = OL,
		Gardien = DL, Attaquant = LB, Ailier = DB,
		MIDD_NONE = TYPE_PLAYERGROUPE_UNDEFINED, MIDD = OL, MIDD_OFFE = TE,
		HC_ON = K + 1, HC_OFF, GM, Capitaine, Entraineur = HC_ON
	};
}
