/*
 * Kinds of match modifier; with no Undefined member, GAME_BONUS is 0 and the default.
 */
namespace Server.Sql {
    [System.Serializable]
    public enum TypeMatchModifier {
		GAME_BONUS,
		PLAYBOOK_BONUS,
		PLAYBOOK_MALUS,
		CHARACTERISTICS,
		LEADER,
		STAMINA,
		MORAL
	}
}
