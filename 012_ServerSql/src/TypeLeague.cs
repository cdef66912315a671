namespace Server.Sql {
	[System.Serializable]
	public enum TypeLeague {
		/// <summary>
		/// Undefined is 0, and the league values start at 1 in declaration order.
		/// </summary>
		Undefined,
		PRO,
		UNIVERSITY,
		HIGH_SCHOOL,
		COLLEGE,
		// Names the world tools and the scheduler (010_ToolDB) use for the values above.
		None = Undefined,
		Pro = PRO, Professional = PRO, ProLeague = PRO, NBA = PRO, Gold = PRO, One = PRO, League = PRO,
		National = PRO, LDB = PRO, Championship = PRO,
		University = UNIVERSITY, PROUNI = UNIVERSITY, NCAAPro = UNIVERSITY, Silver = UNIVERSITY,
		Two = UNIVERSITY, Euro = UNIVERSITY, Challenger = UNIVERSITY,
		HighSchool = HIGH_SCHOOL, High = HIGH_SCHOOL, UNI = HIGH_SCHOOL, NCAA = HIGH_SCHOOL,
		Bronze = HIGH_SCHOOL, Three = HIGH_SCHOOL, World = HIGH_SCHOOL, Affiliate = HIGH_SCHOOL,
		College = COLLEGE, NationalWomen = COLLEGE, IA = COLLEGE,
		// A manager back in the pro league (002_DataBaseLite's character list).
		RETURN_PRO = COLLEGE + 1,
		// The two lower leagues, whose students have few years left (006_Tool's Contract).
		LE_CHAMPIONSHIP_N2 = UNIVERSITY, LE_CHAMPIONSHIP_N3 = HIGH_SCHOOL,
		// Names the match simulation (011_SimulationServer) uses.
		Empty = Undefined,
		// Names the client (005_Client) uses.
		NONE = Undefined, NFL = PRO, ProFootUS = PRO, Advanced = PRO, ClubChampionship = PRO, DorBlue = PRO,
		MondialFantasy = PRO, MondialUnique = PRO, RegularSeason = PRO, ThisLeague = PRO,
		CFL = UNIVERSITY, Cup = UNIVERSITY, SeasonPlayOff = UNIVERSITY, RESERVE = UNIVERSITY, FR = HIGH_SCHOOL, AMA = COLLEGE
	}
}
