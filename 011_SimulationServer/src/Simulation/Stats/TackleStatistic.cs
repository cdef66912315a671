/*
 * Records a tackle attempt by a player on a target, together with whether it failed, whether it
 * caused a fumble and how the play was resolved. FormatForDB always writes a TACKLE row, then adds
 * one more row when the resolution is a break, a dodge or a raffut.
 */
using System.Collections.Generic;
using Server.Sql;
using Tool;

namespace SimulationServer.Simulation.Stats
{
    public class TackleStatistic : StatisticEvent
    {
        public ulong IdTarget { get; private set; }

        public Player Tackler { get; private set; }

        public bool IsFailed { get; private set; }

        public bool IsFumble { get; private set; }

        public Resolution TackleResType { get; private set; }

        public TackleStatistic(Player tackler, ulong idTarget, bool isFailed, bool isFumble, uint startSecond, Resolution tackleResType)
            : base(tackler, startSecond)
        {
            IdTarget = idTarget;
            Tackler = tackler;
            IsFailed = isFailed;
            IsFumble = isFumble;
            TackleResType = tackleResType;
        }

        public override List<PlayerStat> FormatForDB()
        {
            var value = new List<PlayerStat>();

            // The value is 1 for a made tackle and 0 for a failed one, and the extra row below
            // uses the same mapping; for example, a failed tackle resolved as TackleDodge yields
            // TACKLE 0 and TACKLE_DODGE 0.
            value.Add(new PlayerStat(TypeStat.TACKLE, IsFailed ? 0 : 1, StartSecond));

            // Any other resolution adds nothing, which leaves the list with the single TACKLE row.
            switch (TackleResType)
            {
                case Resolution.TackleBreak:
                    value.Add(new PlayerStat(TypeStat.TACKLE_BREAK, IsFailed ? 0 : 1, StartSecond));
                    break;
                case Resolution.TackleDodge:
                    value.Add(new PlayerStat(TypeStat.TACKLE_DODGE, IsFailed ? 0 : 1, StartSecond));
                    break;
                case Resolution.TackleRaffut:
                    value.Add(new PlayerStat(TypeStat.TACKLE_RAFFUT, IsFailed ? 0 : 1, StartSecond));
                    break;
            } 

            return value;
        }

        public override string ToString()
        {
            return string.Format(
                "Tackle : [Tackler ={0}, Target = {1}, Sucess ={2}, Second = {3}]",
                PlayerID, IdTarget, IsSuccessFull, StartSecond);
        }
    }
}
