namespace Server.Sql {
    [System.Serializable]
    public enum TypeMatchModifier {
		/// <summary>
		/// There is no Undefined member here, so the default value 0 is GAME_BONUS.
		/// </summary>
		GAME_BONUS,
		PLAYBOOK_BONUS,
		PLAYBOOK_MALUS,
		CHARACTERISTICS,
		LEADER,
		STAMINA,
		MORAL,
		// Names the match simulation (011_SimulationServer) uses.
		Leader = LEADER, WasFit = PLAYBOOK_BONUS, WasAnalysed = PLAYBOOK_MALUS,
		Motivated = CHARACTERISTICS, NormalDrive = STAMINA, NormalMoralUp = MORAL,
		// Names the training tool (010_ToolDB's ToolTraining) uses: a game session's bonus, a player
		// analysed or fit for the playbook, advised, chosen as leader, rested or trained for stamina.
		Game1 = GAME_BONUS, Physic1 = PLAYBOOK_MALUS, Physic2 = PLAYBOOK_BONUS, Future = CHARACTERISTICS,
		Fever = LEADER, Mental = MORAL, Physic3 = STAMINA
	}
}
