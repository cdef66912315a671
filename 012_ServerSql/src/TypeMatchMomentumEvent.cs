namespace Server.Sql {
	[System.Serializable]
	public enum TypeMatchMomentumEvent {
		/// <summary>
		/// Numbering starts at 1, so the default value 0 matches no named member.
		/// </summary>
		RECEIVING = 1,
		RUN_7YDS_MORE,
		PASS_15YDS_MORE,
		TACKLE,
		INTERCEPTION_DEFLECTION,
		// Names the match simulation (011_SimulationServer) uses.
		reception_complete = RECEIVING, course_longue = RUN_7YDS_MORE,
		longue_passe_complete = PASS_15YDS_MORE, perte = TACKLE,
		interception_completee = INTERCEPTION_DEFLECTION
	}
}
