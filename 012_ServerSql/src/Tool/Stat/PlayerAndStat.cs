/*
 * Pairs a joined player record with that player's ranking statistics and exposes them as lists of
 * header names and values for each statistic group. Setting StatList rebuilds the StatCalculator
 * over the new list, and both GetHeader and GetStats query that calculator.
 */
using Server.Sql.Join;
using Server.Sql.Object;
using System.Collections.Generic;
using System.Linq;

namespace Server.Sql.Tool.Stat
{
	public class PlayerAndStat
	{
		private List<SqlStatRanking> _StatList;
		private Dictionary<SqlStatGroup, List<string>> _Headers;

		public SqlPlayerJoin Player { get; private set; }

		public List<SqlStatRanking> StatList
		{
			get
			{
				return this._StatList;
			}
			set
			{
				this._StatList = value;
				this.StatCalculator = new StatCalculator<SqlStatRanking>(this._StatList);
			}
		}

		public StatCalculator<SqlStatRanking> StatCalculator { get; private set; }

		public PlayerAndStat(SqlPlayerJoin player)
		{
			this.Player = player;
			this.StatList = new List<SqlStatRanking>();
			this._Headers = new Dictionary<SqlStatGroup, List<string>>();
		}

		public string PlayerProfile
		{
			get
			{
				// Looks for an attached SqlPlayerMore by exact type, so the team name is empty
				// when none is joined, e.g. 'Surname Name (Type, )'.
				SqlPlayerMore playerMore = this.Player.SqlObjectJoin.FirstOrDefault(sqlObj => sqlObj.GetType() == typeof(SqlPlayerMore)) as SqlPlayerMore;
				return string.Format("{0} {1} ({2}, {3})", Player.Surname, Player.Name, Player.IdPlayerType.ToString(), playerMore == null ? string.Empty : playerMore.TeamName);
			}
		}

		public List<string> GetHeader(SqlStatGroup group)
		{
			// Header names are cached per group on the first request, so later calls return that
			// same list without recomputing it.
			if (!_Headers.ContainsKey(group))
				_Headers.Add(group, this.StatCalculator.GetStatByType(group).Select(propdesc => propdesc.Name).ToList());
			return _Headers[group];
		}

		public List<string> GetStats(SqlStatGroup group)
		{
			// Values are recomputed on each call from the same per-group stat list that GetHeader
			// uses.
			return this.StatCalculator.GetStatByType(group).Select(propdesc => propdesc.Value.ToString()).ToList();
		}

		public override string ToString()
		{
			return PlayerProfile;
		}

	}
}
