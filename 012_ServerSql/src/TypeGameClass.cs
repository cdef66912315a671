/*
 * Serializable game classes, numbered implicitly from Undefined = 0, so inserting a member shifts
 * every later value.
 */
namespace Server.Sql {

	[System.Serializable]
	public enum TypeGameClass {
		Undefined,
		PASS,
		RUN,
		HBTE_BLOCK,
		HBTE_PATH,
		PASS_SHORT,
		PASS_LONG,
		OFF_TACKLE,
		LINE,
		DIRECT,
		FAKE,
		HB,
		FB,
		BLITZ_YES,
		BLITZ_NO,
		BLITZ_DB,
		BLITZ_LB,
		DL_GAP,
		DL_RUSH,
		ZONE,
		MAN,
		MAN_BUMP,
		MAN_SHADER,
		ZONE_BLITZ,
		LB_COVER,
		DEFAULT_GAME,
		PLAY,
		KICK,
		ADVANCED,

		/// <summary>
		/// DEFAULT_SPECIAL is 29, since the blank line above does not restart the numbering.
		/// </summary>
		DEFAULT_SPECIAL,
		POWER_FOOTBALL,
		PRO_SET,
		VERTICAL_OFFENSE,
		WEST_COAST_OFFENSE,
		THE_SPREAD,
		ONE_BACK,
		SHOTGUN,
		I_FORM,
		UNIVERSAL,
		MULTIPLE_D,
		FOUR_THREE,
		THREE_FOUR,
		FOUR_TWO_FIVE,
		THREE_THREE_FIVE,
	}
}
