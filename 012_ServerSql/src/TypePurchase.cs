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
		eMoney,
		// Names the data service (002_DataBaseLite) uses for the values above.
		GAME_PLAN = eGamePlan, Plan = eGamePlan, LEAGUEPRO = eAboLiguePro, SCOUT_4 = eScouts,
		DEVELOPMENT_CHANGE = ePackEvolution, NewTitularPaid = ePackTitular,
		// The shop's items, bought through PurchaseHandler.
		RETURN_LEAGUEPRO = eMoney + 1, Password, FacilityClub, FacilityManagerCenter, FacilityMedicalCenter,
		FacilityScoutingDpt, FacilityTrainingDpt, FacilitySpecialPack, PromotionCoinProfile, PromotionSharpshooter,
		PromotionPlayerManager, AMPromotionsPack, MagicBalls, TransferFee, MedicalCertificate,
		AMKitMedium, AMKitIntermediate, AMKitupperpasses, AMKitHigh, AMKitNeckbeard, AMKitVeryHigh,
		AMKitExtremeLong, AMKitExtremeShort, AMKitPerformerHigh, AMKitPerformerLow,
		// The paid options the game rules (006_Tool's PurchaseCheck) look for.
		RosterOption = eRoster, GamePlanFilter = eGamePlan, Playbook = ePlayBook,
		// Names the world tools (010_ToolDB) use: automatic training, the medical staff and the
		// affiliate league's subscription.
		BigDeal = eTrainingAuto, Physician = eInjuries, ContractAffiliate = eAboLigueUni,
		// Names the client (005_Client) uses.
		None = eNoPurchase, SlotsCharacter = eCharactersSlots, USER_CHARACTER = eCharactersSlots, ModifyCharacter = eModifyCharacter,
		ModifyTeam = eModifyTeam, CreateTeam = eModifyTeam, USER_TEAM = eModifyTeam,
		ProLeaguePack = ePackAboLiguePro, PREMIUM = eAboLiguePro, USER_PRO = eAboLiguePro,
		PackTactics = ePackTactic, TypePurchase_GameplanPack = ePackTactic, Gameplan = eGamePlan, TypePurchase_Gameplan = eGamePlan,
		Training = eTraining, Scouts = eScouts, ScoutPack = eScouts, ShortListSlots = eScouts, BuySearchPlayerPack = eScouts, BuyRandomPack = eScouts,
		PackEvaluation = ePackEvolution, Roster = eRoster, RosterChar = eRoster, MedicalOffice = eInjuries, PackTitular = ePackTitular,
		DetailedAffinityMale = eAffinity, DetailedAffinityFeamle = eTeamAffinity, TrainingBoost = eTrainingBoost, TrainingAuto = eTrainingAuto,
		RosterCarac = eRosterCarac, RosterOptionChar = eRosterCarac, LeagueInformation = eInfoLeague, InfoLeague = eInfoLeague,
		UniLeaguePack = eAboLigueUni, AddCyans = eMoney, Money = eMoney
	}
}
