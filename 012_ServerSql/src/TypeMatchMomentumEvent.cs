/*
 * Momentum events start at RECEIVING = 1, so zero names no member.
 */
namespace Server.Sql {
	[System.Serializable]
	public enum TypeMatchMomentumEvent {
		RECEIVING = 1,
		RUN_7YDS_MORE,
		PASS_15YDS_MORE,
		TACKLE,
		INTERCEPTION_DEFLECTION
	}
}
