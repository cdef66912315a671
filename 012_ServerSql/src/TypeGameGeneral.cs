/*
 * Attack or defense split, with Last = 3 placed after the real members.
 */
namespace Server.Sql {
    public enum TypeGameGeneral {
		Undefined,
		ATTACK,
		DEFENSE,
		Last
	}
}
