/*
 * Holds one team's budget row, keyed by world and team, with its earnings, debts and payments as
 * nullable ints that a new instance starts at zero.
 */
using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A team's budget (TableBudget): its earnings, debts and what it paid this season.
    /// </summary>
    [Serializable]
    public partial class SqlBudget : SqlObject
    {
        public ulong? IdWorld { get; set; }
        public ulong? IdTeam { get; set; }
        /// <summary>
        /// Each amount from here down starts at 0 rather than null, so a newly built budget reads
        /// as zero until a value is set.
        /// </summary>
        public int? EarningsBase { get; set; } = 0;
        public int? Debts { get; set; } = 0;
        public int? PaidWagesTitular { get; set; } = 0;
        public int? PaidWagesDevelopment { get; set; } = 0;
        public int? SigningBonusPaid { get; set; } = 0;
        public int? FiringBonusPaid { get; set; } = 0;
        public int? EarningsDivision { get; set; } = 0;
        public int? EarningsConference { get; set; } = 0;
        public int? EarningsBloodBowl { get; set; } = 0;
        public int? EarningsMatch { get; set; } = 0;
    }
}
