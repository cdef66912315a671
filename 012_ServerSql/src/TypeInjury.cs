namespace Server.Sql {
	[System.Serializable]
	public enum TypeInjury {
		/// <summary>
		/// Values are implicit from 0, so any persisted injury code depends on this exact order.
		/// </summary>
		Undefined,
		INJURY_MT,
		INJURY_ACL,
		INJURY_CLT,
		INJURY_SA,
		INJURY_SD,
		INJURY_AS,
		INJURY_NS,
		INJURY_BS,
		INJURY_HD,
		INJURY_HP,
		INJURY_HS,
		INJURY_QC,
		INJURY_FB,
		INJURY_TO, 
		INJURY_FO,
		INJURY_GR,
		INJURY_FI,
		INJURY_HA,
		// Names the match simulation (011_SimulationServer) uses.
		None = Undefined,
		// Names the client (005_Client) uses.
		MT_DELACHEE = INJURY_MT, ACL_GRAVE = INJURY_ACL, CLAVICULE_CASSEE = INJURY_CLT, SAIGNEMENT_NEZ = INJURY_SA,
		SOUFFLE = INJURY_SD, AVANT_BRAS_SONNE = INJURY_AS, NEZ_SONNE = INJURY_NS, BLESSURE_SIERRAGE = INJURY_BS,
		HANCHE_DISLOQUEE = INJURY_HD, HANCHE_PLATREE = INJURY_HP, HANCHE_SONNE = INJURY_HS, QUADRICEPS_CHIRURGIE = INJURY_QC,
		FRACTURE_BRAS = INJURY_FB, TENDINITE_ORTEIL = INJURY_TO, FRACTURE_ORTEIL = INJURY_FO, GROS_RHUME = INJURY_GR,
		FIEVRE = INJURY_FI, HAMSTRING_GRADE_3 = INJURY_HA
	}
}
