using System;

namespace Server.Sql {
	[Serializable]
	public enum TypeScore {
		/// <summary>
		/// NONE is 0, the default. The win and loss bands follow as 2 to 5.
		/// </summary>
		NONE,
		EGALITY,
		LOOSE_MORE_7,
		LOOSE_LESS_7,
		WIN_MORE_7,
		WIN_LESS_7,
		// Names the match simulation (011_SimulationServer) uses.
		Empty = NONE, Equality = EGALITY, Up_more_than_7 = WIN_MORE_7, Up_1_7 = WIN_LESS_7,
		Down_less_than_7 = LOOSE_MORE_7, Down_1_7 = LOOSE_LESS_7
	}
}
