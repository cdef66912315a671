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
        public int? EarningsBase { get; set; }
        public int? Debts { get; set; }
        public int? PaidWagesTitular { get; set; }
        public int? PaidWagesDevelopment { get; set; }
        public int? SigningBonusPaid { get; set; }
        public int? FiringBonusPaid { get; set; }
        public int? EarningsDivision { get; set; }
        public int? EarningsConference { get; set; }
        public int? EarningsBloodBowl { get; set; }
        public int? EarningsMatch { get; set; }
    }
}
