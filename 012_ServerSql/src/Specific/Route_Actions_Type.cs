/*
 * Serializable kinds of route action, with Undefined as value 0.
 */
namespace Server.Sql.Specific {
	[System.Serializable]
	public enum Route_Actions_Type {
		Undefined,
		MOVE_TO,
		CATCHING,
		STOP_AND_WAIT,
		FAKE_MOVE_TO,
		CONTINUE,
		MIRROR
   }
}
