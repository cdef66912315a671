/*
 * Serializable manager roles, running from Undefined = 0 to OWNER = 5.
 */
namespace Server.Sql {
    [System.Serializable]
    public enum TypeManager {
		Undefined,
		GENERAL_MANAGER,
		HEAD_COACH,
		ASSIST_DEF,
		ASSIST_ATT,
		OWNER
	}
}
