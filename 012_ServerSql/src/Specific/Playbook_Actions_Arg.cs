/*
 * Serializable kinds of argument that a playbook action can take.
 */
namespace Server.Sql.Specific {
    [System.Serializable]
	public enum  Playbook_Actions_Arg {
		/// <summary>
		/// Undefined is 0, so a default-initialized value reads as Undefined, and DIRECTION starts
		/// at 1.
		/// </summary>
		Undefined,
		DIRECTION,
		ROUTE_WR, 
		ROUTE_HB,
		ROUTE_TE,
		POSITION,
		JOB,
		TIME,
		STEP,
		GAP,
		PASS_PROTECT,
		PUSH,
		COVER,
		DO_FAKE,
		PURSUIT,
		MAN_COVER,
		ZONE_COVER_NEAR,
		ZONE_COVER_DEEP,
		NONE,
		GAP_PAIR,
		PLAYER_TYPE,
		MOTION,
		SHIFT,
		CORRIDOR,
		SPECIALTEAM_DIRECTION
	};
}
