/*
 * Serializable status values, running from PLANNED = 1 to DISPLAY = 8.
 */
namespace Server.Sql {
    [System.Serializable]
    public enum TypeStatus {
		Undefined,
		PLANNED,
		RUNNING,
		PLAYED,
		DONE,
		FAILED,
		AGREGATING,
		AGREGATED,
		DISPLAY
    }
}
