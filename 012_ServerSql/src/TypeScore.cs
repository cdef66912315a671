/*
 * Serializable score outcomes: NONE = 0, EGALITY = 1, then the loss and win margins.
 */
using System;

namespace Server.Sql {
	[Serializable]
	public enum TypeScore {
		NONE,
		EGALITY,
		LOOSE_MORE_7,
		LOOSE_LESS_7,
		WIN_MORE_7,
		WIN_LESS_7
	}
}
