namespace Server.Sql {
    [System.Serializable]
    public enum TypeNews {
		/// <summary>
		/// Values are implicit, so inserting a news kind renumbers every later kind, including
		/// SUSPENSION at 18.
		/// </summary>
		Undefined,
		SIGNATURE,
		RESIGNATURE,
		DISMISSALL,
		PROBLEM,
		PLAYOFF,
		FINAL_INCOMING,
		FINAL,
		DRAFT,
		DRAFT_FIRST,
		INJURY,
		TIMEOFF,
		TRANSFER,
		TRANSFER_CONFIRMED,
		TRANSFER_CANCELLED,
		TRANSFER_REFUSED,
		TRANSFER_OFFER,
		CONTRACT_OFFER,
		SUSPENSION,
		// News the news ticker (ScrollTextView) tells apart and the rules above do not write.
		Recovered = SUSPENSION + 1, Retired, BadSponsor, Lock, Unlock, Closebox
	}
}
