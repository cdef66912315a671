/*
 * Serializable stadium kinds, with Undefined as the default value 0.
 */
namespace Server.Sql {
    [System.Serializable]
    public enum TypeStadium {
		Undefined,
		GRASS,
		OPEN,
		COVER
	}
}
