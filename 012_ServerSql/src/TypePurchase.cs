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
		/// eMoney has a value of 22.
		/// </summary>
		eMoney,
		// The shop's items, bought through PurchaseHandler.
		RETURN_LEAGUEPRO, Password, FacilityClub, FacilityManagerCenter, FacilityMedicalCenter,
		FacilityScoutingDpt, FacilityTrainingDpt, FacilitySpecialPack, PromotionCoinProfile, PromotionSharpshooter,
		PromotionPlayerManager, AMPromotionsPack, MagicBalls, TransferFee, MedicalCertificate,
		AMKitMedium, AMKitIntermediate, AMKitupperpasses, AMKitHigh, AMKitNeckbeard, AMKitVeryHigh,
		AMKitExtremeLong, AMKitExtremeShort, AMKitPerformerHigh, AMKitPerformerLow,
		// The client's (005_Client) own purchases: an advanced pro character's team, the short
		// list's slots and scout pack, the player search's pack and random pack.
		CreateTeam, ScoutPack, ShortListSlots, BuySearchPlayerPack, BuyRandomPack
	}
}
