namespace Server.Sql {
    [System.Serializable]
    public enum TypeManager {
		/// <summary>
		/// Values are positional, so appending is the only change that keeps existing numbers.
		/// </summary>
		Undefined,
		GENERAL_MANAGER,
		HEAD_COACH,
		ASSIST_DEF,
		ASSIST_ATT,
		OWNER,
		// Names the data service (002_DataBaseLite) uses for the values above.
		GENERALMANAGER = GENERAL_MANAGER, HEADCOACH = HEAD_COACH, ASSISTDEF = ASSIST_DEF, ASSISTATT = ASSIST_ATT,
		// Names the scheduler and world tools (010_ToolDB) use.
		Offensive = ASSIST_ATT, Defensive = ASSIST_DEF, NormalTeam = HEAD_COACH,
		// Names the client (005_Client) uses.
		GeneralManager = GENERAL_MANAGER, GM = GENERAL_MANAGER, TypeManagerAGENT = GENERAL_MANAGER,
		PlayerManager = HEAD_COACH, GM_HEADCOACH = HEAD_COACH, TEAM_MANAGER = HEAD_COACH, TypeManagerCF = HEAD_COACH, TypeManager_HC = HEAD_COACH,
		AttackManager = ASSIST_ATT, TEAM_ASSIST_MANAGER = ASSIST_ATT, TypeManagerOFF = ASSIST_ATT,
		DefenseManager = ASSIST_DEF, TypeManagerDEF = ASSIST_DEF,
		SpecialGeneralManager = OWNER, TypeManagerHC = OWNER,
		TypeManagerUndefined = Undefined, TypeManager_Undef = Undefined
	}
}
