/*
 * FAKE is -1, and values match SqlStatGroup's except KICKING (3 here, 8 there).
 */
namespace Server.Sql.Tool.Stat {
	public enum StatGroup {
		FAKE = -1,
		PASSING,
		RECEIVING,
		RUSHING,
		KICKING,
		DEFENSE,
		BLOCKING
	}
}
