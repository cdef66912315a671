namespace Server.Sql {
	[System.Serializable]
	public enum TypePurchase {
		/// <summary>
		/// eNoPurchase is 0, the default. Later members are positional, so appending keeps earlier
		/// purchase codes stable.
		/// </summary>
		eNoPurchase,
		eCharactersSlots,
		eModifyCharacter,
		eModifyTeam,
		eAboLiguePro,
		ePackAboLiguePro,
		ePackTactic,
		eGamePlan,
		ePlayBook,
		eTraining,
		eScouts,
		ePackEvolution,
		eRoster,
		eInjuries,
		ePackTitular,
		eAffinity,
		eTeamAffinity,
		eTrainingBoost,
		eTrainingAuto,
		eRosterCarac,
		eInfoLeague,
		eAboLigueUni,
		/// <summary>
		/// eMoney is the last member, with a value of 22.
		/// </summary>
		eMoney
	}
}
