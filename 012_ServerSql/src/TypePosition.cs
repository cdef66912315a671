namespace Server.Sql {
    [System.Serializable]
    public enum TypePosition {
		/// <summary>
		/// NONE is 0. The OWN and ADVERSE bands run from 1 to 6 in order.
		/// </summary>
		NONE,
		OWN_9_AND_LESS,
		OWN_10_20,
		OWN_20_50,
		ADVERSE_9_AND_LESS,
		ADVERSE_10_20,
		ADVERSE_20_50,
		// Names the match simulation (011_SimulationServer) uses.
		Empty = NONE, Owner_0_10 = OWN_9_AND_LESS, Owner_10_20 = OWN_10_20,
		Owner_20_40 = OWN_20_50, Opponent_0_10 = ADVERSE_9_AND_LESS,
		Opponent_10_20 = ADVERSE_10_20, Opponent_20_40 = ADVERSE_20_50
	}
}
