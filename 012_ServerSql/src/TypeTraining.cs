/*
 * Serializable training kinds, numbered implicitly from TYPETRAINING_UNDEFINED = 0 to
 * CHOOSE_DEFENSIVE_LEADER = 23.
 */
using System;

namespace Server.Sql {
	[Serializable]
	public enum TypeTraining {
		TYPETRAINING_UNDEFINED,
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
		/// <summary>
		/// SCRIMMAGE_OFFENSE is 15, and the offensive/defensive pairs from here keep adjacent
		/// values.
		/// </summary>
		SCRIMMAGE_OFFENSE,
		SCRIMMAGE_DEFENSE,
		SCRIMMAGE_SPECIAL_TEAM,
		OFFENSIVE_PLAYER_FIT,
		DEFENSIVE_PLAYER_FIT,
		ADVISE_OFFENSIVE_PLAYER,
		ADVISE_DEFENSIVE_PLAYER,
		CHOOSE_OFFENSIVE_LEADER,
		CHOOSE_DEFENSIVE_LEADER
   }
}
