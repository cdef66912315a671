/*
 * Holds a serializable snapshot of a team's money figures: the annual amount, three cost
 * components and their sum, the team budget, the salary cap from Budget.SALARY_CAP, and the
 * related SqlBudget row.
 */
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Tool;
using System;

namespace Tool.Money
{
    [Serializable]
    public class BudgetDetail
    {
        public int Annual;
        public int Cost;
        public int FutureCostTitular;
        public int FutureCostDevelopment;
        public int PotentialCost;
        public int TeamBudget;
        public int SalaryCapMax;
        public SqlBudget sqlBudget;

        public BudgetDetail(int annual,int futureCostTitular,int futureCostDevelopment,int potentialCost,SqlBudget sqlBudget, int teamBudget)
        {
            this.Annual = annual;
            this.FutureCostTitular = futureCostTitular;
            this.FutureCostDevelopment = futureCostDevelopment;
            this.PotentialCost = potentialCost;
            // Cost is computed once here. For example, 100 + 200 + 50 gives 350, and later changes
            // to the parts do not update it.
            this.Cost = FutureCostDevelopment + FutureCostTitular + PotentialCost;
            this.SalaryCapMax = Budget.SALARY_CAP;
            this.sqlBudget = sqlBudget;
            this.TeamBudget = teamBudget;
        }
    }
}
