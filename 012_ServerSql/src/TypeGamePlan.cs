/*
 * Serializable game plan side (offense, defense or special) after Undefined = 0.
 */
namespace Server.Sql {
	[System.Serializable]
	public enum TypeGamePlan {
		Undefined,
		OFFENSE,
		DEFENSE,
		SPECIAL
	}
}
