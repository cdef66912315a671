using System;

namespace Server.Sql {
	[Serializable]
	public enum TypeTraining {
		/// <summary>
		/// The undefined member is 0.
		/// </summary>
		TYPETRAINING_UNDEFINED,
		/// <summary>
		/// The training kinds are numbered from 1 in declaration order.
		/// </summary>
		TEAM_PLAY,
		ARM_TECHNIC,
		HAND_TECHNIC,
		FOOT_TECHNIC,
		KICK_TECHNIC,
		PROGRESSION,
		RECOVERY,
		STAMINA,
		CHALLENGE,
		OFFENSIVE_PLAYER_ANALYSIS,
		DEFENSIVE_PLAYER_ANALYSIS,
		OFFENSIVE_GAME_FIT,
		DEFENSIVE_GAME_FIT,
		SPECIAL_TEAM_GAME_FIT,
		SCRIMMAGE_OFFENSE,
		SCRIMMAGE_DEFENSE,
		SCRIMMAGE_SPECIAL_TEAM,
		OFFENSIVE_PLAYER_FIT,
		DEFENSIVE_PLAYER_FIT,
		ADVISE_OFFENSIVE_PLAYER,
		ADVISE_DEFENSIVE_PLAYER,
		/// <summary>
		/// The leader choices are the final members, 22 and 23, and new kinds should be added after
		/// them.
		/// </summary>
		CHOOSE_OFFENSIVE_LEADER,
		CHOOSE_DEFENSIVE_LEADER,
		// Names the training tool (010_ToolDB's ToolTraining) uses: the game fits are the game
		// sessions (Game to PenaltyTest), the scrimmages the game match modifiers, and the player
		// analyses, fits, advice and leader choices the player match modifiers.
		TeamPlay = TEAM_PLAY, ArmTechnic = ARM_TECHNIC, HandTechnic = HAND_TECHNIC, FootTechnic = FOOT_TECHNIC,
		KickTechnic = KICK_TECHNIC, Progression = PROGRESSION, Recovery = RECOVERY, Stamina = STAMINA,
		Challenge = CHALLENGE,
		Game = OFFENSIVE_GAME_FIT, BloodGame = DEFENSIVE_GAME_FIT, PenaltyTest = SPECIAL_TEAM_GAME_FIT,
		MatchModifierGame1 = SCRIMMAGE_OFFENSE, MatchModifierGame2 = SCRIMMAGE_DEFENSE,
		MatchModifierGame3 = SCRIMMAGE_SPECIAL_TEAM,
		MatchModifier1 = OFFENSIVE_PLAYER_ANALYSIS, MatchModifier2 = DEFENSIVE_PLAYER_ANALYSIS,
		MatchModifier3 = OFFENSIVE_PLAYER_FIT, MatchModifier4 = DEFENSIVE_PLAYER_FIT,
		MatchModifier5 = ADVISE_OFFENSIVE_PLAYER, MatchModifier6 = ADVISE_DEFENSIVE_PLAYER,
		MatchModifier7 = CHOOSE_OFFENSIVE_LEADER, MatchModifier8 = CHOOSE_DEFENSIVE_LEADER,
		// Names the client (005_Client) uses.
		TRAINING_UNDEFINED = TYPETRAINING_UNDEFINED,
		TypeTraining_Description = TEAM_PLAY, TypeTraining_Conditioning = ARM_TECHNIC, TypeTraining_Pitching = HAND_TECHNIC,
		TypeTraining_Catching = FOOT_TECHNIC, TypeTraining_Running = KICK_TECHNIC, TypeTraining_Endurance = PROGRESSION,
		TypeTraining_Recovery = RECOVERY, TypeTraining_Stamina = STAMINA,
		TypeTraining_VideoOffensive = OFFENSIVE_PLAYER_ANALYSIS, TypeTraining_VideoDefensive = DEFENSIVE_PLAYER_ANALYSIS,
		TypeTraining_PlayExercisesOffensive = OFFENSIVE_GAME_FIT, TypeTraining_PlayExercisesDefensive = DEFENSIVE_GAME_FIT,
		TypeTraining_PlayExercisesSpecialTeam = SPECIAL_TEAM_GAME_FIT,
		TypeTraining_ScrimmageOffensive = SCRIMMAGE_OFFENSE, TypeTraining_ScrimmageDefensive = SCRIMMAGE_DEFENSE,
		TypeTraining_ScrimmageSpecialTeam = SCRIMMAGE_SPECIAL_TEAM,
		TypeTraining_OffensiveFit = OFFENSIVE_PLAYER_FIT, TypeTraining_DefensiveFit = DEFENSIVE_PLAYER_FIT,
		TypeTraining_AdviseOffensivePlayer = ADVISE_OFFENSIVE_PLAYER, TypeTraining_AdviseDefensivePlayer = ADVISE_DEFENSIVE_PLAYER,
		TypeTraining_OffensiveLeader = CHOOSE_OFFENSIVE_LEADER, TypeTraining_DefensiveLeader = CHOOSE_DEFENSIVE_LEADER,
		// The session kinds the training box offers its own choices for (TrainingBoxView); no training above is one of them.
		TRAINING_YOURSELF_V_OPPONENT_PLAYER = CHOOSE_DEFENSIVE_LEADER + 1, TRAINING_YOURSELF_V_OPPONENT_DOJOSPOT_PLAYER,
		TRAINING_YOURSELF_V_OPPONENT_ARTIFICIAL_INTELLIGENCE, TRAINING_YOURSELF_V_GAME_PLAYER, TRAINING_YOURSELF_V_GAME_DOJOSPOT_PLAYER,
		TRAINING_YOURSELF_V_SAME_GAME_PLAYER, TRAINING_YOURSELF_V_SAME_DOJOSPOT_PLAYER,
		TRAINING_DUEL_OPPONENT_V_PLAYER, TRAINING_DUEL_OPPONENT_V_DOJOSPOT_PLAYER, TRAINING_DUEL_OPPONENT_V_ARTIFICIAL_INTELLIGENCE,
		TRAINING_DUEL_OPPONENT_V_GAME_PLAYER, TRAINING_DUEL_OPPONENT_V_GAME_DOJOSPOT_PLAYER,
		TRAINING_DUEL_ALLY_V_PLAYER, TRAINING_DUEL_ALLY_V_DOJOSPOT_PLAYER, TRAINING_DUEL_ALLY_V_ARTIFICIAL_INTELLIGENCE, TRAINING_DUEL_ALLY_V_GAME_PLAYER,
		TRAINING_MIRROR_MATCH_V_GAME_PLAYER, TRAINING_MIRROR_MATCH_V_GAME_DOJOSPOT_PLAYER, TRAINING_MIRROR_MATCH_V_DOJOSPOT_PLAYER,
		TRAINING_MIRROR_MATCH_ALLY_V_PLAYER, TRAINING_MIRROR_MATCH_ALLY_V_DOJOSPOT_PLAYER, TRAINING_MIRROR_MATCH_ALLY_V_ARTIFICIAL_INTELLIGENCE,
		TRAINING_MIRROR_MATCH_ALLY_V_GAME_PLAYER
	}
}
