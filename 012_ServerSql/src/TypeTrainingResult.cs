/*
 * Serializable training result attributes, running from STAMINA = 1 to GAME_KNOWLEDGE = 14.
 */
using System;

namespace Server.Sql {
	[Serializable]
	public enum TypeTrainingResult {
		Undefined,
		STAMINA,
		STRENGHT,
		AGILITY,
		SPEED,
		ACCELERATION,
		JUMPING,
		ARM,
		HAND,
		FOOT,
		KICK,
		INTELLIGENCE,
		COORDINATION,
		DISCIPLINE,
		GAME_KNOWLEDGE
   }
}
