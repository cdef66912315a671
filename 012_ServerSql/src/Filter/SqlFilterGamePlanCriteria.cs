using System;

namespace Server.Sql.Filter
{
    /// <summary>
    /// Filter of TableGamePlanCriteria by team and by kind of plan.
    /// </summary>
    [Serializable]
    public class SqlFilterGamePlanCriteria : SqlFilter
    {
        public ulong? IdTeam;
        public TypeGamePlan? TypeGamePlan;

        public override string GetFilter()
        {
            string query = base.GetFilter();
            if (IdTeam != null)
                query += " AND IdTeam = " + IdTeam.Value + " ";
            if (TypeGamePlan != null)
                query += " AND TypeGamePlan = " + (byte)TypeGamePlan.Value + " ";
            return query;
        }
    }
}
