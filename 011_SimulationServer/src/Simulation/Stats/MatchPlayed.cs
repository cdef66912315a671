/*
 * Records that a player took part in a match and whether they started it. FormatForDB writes one
 * MATCH_PLAYED row, valued 1 for a starter and 0 otherwise, and ToString shows both the player and
 * the starter flag.
 */
using System.Collections.Generic;
using Server.Sql;
using Tool;

namespace SimulationServer.Simulation.Stats
{
    public class MatchPlayed : StatisticEvent
    {
        public bool IsStarter { get; private set; }

        public MatchPlayed(Player player, bool isStarter, uint startSecond)
            : base(player, startSecond)
        {
            IsStarter = isStarter;
        }

        public override List<PlayerStat> FormatForDB()
        {
            return new List<PlayerStat>
                       {
                           new PlayerStat(TypeStat.MATCH_PLAYED, IsStarter ? 1 : 0, StartSecond)
                       };
        }

        public override string ToString()
        {
            return string.Format("Player = {0} , Starter ={1}", PlayerID, IsStarter);
        }
    }
}
