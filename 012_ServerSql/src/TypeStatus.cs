namespace Server.Sql {
    [System.Serializable]
    public enum TypeStatus {
		/// <summary>
		/// Undefined is 0. The status values follow declaration order, from PLANNED at 1 to DISPLAY
		/// at 8.
		/// </summary>
		Undefined,
		PLANNED,
		RUNNING,
		PLAYED,
		DONE,
		FAILED,
		AGREGATING,
		AGREGATED,
		DISPLAY,
		// Names the scheduler (010_ToolDB) writes and reads for the values above: a task is
		// inserted planned, marked running while handled and done when it succeeded.
		Planned = PLANNED, AFair = PLANNED, LAUNCH = PLANNED, Waiting = PLANNED, NotStarted = PLANNED,
		Open = PLANNED, ToCompute = PLANNED, AVAILABLE = PLANNED,
		Running = RUNNING, EnCours = RUNNING, EXECUTING = RUNNING, STARTED = RUNNING,
		InProgress = RUNNING, Ongoing = RUNNING, Computing = RUNNING, Playing = RUNNING,
		Play = PLAYED, Finished = PLAYED,
		Done = DONE, Executer = DONE, ENDED = DONE, COMPLETED = DONE, Close = DONE, DoneOK = DONE,
		Success = DONE, Over = DONE, Computed = DONE,
		Failed = FAILED, Agregating = AGREGATING, AgregationOk = AGREGATED, AgregationChampionship = AGREGATED,
		// Names the client (005_Client) uses.
		FUT = PLANNED, Scheduled = PLANNED, Russing = RUNNING, Followed = DONE, TypeStatus_Realized = DONE, Forfeit = FAILED
	}
}
