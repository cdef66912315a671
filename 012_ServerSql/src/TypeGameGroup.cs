namespace Server.Sql {
	[System.Serializable]
	public enum TypeGameGroup {
		/// <summary>
		/// Undefined is 0, and the values after it follow declaration order, so new groups belong
		/// at the end.
		/// </summary>
		Undefined,
		OFFENSIVE,
		DEFENSIVE,
		SPECIAL,
		QB,
		RB,
		CGT,
		WRTE,
		PRACTICE_OFF,
		DTDE,
		MLB,
		CB,
		SS,
		PRACTICE_DEF,
		P,
		K,
		PRACTICE_SPE,
		// Names the client (005_Client) uses.
		none = Undefined, Default = Undefined,
		Offense = OFFENSIVE, Offensive = OFFENSIVE, Attack = OFFENSIVE, Defense = DEFENSIVE, Defensive = DEFENSIVE,
		Special = SPECIAL, SpecialTeam = SPECIAL, SpecialTeams = SPECIAL,
		// The roster's filters: the starters of each job group, and the players with no job yet.
		StartingAttack = QB, StartingOffense = RB, StartingOline = CGT, StartingReceiver = WRTE, AttackUnassigned = PRACTICE_OFF,
		StartingDefDE = DTDE, StartingLBBack = MLB, StartingSecondary = CB, DefenseUnassigned = PRACTICE_DEF,
		StartingSpecial = P, StartingSpecial_K = K, SpecialUnassigned = PRACTICE_SPE,
		OL = CGT, WR = WRTE, Practice = PRACTICE_OFF, WLB = DTDE, LB = MLB, DB = CB, Training = PRACTICE_DEF, KICK = K,
		// The two playbooks the client loads (IdGameTypeGroup).
		nfl8 = OFFENSIVE, college8 = DEFENSIVE,
		// The game choices of the training box (TrainingBoxView).
		TRAINING_GAME_CHOICE_GROUP_BOXER = PRACTICE_SPE + 1, TRAINING_GAME_CHOICE_GROUP_CONTROLLER, TRAINING_GAME_CHOICE_GROUP_RACQUET
	}
}
