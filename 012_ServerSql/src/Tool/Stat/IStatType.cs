/*
 * Contract exposing one TypeStat and its float value, both read-only.
 */
namespace Server.Sql.Tool.Stat {
	public interface IStatType {
		TypeStat StatTypeIA { get; }
		float ValueIA { get; }
	}
}
