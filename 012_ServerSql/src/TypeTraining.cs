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
		MatchModifier7 = CHOOSE_OFFENSIVE_LEADER, MatchModifier8 = CHOOSE_DEFENSIVE_LEADER
   }
}
