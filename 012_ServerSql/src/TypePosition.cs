/*
 * Serializable field-position bands: NONE is 0, OWN bands are 1-3 and ADVERSE bands are 4-6.
 */
namespace Server.Sql {
    [System.Serializable]
    public enum TypePosition {
		NONE,
		OWN_9_AND_LESS,
		OWN_10_20,
		OWN_20_50,
		ADVERSE_9_AND_LESS,
		ADVERSE_10_20,
		ADVERSE_20_50
	}
}
