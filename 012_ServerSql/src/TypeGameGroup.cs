/*
 * Serializable game groups: three sides first, then per-position and practice groups.
 */
namespace Server.Sql {
	[System.Serializable]
	public enum TypeGameGroup {
		Undefined,
		OFFENSIVE,
		DEFENSIVE,
		SPECIAL,
		QB,
		RB,
		CGT,
		WRTE,
		PRACTICE_OFF,
		DTDE,
		MLB,
		CB,
		SS,
		PRACTICE_DEF,
		P,
		K,
		PRACTICE_SPE
	}
}
