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
		Offensive = ASSIST_ATT, Defensive = ASSIST_DEF, NormalTeam = HEAD_COACH
	}
}
