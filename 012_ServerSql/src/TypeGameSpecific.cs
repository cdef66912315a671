namespace Server.Sql {
    /// <summary>
    /// As in TypeGameGeneral, Last marks the count of values and must stay the final member.
    /// </summary>
    public enum TypeGameSpecific {
		Undefined,
		NORMAL,
		PUNT,
		KICK_OFF,
		FIELD_GOAL,
		Last,
		// Names the match simulation (011_SimulationServer) uses. Fake is the fake-kick query, asked with Undefined.
		Regular = NORMAL, Field = NORMAL, Plan = NORMAL, Playbook = NORMAL, Punt = PUNT,
		KickOff = KICK_OFF, Kickoff = KICK_OFF, FieldGoal = FIELD_GOAL, Pass = FIELD_GOAL,
		Fake = Undefined
	}
}
