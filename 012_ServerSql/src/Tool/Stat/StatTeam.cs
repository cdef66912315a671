/*
 * Holds a team's statistics as display strings, with nine team values mirrored by nine opponent
 * values covering offense yards, rushing, passing, sacks, field goals and touchdowns. The type is
 * marked serializable.
 */
using System;

namespace Server.Sql.Tool.Stat
{
	[Serializable]
	public class StatTeam
	{
		public string TeamTotalOffenseYard;
		public string TeamOffense;
		public string TeamTotalRushing;
		public string TeamRushing;
		public string TeamTotalPassing;
		public string TeamPassing;
		public string TeamSacks;
		public string TeamFieldGoal;
		public string TeamTouchDowns;
		public string OpponentTotalOffenseYard;
		public string OpponentOffense;
		public string OpponentTotalRushing;
		public string OpponentRushing;
		public string OpponentTotalPassing;
		public string OpponentPassing;
		public string OpponentSacks;
		public string OpponentFieldGoal;
		public string OpponentTouchDowns;

		/// <summary>
		/// Leaves every field null.
		/// </summary>
		public StatTeam()
		{
		}

		/// <summary>
		/// Sets all eighteen fields to the given value; a new field has to be added here as well,
		/// or it stays null with this constructor.
		/// </summary>
		public StatTeam(string defautValue)
		{
			this.TeamTotalOffenseYard = defautValue;
			this.TeamOffense = defautValue;
			this.TeamTotalRushing = defautValue;
			this.TeamRushing = defautValue;
			this.TeamTotalPassing = defautValue;
			this.TeamPassing = defautValue;
			this.TeamSacks = defautValue;
			this.TeamFieldGoal = defautValue;
			this.TeamTouchDowns = defautValue;
			this.OpponentTotalOffenseYard = defautValue;
			this.OpponentOffense = defautValue;
			this.OpponentTotalRushing = defautValue;
			this.OpponentRushing = defautValue;
			this.OpponentTotalPassing = defautValue;
			this.OpponentPassing = defautValue;
			this.OpponentSacks = defautValue;
			this.OpponentFieldGoal = defautValue;
			this.OpponentTouchDowns = defautValue;
		}

	}
}
