/*
 * Serializable north, center or south value, with Undefined as default 0.
 */
namespace Server.Sql {
	[System.Serializable]
	public enum TypeLatitude {
		Undefined,
		NORTH,
		CENTER,
		SOUTH
	}
}
