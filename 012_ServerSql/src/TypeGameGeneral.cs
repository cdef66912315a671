namespace Server.Sql {
    /// <summary>
    /// Last is one past the final real value, so it can serve as an exclusive bound when looping
    /// over the values.
    /// </summary>
    public enum TypeGameGeneral {
		Undefined,
		ATTACK,
		DEFENSE,
		/// <summary>
		/// Keep Last at the end so that it stays an exclusive upper bound.
		/// </summary>
		Last,
		// Names the match simulation (011_SimulationServer) uses.
		Offence = ATTACK, Offense = ATTACK, Offensive = ATTACK, PAtt = ATTACK, Defense = DEFENSE,
		Defensive = DEFENSE, Deffense = DEFENSE, PDef = DEFENSE, Special = DEFENSE,
		SpecialTeam = DEFENSE,
		// Names the training tool (010_ToolDB's ToolTraining) uses for a game played at home or away.
		Home = ATTACK, Away = DEFENSE
	}
}
