namespace Server.Sql {
	[System.Serializable]
	public enum TypeAttempt {
		/// <summary>
		/// The down a game-plan situation is for; Empty is 0 and the downs follow in order.
		/// </summary>
		Empty,
		First,
		Second,
		Third,
		Fourth
	}
}
