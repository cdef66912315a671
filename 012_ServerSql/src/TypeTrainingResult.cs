using System;

namespace Server.Sql {
	[Serializable]
	public enum TypeTrainingResult {
		/// <summary>
		/// Undefined is 0, and the attribute values run from 1 to 14 in order.
		/// </summary>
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
		GAME_KNOWLEDGE,
		// Names the training tool (010_ToolDB's ToolTraining) uses for the attributes above.
		StaminaO = STAMINA, StrenghtO = STRENGHT, AgilityO = AGILITY, SpeedO = SPEED,
		AccelerationO = ACCELERATION, JumpingO = JUMPING, ArmTechO = ARM, HandTechO = HAND, FootTechO = FOOT,
		KickTechO = KICK, IntelligenceO = INTELLIGENCE, CoordinationO = COORDINATION, DisciplineO = DISCIPLINE
   }
}
