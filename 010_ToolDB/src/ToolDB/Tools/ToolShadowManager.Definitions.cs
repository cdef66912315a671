/*
 * Holds shared values and helpers for ToolShadowManager: a contract offer step bonus,
 * roster-completion outcomes, per-position roster counts and two pickers that keep the
 * higher-scored candidate.
 */
using Server.Sql;
using Server.Sql.Join;
using Server.Sql.Object;
using Server.Sql.Table;
using Tool.Player;
using Tool.Roster;
using System.Collections.Generic;

namespace ToolDB.Tools
{
    public partial class ToolShadowManager
    {
        private static readonly uint CONTRACT_OFFER_STEP_BONUS = 10000;

        private enum RosterCompleting
        { 
            Failed,
            Success,
            NoPlayerFound,
            Replace,
        }

        /// <summary>
        /// The array is indexed directly by position number, so it has 19 entries with zeros at
        /// indexes 0 and 10, and its counts sum to 45.
        /// </summary>
        public static readonly int[] TypeQuantities = { 
            0,  // Pos 0 doesnt exist
            2,  // QB
            3,  // RB
            1,  // FB
            5,  // WR
            3,  // TE
            1,  // C
            3,  // G
            3,  // T
            4,  // DT            
            0,  // Pos 10 doesnt exist
            4,  // DE
            3,  // OLB
            3,  // ILB
            4,  // CB
            2,  // FS
            2,  // SS
            1,  // K
            1   // P
        };

        /// <summary>
        /// Returns the pair with the larger Value and returns r on a tie. For example, (5, 10) and
        /// (7, 10) give (7, 10). The key may be null.
        /// </summary>
        private static KeyValuePair<uint?, int> GetBestTransfert(KeyValuePair<uint?, int> l, KeyValuePair<uint?, int> r)
        {
            return l.Value > r.Value ? l : r;
        }

        /// <summary>
        /// Uses the same rule as GetBestTransfert, with ties going to r.
        /// </summary>
        private static KeyValuePair<uint?, int> GetBestDraft(KeyValuePair<uint?, int> l, KeyValuePair<uint?, int> r)
        {
            return l.Value > r.Value ? l : r;
        }
    }
}
