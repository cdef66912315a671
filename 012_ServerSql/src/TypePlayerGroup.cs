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
		HC_ON = K + 1, HC_OFF, GM,
		// The two groups ToolSeason leaves out of its ranking of groups 1 to 8.
		Capitaine = P, Entraineur = K,
		// Names the client (005_Client) uses.
		PLAYER_GROUP_UNDEFINED = TYPE_PLAYERGROUPE_UNDEFINED,
		// The training box's player groups, one per group above.
		PLAYER_GROUP_PLAYER = QB, PLAYER_GROUP_COMPETITIVE = HB, PLAYER_GROUP_GAMEPLAYERS = WR, PLAYER_GROUP_DOJOSPOTPLAYERS = TE,
		PLAYER_GROUP_ADVANCED = OL, PLAYER_GROUP_CONFIRMED = DL, PLAYER_GROUP_REGULAR = LB, PLAYER_GROUP_WEAK = DB,
		PLAYER_GROUP_JUNIOR = P, PLAYER_GROUP_BEGINNER = K
	};
}
