/*
 * Bundles a player id with one statistic group's ranking line and header, built either from a
 * PlayerAndStat or from ready-made parts; the type is marked serializable.
 */
using System;

namespace Server.Sql.Tool.Stat
{
	[Serializable]
	public class StatPlayer
	{
		public ulong PlayerId;
		public RanckHeader Header;
		public RankLine Stats;

		public StatPlayer(PlayerAndStat playerAndStat, SqlStatGroup StatGroup)
		{
			this.PlayerId = playerAndStat.Player.Id;
			this.Stats = new RankLine(playerAndStat, StatGroup);
			this.Header = new RanckHeader(playerAndStat, StatGroup);
		}

		public StatPlayer(ulong playerId, RankLine line, RanckHeader header)
		{
			this.PlayerId = playerId;
			this.Stats = line;
			this.Header = header;
		}

	}
}
