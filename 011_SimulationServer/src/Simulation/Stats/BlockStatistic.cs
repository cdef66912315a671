/*
 * Records one block by a player on a target, as a pass block or run block, and turns its outcome
 * into one database stat row. Callers create it with the blocker, the target id and the start
 * second, then close it through Close(bool), which sets IsSuccessFull before the base close runs.
 * FormatForDB and ToString read that flag afterwards. BlockStatisticComparer treats two blocks as
 * equal when both blocker and target match.
 */
using System.Collections.Generic;
using Server.Sql;
using Tool;

namespace SimulationServer.Simulation.Stats
{
    public class BlockStatistic : StatisticEvent
    {
        public int TargetId { get; private set; }

        public bool IsRunBlock { get; private set; }

        public BlockStatistic(Player blocker, int targetId, bool isRunBlock, uint startSecond)
            : base(blocker, startSecond)
        {
            TargetId = targetId;
            IsRunBlock = isRunBlock;
        }

        public override string ToString()
        {
            string str = IsRunBlock ? "RunBlock" : "Block";
            str += string.Format("[{0} Vs {1}], ", PlayerID, TargetId);
            if (IsSuccessFull)
            {
                return str + "Success";
            }
            return str + "Failed";
        }

        /// <summary>
        /// Sets the flag before either base call so the outcome is recorded whichever path follows:
        /// a success goes through Close and a failure through DefaultClose.
        /// </summary>
        public void Close(bool isSuccessFull)
        {
            IsSuccessFull = isSuccessFull;
            if (IsSuccessFull) 
			    Close();
            else 
				DefaultClose();
        }

        /// <summary>
        /// Writes exactly one row with value 1, and IsRunBlock with IsSuccessFull picks its type;
        /// for example, a failed run block gives BLOCK_R_MISS and a successful pass block gives
        /// BLOCK_P_OK.
        /// </summary>
        public override List<PlayerStat> FormatForDB()
        {
            List<PlayerStat> stats = new List<PlayerStat>();

            if (IsRunBlock)
            {
                if (IsSuccessFull)
                {
                    stats.Add(new PlayerStat(TypeStat.BLOCK_R_OK, 1, StartSecond));
                }
                else
                {
                    stats.Add(new PlayerStat(TypeStat.BLOCK_R_MISS, 1, StartSecond));
                }
            }
            else
            {
                if (IsSuccessFull)
                {
                    stats.Add(new PlayerStat(TypeStat.BLOCK_P_OK, 1, StartSecond));
                }
                else
                {
                    stats.Add(new PlayerStat(TypeStat.BLOCK_P_MISS, 1, StartSecond));
                }
            }
            return stats;
        }

    }

    public class BlockStatisticComparer : IEqualityComparer<BlockStatistic>
    {
        public bool Equals(BlockStatistic x, BlockStatistic y)
        {
            return (x.PlayerID == y.PlayerID && x.TargetId == y.TargetId);
        }

        /// <summary>
        /// Blocks that are equal share both ids and so share a hash; the XOR can also collide for
        /// other pairs, which Equals then tells apart.
        /// </summary>
        public int GetHashCode(BlockStatistic block)
        {
            //Check whether the object is null
            if (System.Object.ReferenceEquals(block, null)) return 0;

			int hashPlayerId, hashTargetId;
			hashPlayerId = block.PlayerID.GetHashCode();
			hashTargetId = block.TargetId.GetHashCode();   			 
		
			return hashPlayerId ^ hashTargetId;
        }
    }
}
