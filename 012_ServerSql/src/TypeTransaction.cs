/*
 * Serializable transaction kinds, running from Undefined = 0 to TRANSFEROUT = 7.
 */
namespace Server.Sql {
	[System.Serializable]
	public enum TypeTransaction {
		Undefined,
		SIGNATURE,
		RESIGNATURE,
		CUT,
		DRAFT,
		RETIRED,
		TRANSFERIN,
		TRANSFEROUT
	}
}
