namespace Server.Sql {

	/// <summary>
	/// Members take implicit values from 0 in declaration order, so inserting or reordering entries
	/// renumbers every stored value after that point.
	/// </summary>
	[System.Serializable]
	public enum TypeGameClass {
		/// <summary>
		/// Undefined is 0, the value a field of this type holds before anything is assigned.
		/// </summary>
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
		/// The values from here on are numbered on from ADVANCED, so adding an entry above shifts
		/// all of them.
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
		// Game situations the data service (002_DataBaseLite) selects plays by.
		SIT_GAME_CY,
		SIT_GAME_1STAND10,
		// Names the game rules (006_Tool's TeamOperation) use: the first class of each pair, the
		// eight offensive playbooks (POWER_FOOTBALL to I_FORM) and the six defensive ones.
		GameNone = Undefined, Pass = PASS, Block = HBTE_BLOCK, Short = PASS_SHORT, Tackle = OFF_TACKLE, Direct = DIRECT,
		Rb = HB, Blitz = BLITZ_YES, WithoutBlitz = BLITZ_NO, DbBlitz = BLITZ_DB, DlGapC = DL_GAP, ZoneCover = ZONE,
		ManBump = MAN_BUMP, ZoneBlitz = ZONE_BLITZ,
		Offense57 = POWER_FOOTBALL, Offense79 = PRO_SET, Offense911 = VERTICAL_OFFENSE, Offense1113 = WEST_COAST_OFFENSE,
		Offense1315 = THE_SPREAD, Offense1517 = ONE_BACK, Offense1921 = SHOTGUN, Offense2123 = I_FORM,
		Defense1921 = UNIVERSAL, Defense2123 = MULTIPLE_D, Defense2325 = FOUR_THREE, Defense2527 = THREE_FOUR,
		Defense2729 = FOUR_TWO_FIVE, Defense8433 = THREE_THREE_FIVE,
		// Names the match simulation (011_SimulationServer) uses. By game plan slider: PassVsRun, TackleVsLine, DirectVsFeint, RbVSFb, BlockVSTrace, ShortVsMiddleLong, blitz, DL, cover.
		Run = RUN, Line = LINE, Feint = FAKE, Hb = HB, Fb = FB, Long = PASS_LONG, No = BLITZ_NO,
		Zone = ZONE, Man = MAN, Default = DEFAULT_GAME, NoCondition = DEFAULT_GAME,
		OffensiveInside = PASS, Advanced = ADVANCED, PassVsRun = PASS, RunVsPass = RUN,
		DirectVSFeint = OFF_TACKLE, FeintVSDirect = LINE, DirectOption = DIRECT,
		FeintOption = FAKE, RbInside = HB, RbDash = FB, Bunch = HBTE_BLOCK, Spread = HBTE_PATH,
		DropPass = PASS_SHORT, ConservativePass = PASS_LONG, WithBlitz = BLITZ_YES, DlGep = DL_GAP,
		DlRush = DL_RUSH, ManCover = MAN,
		// Names the world tools (010_ToolDB's ToolTeam) use: a new team's playbooks, and the range of
		// the playbooks, offensive then defensive.
		AttCommon = POWER_FOOTBALL, DefCommon = UNIVERSAL, OneRun = POWER_FOOTBALL, EightPunt = THREE_THREE_FIVE,
		// Names the client (005_Client) uses.
		// The game plan light's offensive and defensive ranges.
		OffensiveBalanced = POWER_FOOTBALL, OffensiveDominant = I_FORM, DefensiveBalanced = UNIVERSAL, DefensiveDominant = THREE_THREE_FIVE
	}
}
