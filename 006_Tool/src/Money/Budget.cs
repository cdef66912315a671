/*
 * Tracks each team's money in one budget row per team, and checks whether a team can afford new
 * contracts or transfers. Earnings are stored as positive fields and spending as negative fields,
 * so the sum of every field in GetTotalBudget is the money a team has. At season start,
 * UpdateBudgetNewSeason folds that sum into Debts, clears every other field, and writes the base
 * grant and any championship and match bonuses. During the season, PayLeague takes one
 * twenty-seventh of each active salary per call, and other events subtract signing and firing
 * bonuses. The IsEnoughBudget overloads compare a BudgetDetail built by GetBudgetDetail against
 * the salary cap and the remaining season cost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Server.Tool;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Tool.Championship;

namespace Tool.Money
{
    /// <summary>
    /// One shared instance, reached through Instance; the class keeps no per-call state between
    /// calls, only constants and SALARY_CAP.
    /// </summary>
    public class Budget
    {
        /// <summary>
        /// Base grant written into EarningsBase for every team of the league at each season start.
        /// </summary>
        private const int _DEFAULT_BUDGET = 125000000;
        private const int _BONUS_MATCH = 1000000;
        private const int _BONUS_DIVISION = 2000000;
        private const int _BONUS_CONFERENCE = 3000000;
        private const int _BONUS_BOWL = 5000000;
        /// <summary>
        /// Upper bound on a team's summed annual salaries; the IsEnoughBudget overloads reject any
        /// result strictly above it.
        /// </summary>
        public static int SALARY_CAP = 125000000;
        /// <summary>
        /// Number of pay periods in a season: PayPlayer takes annual/27 per period, and
        /// GetRemainingCost prorates over the same count.
        /// </summary>
        private const int _N_DAY_YEAR = 27;
        private const int _BUY_BUDGET = 1000000;
        private static Budget _instance;

        /// <summary>
        /// The instance is created on first access and then reused.
        /// </summary>
        public static Budget Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new Budget();
                return _instance;
            }
        }

        private Budget()
        {
        }

        /// <summary>
        /// Adds 1,000,000 to the team's base earnings and saves the row, returning the status of
        /// that update.
        /// </summary>
        public StatusInfo BuyBudget(uint idTeam, SqlHandler sqlHandler)
        {
            SqlBudget sqlContractSales = SqlQuery.SelectUnique<SqlBudget, SqlTableBudget>(new SqlFilterBudget { IdTeam = idTeam }, sqlHandler);
            sqlContractSales.EarningsBase += _BUY_BUDGET;
            return SqlQuery.Update<SqlTableBudget>(sqlContractSales, sqlHandler);
        }

        /// <summary>
        /// Looks up the contract's team budget and hands off to the overload below.
        /// </summary>
        public StatusInfo ImpactBonusOnTeam(SqlContract sqlContract, SqlHandler sqlHandler)
        {
            SqlBudget sqlBudget = SqlQuery.SelectUnique<SqlBudget, SqlTableBudget>(new SqlFilterBudget { IdTeam = sqlContract.IdTeam }, sqlHandler);
            return ImpactBonusOnTeam(sqlBudget, sqlContract, sqlHandler);
        }

        /// <summary>
        /// Records a signing bonus as spending by lowering SigningBonusPaid, so a 500,000 bonus
        /// cuts GetTotalBudget by 500,000.
        /// </summary>
        public StatusInfo ImpactBonusOnTeam(SqlBudget sqlBudget, SqlContract sqlContract, SqlHandler sqlHandler)
        {
            int amount = (int) sqlContract.SigningBonus.Value;
            sqlBudget.SigningBonusPaid -= amount;

            return SqlQuery.Update<SqlTableBudget>(sqlBudget, sqlHandler);
        }

        /// <summary>
        /// Finds the player's active contract (IsOffer false) to get the paying team, then charges
        /// the firing cost to that team's budget.
        /// </summary>
        public StatusInfo ImpactFireOnTeam(ulong idPlayer, SqlHandler sqlHandler)
        {
            SqlContract sqlContract = SqlQuery.SelectUnique<SqlContract, SqlTableContract>(new SqlFilterContract { IdPlayer = idPlayer, IsOffer = false }, sqlHandler);
            // A player with no active contract yields a PLAYER_NOT_FOUND status and touches no
            // budget.
            if (sqlContract == null)
                return new StatusInfo("PLAYER_NOT_FOUND");

            SqlBudget sqlBudget = SqlQuery.SelectUnique<SqlBudget, SqlTableBudget>(new SqlFilterBudget { IdTeam = sqlContract.IdTeam }, sqlHandler);

            return ImpactFireOnTeam(sqlBudget, sqlContract, sqlHandler);
        }

        /// <summary>
        /// Firing costs 15% of the annual salary, truncated to an int: a 2,000,000 salary subtracts
        /// 300,000 from FiringBonusPaid.
        /// </summary>
        public StatusInfo ImpactFireOnTeam(SqlBudget sqlBudget, SqlContract sqlContract, SqlHandler sqlHandler)
        {
            // AnnualSalary must have a value here, since the nullable result is unwrapped with
            // .Value.
            int amount =
                (int) (sqlContract.AnnualSalary.HasValue ? (double) sqlContract.AnnualSalary*0.15 : (double?) null).Value;

            sqlBudget.FiringBonusPaid -= amount;

            return SqlQuery.Update<SqlTableBudget>(sqlBudget, sqlHandler);
        }

        /// <summary>
        /// Rolls every budget of one league in one world into a new season. Each team of that
        /// league must have a budget row in the world, because dicBudget is indexed by team id
        /// without a check.
        /// </summary>
        public StatusInfo UpdateBudgetNewSeason(uint idWorld, TypeLeague typeLeague, ushort season, bool FirstSeason, SqlHandler sqlHandler)
        {
            SqlDictionaryTeam sqlDictionaryTeam = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(new SqlFilterTeam() { IdWorld = idWorld, League = typeLeague }, sqlHandler);
            // If loading the teams fails, that status is returned and nothing is written.
            if (!sqlDictionaryTeam.StatusInfoValue.Status)
                return sqlDictionaryTeam.StatusInfoValue;

            StatusInfo statusInfo = new StatusInfo();

            // After this call every budget in dicBudget has its old total moved into Debts and all
            // other fields set to 0.
            Dictionary<uint, SqlBudget> dicBudget = BuildBudgetDictionary(idWorld, sqlDictionaryTeam, sqlHandler);

            // Bonuses for the past season are paid only in the PRO league and not on the first
            // season, when no results exist yet.
            if (FirstSeason == false && typeLeague == TypeLeague.PRO)
            {
                DictionaryChampion dicChampion = Championship.Championship.Instance.GetChampions(idWorld, season, typeLeague,
                                                                                    sqlHandler);

                // Every TypeChampion from DivisionAssociationNord up to the value 7 names a
                // division winner. The bonus is assigned, not added, so a team named for two of
                // these types still gets 2,000,000 once.
                for (TypeChampion type = TypeChampion.DivisionAssociationNord; (int)type <= 7; type++)
                    dicBudget[(uint)dicChampion[type].IdTeam].EarningsDivision = _BONUS_DIVISION;
                // The two conference winners and the bowl winner write to separate fields, so one
                // team can hold division, conference and bowl bonuses together.
                dicBudget[(uint)dicChampion[TypeChampion.ConferenceAssociation].IdTeam].EarningsConference = _BONUS_CONFERENCE;
                dicBudget[(uint)dicChampion[TypeChampion.ConferenceUnion].IdTeam].EarningsConference = _BONUS_CONFERENCE;
                dicBudget[(uint)dicChampion[TypeChampion.Bowl].IdTeam].EarningsBloodBowl = _BONUS_BOWL;

                // The status of this match query becomes the running status; if it failed, the
                // update loop below writes nothing.
                SqlDictionaryStatMatch sqlDictionaryStatMatch =
                    SqlQuery.Select<SqlTableStatMatch, SqlDictionaryStatMatch>(
                        new SqlFilterStatMatch() { IdWorld = idWorld, TypeLeague = typeLeague, Season = season }, sqlHandler);
                statusInfo = sqlDictionaryStatMatch.StatusInfoValue;
                foreach (SqlTeam sqlTeam in sqlDictionaryTeam.Data.Values)
                {
                    // Counts the matches this team won in the season: 5 wins give EarningsMatch =
                    // 5 × 1,000,000 = 5,000,000.
                    List<SqlStatMatch> tmp =
                        sqlDictionaryStatMatch.Data.Values.Where(item => item.IdTeamWin == sqlTeam.Id).ToList();
                    dicBudget[(uint)sqlTeam.Id].EarningsMatch = (tmp.Count) * _BONUS_MATCH;
                }
            }

            // Every team of the league, in any league and season, gets the base grant after the
            // reset.
            foreach (SqlTeam sqlTeam in sqlDictionaryTeam.Data.Values)
            {
                dicBudget[(uint)sqlTeam.Id].EarningsBase = _DEFAULT_BUDGET;
            }

            // The changes so far exist only in memory; this loop saves them.
            foreach (SqlTeam sqlTeam in sqlDictionaryTeam.Data.Values)
            {
                SqlBudget sqlBudget = dicBudget[(uint)sqlTeam.Id];
                // Once one update fails, the remaining budgets are left unsaved and that failed
                // status is returned.
                if (statusInfo.Status)
                    statusInfo = SqlQuery.Update<SqlTableBudget>(sqlBudget, sqlHandler);
            }

            return statusInfo;
        }

        /// <summary>
        /// Money available to the team: all fields added, with spending already negative. Each
        /// field must have a value. Example: Debts 10,000,000 + base 125,000,000 + PaidWagesTitular
        /// -40,000,000 gives 95,000,000.
        /// </summary>
        private int GetTotalBudget(SqlBudget sqlBudget)
        {
            int totalBudget = 
                sqlBudget.Debts.Value
                + sqlBudget.EarningsBase.Value
                + sqlBudget.EarningsDivision.Value
                + sqlBudget.EarningsConference.Value
                + sqlBudget.EarningsBloodBowl.Value
                + sqlBudget.EarningsMatch.Value
                + sqlBudget.PaidWagesDevelopment.Value
                + sqlBudget.PaidWagesTitular.Value
                + sqlBudget.SigningBonusPaid.Value
                + sqlBudget.FiringBonusPaid.Value
                ;
            return totalBudget;
        }

        /// <summary>
        /// Loads every budget of the world and keeps only teams present in dicTeam, keyed by team
        /// id. The rows are changed here but not saved.
        /// </summary>
        private Dictionary<uint, SqlBudget> BuildBudgetDictionary(uint idWorld, SqlDictionaryTeam dicTeam, SqlHandler sqlHandler)
        {
            SqlDictionaryBudget sqlDictionaryBudget = SqlQuery.Select<SqlTableBudget, SqlDictionaryBudget>(new SqlFilterBudget { IdWorld = idWorld }, sqlHandler);
            Dictionary<uint, SqlBudget> dicBudget = new Dictionary<uint, SqlBudget>();
            foreach (SqlBudget sqlBudget in sqlDictionaryBudget.Data.Values)
            {
                // Budgets of teams outside the given league are left out and untouched.
                if (dicTeam.Data.ContainsKey((uint) sqlBudget.IdTeam))
                {
                    // The old total is computed before the fields are zeroed, so the carry-over,
                    // including the previous Debts, is kept.
                    sqlBudget.Debts = GetTotalBudget(sqlBudget);
                    sqlBudget.EarningsBase = 0;
                    sqlBudget.EarningsDivision = 0;
                    sqlBudget.EarningsConference = 0;
                    sqlBudget.EarningsBloodBowl = 0;
                    sqlBudget.EarningsMatch = 0;
                    sqlBudget.PaidWagesDevelopment = 0;
                    sqlBudget.PaidWagesTitular = 0;
                    sqlBudget.SigningBonusPaid = 0;
                    sqlBudget.FiringBonusPaid = 0;
                    dicBudget.Add((uint)sqlBudget.IdTeam, sqlBudget);
                }
            }
            return dicBudget;
        }

        /// <summary>
        /// Checks a proposed contract for one team. The team's existing contract with the same
        /// player is dropped from the totals first, so a renegotiation counts only the new terms
        /// and not both.
        /// </summary>
        public bool IsEnoughBudget(ulong idTeam, SqlContract sqlContract, int currentDay, SqlHandler sqlHandler)
        {
            SqlDictionaryContract dicContract = SqlQuery.Select<SqlTableContract, SqlDictionaryContract>(new SqlFilterContract { IdTeam = idTeam }, sqlHandler);
            SqlDictionaryPlayer dicPlayer = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(new SqlFilterPlayer { IdTeam = idTeam }, sqlHandler);
            SqlContract contract = dicContract.Data.Values.FirstOrDefault(item => item.IdPlayer == sqlContract.IdPlayer);

            // Data is keyed by contract id here, so removal uses contract.Id.
            if (contract != null)
                dicContract.Data.Remove(contract.Id);

            BudgetDetail budgetDetail = GetBudgetDetail<SqlPlayer>(dicContract, dicPlayer, idTeam, currentDay, sqlHandler);
            return IsEnoughBudget(budgetDetail, sqlContract, currentDay);
        }

        /// <summary>
        /// Two tests in order: the annual salary total with the new salary must not exceed
        /// SALARY_CAP, then the season's remaining cost with this contract must stay strictly below
        /// the team's money.
        /// </summary>
        public bool IsEnoughBudget(BudgetDetail budgetDetail, SqlContract sqlContract, int currentDay)
        {
            int globalSalary = budgetDetail.Annual;
            globalSalary += (int)sqlContract.AnnualSalary.Value;

            // Equality with the cap is still allowed; only a larger total fails.
            if (globalSalary > SALARY_CAP)
                return false;

            // The new contract adds its prorated remaining salary plus its full signing bonus.
            int globalCost = budgetDetail.Cost;
            globalCost += GetSpecificCost(sqlContract, currentDay);

            // Strict comparison: a cost exactly equal to TeamBudget is refused.
            return budgetDetail.TeamBudget > globalCost;
        }

        /// <summary>
        /// Checks one transfer for its team, using the world's current day to prorate costs.
        /// </summary>
        public bool IsEnoughBudget(SqlTransfert sqlTransfert, SqlHandler sqlHandler)
        {
            SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(
                new SqlFilterInfoCurrent { IdWorld = sqlTransfert.IdWorld }, sqlHandler);
            SqlDictionaryContract dicContract = SqlQuery.Select<SqlTableContract, SqlDictionaryContract>(
                new SqlFilterContract { IdTeam = sqlTransfert.IdTeam }, sqlHandler);
            SqlDictionaryPlayer dicPlayer = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(
                new SqlFilterPlayer { IdTeam = sqlTransfert.IdTeam }, sqlHandler);
            // Without current world info there is no day to prorate with, so the error is logged
            // and the transfer is refused.
            if (sqlInfoCurrent == null)
            {
                FrontPageLogger.WriteError("GetBudgetDetail : No World Id " + sqlTransfert.IdWorld,
                    FrontPageLogger.TypeLog.Server);
                return false;
            }

            BudgetDetail budgetDetail = GetBudgetDetail<SqlPlayer>(dicContract, dicPlayer,
                                                        (ulong)sqlTransfert.IdTeam, (int)sqlInfoCurrent.Day, sqlHandler);

            // The net salary change of this transfer, which can be negative when the players given
            // up earn more than the target; unlike GetAllTransferCost, it is used without clamping
            // to 0.
            int transferPrice = GetOneTransferCost(dicContract, sqlTransfert, sqlHandler);

            int globalSalary = budgetDetail.Annual;
            globalSalary += transferPrice;

            // Same cap and strict budget tests as the contract overload, with the transfer's net
            // salary in place of a contract salary.
            if (globalSalary > SALARY_CAP)
                return false;

            int globalCost = budgetDetail.Cost;
            globalCost += GetRemainingCost(transferPrice, (int)sqlInfoCurrent.Day);

            return budgetDetail.TeamBudget > globalCost;
        }

        /// <summary>
        /// Loads the team, its world's current day, its contracts and its players, then builds the
        /// detail from them.
        /// </summary>
        public BudgetDetail GetBudgetDetail(ulong idTeam, SqlHandler sqlHandler)
        {
            SqlTeam sqlTeam = SqlQuery.SelectUnique<SqlTeam, SqlTableTeam>(new SqlFilterTeam { Id = idTeam }, sqlHandler);
            SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(
                new SqlFilterInfoCurrent { IdWorld = sqlTeam.IdWorld }, sqlHandler);

            SqlDictionaryContract dicContract = SqlQuery.Select<SqlTableContract, SqlDictionaryContract>(new SqlFilterContract { IdTeam = idTeam }, sqlHandler);
            SqlDictionaryPlayer dicPlayer = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(new SqlFilterPlayer { IdTeam = idTeam }, sqlHandler);

            BudgetDetail budgetDetail = GetBudgetDetail<SqlPlayer>(dicContract, dicPlayer, idTeam,
                                                                   (int)sqlInfoCurrent.Day, sqlHandler);
            return budgetDetail;
        }

        /// <summary>
        /// Builds the cost summary. Annual cost: salaries of active contracts and open offers, plus
        /// positive transfer costs. Remaining costs: titular and development salaries, and a third
        /// part for offers, their signing bonuses and transfers. Also includes the budget row and
        /// its total.
        /// </summary>
        public BudgetDetail GetBudgetDetail<T>(SqlDictionaryContract dicContract,
                                            SqlDictionary<T> dicPlayer, ulong idTeam, int currentDay,
                                            SqlHandler sqlHandler) where T : SqlPlayer
        {
            // Each transfer of the team counts only when its net cost is positive.
            int transfertCost = GetAllTransferCost(dicContract, idTeam, sqlHandler);

            // Calcul des salaires sur base annuelle
            int costAnnual = GetPlayerAnnualSalaries(dicContract);
            // Open offers are counted as if accepted.
            costAnnual += GetFreeAgentAnnualSalaries(dicContract);
            costAnnual += transfertCost;
            
            // Calcul sur ce qui reste à payer cette saison
            int costTitular = 0;
            int costDevelopment = 0;
            // Splits remaining active salaries by the player's Titular flag; active contracts
            // whose player is not in dicPlayer count in the annual total but not here.
            GetRemainingPlayerSalariesToPay(ref costTitular, ref costDevelopment, dicContract, dicPlayer, currentDay);

            // Offer signing bonuses are counted in full, while offer salaries are prorated.
            int costOther = GetRemainingFreeAgentSalariesToPay(dicContract, currentDay);
            costOther += GetFreeAgentBonus(dicContract);
            // The summed transfer cost is prorated to the rest of the season like a salary.
            costOther += GetRemainingCost(transfertCost, currentDay);

            SqlBudget sqlBudget =
                SqlQuery.SelectUnique<SqlBudget, SqlTableBudget>(new SqlFilterBudget {IdTeam = (uint) idTeam},
                                                                 sqlHandler);

            return new BudgetDetail(costAnnual, costTitular, costDevelopment, costOther,
                sqlBudget, GetTotalBudget(sqlBudget));
        }

        /// <summary>
        /// Share of an annual amount still due from currentDay to day 27, counting currentDay
        /// itself, truncated. Day 1 gives the full amount; 2,700,000 on day 10 gives 2,700,000 ×
        /// 18/27 = 1,800,000. Day 28 gives 0, and later days give a negative amount.
        /// </summary>
        private int GetRemainingCost(int annualAmount, int currentDay)
        {
            double salary = annualAmount*(((double) (_N_DAY_YEAR - currentDay + 1))/_N_DAY_YEAR);
            return (int) salary;
        }

        /// <summary>
        /// Sum of signing bonuses over open offers only.
        /// </summary>
        private int GetFreeAgentBonus(SqlDictionaryContract dicContract)
        {
            int amount = 0;
            foreach (SqlContract sqlContract in dicContract.Data.Values)
            {
                if (sqlContract.IsOffer.Value == true)
                    amount += (int)sqlContract.SigningBonus.Value;
            }

            return amount;
        }

        /// <summary>
        /// Remaining salary still due this season for open offers only.
        /// </summary>
        private int GetRemainingFreeAgentSalariesToPay(SqlDictionaryContract dicContract, int currentDay)
        {
            int amount = 0;
            foreach (SqlContract sqlContract in dicContract.Data.Values)
            {
                if (sqlContract.IsOffer.Value)
                    amount += GetRemainingCost((int) sqlContract.AnnualSalary.Value, currentDay);
            }

            return amount;
        }

        private int GetFreeAgentAnnualSalaries(SqlDictionaryContract dicContract)
        {
            int amount = 0;
            foreach (SqlContract sqlContract in dicContract.Data.Values)
            {
                if (sqlContract.IsOffer.Value)
                    amount += (int)sqlContract.AnnualSalary.Value;
            }

            return amount;
        }

        /// <summary>
        /// Adds remaining salary of active contracts to costTitular when the player's Titular
        /// equals 1, otherwise to costDevelopment; both totals are accumulated into the caller's
        /// values.
        /// </summary>
        private void GetRemainingPlayerSalariesToPay<T>(ref int costTitular, ref int costDevelopment, SqlDictionaryContract dicContract,
            SqlDictionary<T> dicPlayer, int currentDay) where T : SqlPlayer
        {
            foreach (SqlContract sqlContract in dicContract.Data.Values)
            {
                if (sqlContract.IsOffer.Value == false)
                {
                    if (dicPlayer.Data.ContainsKey((ulong)sqlContract.IdPlayer))
                    {
                        T sqlPlayer = dicPlayer.Data[(ulong)sqlContract.IdPlayer];
                        if (sqlPlayer.Titular == 1)
                            costTitular += GetRemainingCost((int)sqlContract.AnnualSalary.Value, currentDay);
                        else
                            costDevelopment += GetRemainingCost((int)sqlContract.AnnualSalary.Value, currentDay);
                    }
                }
            }
        }
        /// <summary>
        /// Full annual salary of active contracts only, with no proration.
        /// </summary>
        private int GetPlayerAnnualSalaries(SqlDictionaryContract dicContract)
        {
            int amount = 0;
            foreach (SqlContract sqlContract in dicContract.Data.Values)
            {
                if (sqlContract.IsOffer.Value == false)
                    amount += (int)sqlContract.AnnualSalary.Value;
            }

            return amount;
        }

        /// <summary>
        /// Cost of taking on one contract now: prorated salary plus full signing bonus.
        /// </summary>
        private int GetSpecificCost(SqlContract sqlContract, int currentDay)
        {
            int amount = GetRemainingCost((int) sqlContract.AnnualSalary.Value, currentDay);
            amount += (int) sqlContract.SigningBonus.Value;
            return amount;
        }

        /// <summary>
        /// Net annual salary of one transfer offer: the target player's active salary minus the
        /// active salaries of the main and optional players this team gives up. Example: 3,000,000
        /// − (1,000,000 + 500,000) = 1,500,000. A transfer that is not an offer costs 0.
        /// </summary>
        private int GetOneTransferCost(SqlDictionaryContract dicContract, SqlTransfert sqlTransfert, SqlHandler sqlHandler)
        {
            int amount = 0;
            // If the target has no active contract, its salary counts as 0, so the result can be
            // negative.
            if (sqlTransfert.IsOffer.Value)
            {
                // Je récupère le contrat du joueur visé
                int annualSalaryOffer = 0;
                SqlContract sqlContract = SqlQuery.SelectUnique<SqlContract, SqlTableContract>(
                    new SqlFilterContract { IdPlayer = sqlTransfert.IdPlayer, IsOffer = false }, sqlHandler);
                if (sqlContract != null)
                    annualSalaryOffer = (int)sqlContract.AnnualSalary.Value;

                // Je récupère le coût des joueurs choisis dans le pourparlé
                int annualSalaryMain = 0;
                // A draft player id of 0 means no player in that slot; a given-up player is
                // counted only if dicContract holds an active contract for that player.
                ulong idPlayerMain = (ulong)sqlTransfert.DraftPlayerMainIdPlayer.Value;
                if (idPlayerMain != 0)
                {
                    SqlContract sqlContractMain = dicContract.Data.Values.FirstOrDefault(item => (ulong)item.IdPlayer == idPlayerMain && item.IsOffer.Value == false);
                    if (sqlContractMain != null)
                    {
                        annualSalaryMain += (int)sqlContractMain.AnnualSalary.Value;
                    }
                }

                ulong idPlayerOption = (ulong)sqlTransfert.DraftPlayerOptionValueIdPlayer.Value;
                if (idPlayerOption != 0)
                {
                    SqlContract sqlContractOption = dicContract.Data.Values.FirstOrDefault(item => (ulong)item.IdPlayer == idPlayerOption && item.IsOffer.Value == false);
                    if (sqlContractOption != null)
                    {
                        annualSalaryMain += (int)sqlContractOption.AnnualSalary.Value;
                    }
                }


                // Subtraction of the given-up salaries from the target's salary.
                amount = annualSalaryOffer - annualSalaryMain;
            }

            return amount;
        }

        /// <summary>
        /// Adds up the net cost of every transfer row of the team.
        /// </summary>
        private int GetAllTransferCost(SqlDictionaryContract dicContract, ulong idTeam, SqlHandler sqlHandler)
        {
            SqlDictionaryTransfert dicTransfert =
                SqlQuery.Select<SqlTableTransfert, SqlDictionaryTransfert>(
                    new SqlFilterTransfert { IdTeam = idTeam }, sqlHandler);
            int transfertCost = 0;
            foreach (SqlTransfert sqlTransfert in dicTransfert.Data.Values)
            {
                // Negative results are clamped to 0 so a transfer that saves salary does not lower
                // the team's reported costs.
                transfertCost += Math.Max(0, GetOneTransferCost(dicContract, sqlTransfert, sqlHandler));
            }

            return transfertCost;
        }

        /// <summary>
        /// One pay period's share of the annual salary, truncated: 2,700,000 / 27 = 100,000.
        /// </summary>
        private int PayPlayer(SqlContract sqlContract)
        {
            double toPay = 1d/_N_DAY_YEAR;
            // AnnualSalary must have a value, because the nullable product is unwrapped.
            int amount = (int)((double?) sqlContract.AnnualSalary*toPay).Value;
            return amount;
        }

        /// <summary>
        /// Deducts one pay period for every active contract of the team and saves the budget once.
        /// Returns the update's status.
        /// </summary>
        private bool PayTeam(SqlBudget sqlBudget, SqlHandler sqlHandler)
        {
            // A team with no budget row is skipped and counts as success.
            if (sqlBudget == null)
                return true;
            SqlDictionaryContract dicContract = SqlQuery.Select<SqlTableContract, SqlDictionaryContract>(
                new SqlFilterContract { IdTeam = sqlBudget.IdTeam, IsOffer = false }, sqlHandler);
            SqlDictionaryPlayer dicPlayer = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(
                new SqlFilterPlayer { IdTeam = sqlBudget.IdTeam }, sqlHandler);

            // Only contracts with IsOffer false are loaded, so open offers are never paid.
            foreach (SqlContract sqlContract in dicContract.Data.Values)
            {
                int toPay = PayPlayer(sqlContract);

                // Contracts whose player is not in the team's player list are not paid.
                if (dicPlayer.Data.ContainsKey((ulong) sqlContract.IdPlayer))
                {
                    if (sqlBudget != null)
                    {
                        var player = dicPlayer.Data[(ulong)sqlContract.IdPlayer];
                        if (player.Titular == 1)
                            sqlBudget.PaidWagesTitular -= toPay;
                        else
                            sqlBudget.PaidWagesDevelopment -= toPay;
                    }
                }
            }

            // Saved after all deductions, so a team is charged for the whole period in one write.
            StatusInfo statusInfo = SqlQuery.Update<SqlTableBudget>(sqlBudget, sqlHandler);
            return statusInfo.Status;
        }

        /// <summary>
        /// Pays one period to every team of a league in one world. Budgets are loaded for the whole
        /// world and matched to each team by id.
        /// </summary>
        public bool PayLeague(ulong idWorld, TypeLeague typeLeague, SqlHandler sqlHandler)
        {
            // Récupération des équipes
            SqlDictionaryTeam sqlDictionaryTeam =
                SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(
                    new SqlFilterTeam { IdWorld = idWorld, League = typeLeague }, sqlHandler);
            // Récupération des budgets
            SqlDictionaryBudget sqlDictionaryBudget =
                SqlQuery.Select<SqlTableBudget, SqlDictionaryBudget>(new SqlFilterBudget { IdWorld = idWorld },
                                                                     sqlHandler);

            foreach (SqlTeam sqlTeam in sqlDictionaryTeam.Data.Values)
            {
                // Teams with no matching budget get null here, which PayTeam treats as nothing to
                // pay.
                SqlBudget sqlBudget = sqlDictionaryBudget.Data.Values.FirstOrDefault(item => item.IdTeam == (uint)sqlTeam.Id);
                // The first failed save stops the run and returns false; teams already paid keep
                // their saved deductions.
                if (PayTeam(sqlBudget, sqlHandler) == false)
                    return false;
            }

            return true;
        }
    }
}
