/*
 * Specific game situations, with Last = 5 following FIELD_GOAL = 4.
 */
namespace Server.Sql {
    public enum TypeGameSpecific {
		Undefined,
		NORMAL,
		PUNT,
		KICK_OFF,
		FIELD_GOAL,
		Last
	}
}
