namespace Server.Sql {
	[System.Serializable]
	public enum TypeGamePlan {
		/// <summary>
		/// Undefined is 0, so a plan that was never set reads as Undefined rather than OFFENSE.
		/// </summary>
		Undefined,
		OFFENSE,
		DEFENSE,
		SPECIAL,
		// Names the data service (002_DataBaseLite) uses for the values above.
		ATT = OFFENSE, OFFENSIVE = OFFENSE, Offensive = OFFENSE,
		DEF = DEFENSE, DEFENSIVE = DEFENSE, Defensive = DEFENSE,
		SPE = SPECIAL, Special = SPECIAL,
		// Names the match simulation (011_SimulationServer) uses.
		PlanAtt = OFFENSE, PlanDef = DEFENSE, PlanSpe = SPECIAL,
		// Names the client (005_Client) uses.
		GAMEPLAN_OFFENSE = OFFENSE, TYPE_OFFENSIVE = OFFENSE, GAMEPLAN_DEFENSE = DEFENSE, GAMEPLAN_KICK = SPECIAL
	}
}
