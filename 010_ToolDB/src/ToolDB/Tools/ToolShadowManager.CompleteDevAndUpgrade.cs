/*
 * Signs free agents to a team, with at most one contract saved per call of either method, walking
 * the player types in the order PlayerTypeOrder returns. CompleteDevRoster fills the first type
 * whose team count is below its wanted count in ToolPlayer.IATypeQuantities. Past a set day it may
 * also call CompleteWithTransfert for types where the team's first entry in the league list sits
 * beyond index 60. UpgradeRoster measures each eligible free agent against the team's current
 * players across every type and saves only the single largest gain, preferring the main candidate
 * over the substitute one. Both methods read the team's budget, its contracts and the transfer
 * table first, and a contract is saved only after Budget.Instance.IsEnoughBudget accepts it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using static Tool.Player.Average;
using Server.Sql;
using Server.Sql.Join;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Tool.Money;
using Tool.Player;
using Tool;

namespace ToolDB.Tools
{
    public partial class ToolShadowManager
    {
        /// <summary>
        /// Returns Success once a single free agent is taken and Failed if saving the contract
        /// fails. It returns NoPlayerFound when the loop ends without a signing, even if transfers
        /// were made along the way. On success, teamAverage and freeAgentAverage are updated in
        /// place, so a later call sees the new roster.
        /// </summary>
        static RosterCompleting CompleteDevRoster(SqlTeam sqlTeam, SqlDictionaryPlayerJoin sqlPlayerTeamDic,
                    PlayersAverage teamAverage, PlayersAverage freeAgentAverage, PlayersAverage allPlayers,
                    SqlInfoCurrent sqlInfoCurrent, SqlHandler sqlHandler)
        {
            // Budget and contracts are read once per call. budgetDetail is the basis for every
            // IsEnoughBudget check below, and sqlBudgetDataContract is kept in step by adding each
            // saved contract.
            SqlBudget sqlBudget = SqlQuery.SelectUnique<SqlBudget, SqlTableBudget>(new SqlFilterBudget() { IdTeam = (uint)sqlTeam.Id }, sqlHandler);
            SqlDictionaryContract sqlBudgetDataContract = SqlQuery.Select<SqlTableContract, SqlDictionaryContract>(new SqlFilterContract() { IdTeam = sqlTeam.Id }, sqlHandler);
            BudgetDetail budgetDetail = Budget.Instance.GetBudgetDetail(sqlBudgetDataContract, sqlPlayerTeamDic, sqlTeam.Id, (int)sqlInfoCurrent.Day, sqlHandler);

            Random random = Rand.GetNewRandom();
            List<Player_Type> playerTypesOrder = PlayerTypeOrder(sqlTeam, sqlHandler);

            // Loaded up front but only passed on to CompleteWithTransfert.
            SqlDictionaryTransfert sqlDictionaryTransfert = SqlQuery.Select<SqlDictionaryTransfert>(new SqlTableTransfert(), sqlHandler);

            for (int i = 0; i < playerTypesOrder.Count; i++)
            {
                Player_Type playerType = playerTypesOrder[i];
                List<PlayerAverage> players = teamAverage.GetPlayers(playerType);// Liste des joueurs du PlayerType, l'équipe
                List<PlayerAverage> freeAgents = freeAgentAverage.GetPlayers(playerType);// Liste des joueurs du PlayerType, les FreeAgent
                List<PlayerAverage> allPlayersByType = allPlayers.GetPlayers(playerType);// Liste des joueurs du PlayerType, les tous les joueurs

                // IATypeQuantities is indexed by the enum's integer value and gives the wanted
                // count for the type. A type already at or over that count goes straight to the
                // transfer check.
                if (ToolPlayer.IATypeQuantities[(int)playerType] > players.Count)// Si on a besoin d'un joueur
                {
                    // The salary ceiling is 10% above the type's substitute salary, truncated to
                    // int; e.g. a SalarySubstitute of 50,000 gives 55,000.
                    int upLimitSalary = (int)(PlayerTypeAndRosterProperties[playerType].SalarySubstitute * 1.1);
                    PlayerAverage catchPlayer = null;
                    // Free agents are taken in the order GetPlayers returns them, and the first
                    // one that passes every check is signed and ends the scan.
                    foreach (PlayerAverage freeAgent in freeAgents)
                    {
                        bool allow = true;
                        switch (freeAgent.sqlPlayer.PlayerType)
                        {
                            case Player_Type.QB:
                            case Player_Type.HB:
                            case Player_Type.FB: // Les position stratégique
                            case Player_Type.TE:
                            case Player_Type.C:
                            case Player_Type.MLB:
                            case Player_Type.FS:
                            case Player_Type.SS:
                                // The agent's index in the league-wide list of the same type
                                // serves as its rank: beyond 60 for these positions, or 120 for
                                // the group below, the agent is rejected. FindIndex returns -1
                                // when the agent is absent, which passes. A type in neither group
                                // is never rejected here.
                                if (allPlayersByType.FindIndex(a => a == freeAgent) > 60)
                                    allow = false;
                                break;
                            case Player_Type.WR:
                            case Player_Type.G:
                            case Player_Type.T:
                            case Player_Type.DE:
                            case Player_Type.DT:
                            case Player_Type.OLB:
                            case Player_Type.CB:// Les position stratégique
                                if (allPlayersByType.FindIndex(a => a == freeAgent) > 120)
                                    allow = false;
                                break;
                        }

                        // A rejected agent stops the whole scan for this type rather than moving
                        // to the next one, so agents after it are not considered.
                        if (!allow)
                            break;

                        SqlPlayerJoin sqlPlayer = freeAgent.sqlPlayer as SqlPlayerJoin;
                        SqlContract freeAgentContract = sqlPlayer.GetJoin<SqlContract>();
                        // If the team already holds a contract for this player, the player counts
                        // as caught without saving anything new, and is still moved into
                        // teamAverage below.
                        if (sqlBudgetDataContract.DataList.FirstOrDefault(obj => obj.IdPlayer == freeAgentContract.IdPlayer) != null) // Le joeur est déjà sous contrat
                        {
                            catchPlayer = freeAgent;
                            break;
                        }
                        float adder = random.Next(5, 21); // Entre 5 et 20%
                        switch (freeAgent.sqlPlayer.PlayerType)
                        {
                            // Forward
                            case Player_Type.WR:
                            case Player_Type.QB:
                            case Player_Type.HB:
                            case Player_Type.G:
                            case Player_Type.T:
                            case Player_Type.FB:
                            case Player_Type.TE:
                            case Player_Type.C:
                                if (sqlTeam.TypeCoach == TypeCoach.Offense)
                                    adder += 10f;
                                if (sqlTeam.TypeCoach == TypeCoach.Offense_Defense)
                                    adder += 5f;
                                break;
                            case Player_Type.DE:
                            case Player_Type.DT:
                            case Player_Type.OLB:
                            case Player_Type.MLB:
                            case Player_Type.FS:
                            case Player_Type.CB:
                            case Player_Type.SS:
                                if (sqlTeam.TypeCoach == TypeCoach.Defense)
                                    adder += 10f;
                                if (sqlTeam.TypeCoach == TypeCoach.Defense_Offense)
                                    adder += 5f;
                                break;

                        }
                        // Worked example: with an Offense coach, a TE and a roll of 12, adder is
                        // 22. With an AnnualSalary of 40,000 the signing bonus may then be at most
                        // 8,800. A higher bonus, or a salary over upLimitSalary, skips to the next
                        // agent.
                        if (freeAgentContract.AnnualSalary > upLimitSalary || freeAgentContract.SigningBonus > freeAgentContract.AnnualSalary * (adder / 100f))
                            continue;

                        // GetTeamContract builds the team's contract from the agent's current one.
                        // That contract is checked against the budget before anything is written.
                        SqlContract teamContract = GetTeamContract(freeAgentContract, (uint)sqlTeam.Id);
                        if (!Budget.Instance.IsEnoughBudget(budgetDetail, teamContract, (int)sqlInfoCurrent.Day))
                            continue;

                        // A failed save aborts the whole pass with Failed instead of trying
                        // another agent.
                        if (!Contract.Instance.SaveContract(sqlTeam, sqlBudget, sqlPlayer, teamContract, sqlInfoCurrent, sqlHandler).Status)
                            return RosterCompleting.Failed;

                        // Added to the in-memory list so the existing-contract check above stays
                        // accurate within this call.
                        sqlBudgetDataContract.Add(teamContract);
                        catchPlayer = freeAgent;// Un joueur est pris
                        break;
                    }
                    // Returning here means at most one player is signed per call, and the
                    // remaining types wait for the next call.
                    if (catchPlayer != null)
                    {
                        teamAverage.AddPlayerAverage(catchPlayer);// On l'ajoute dans notre liste
                        freeAgentAverage.RemovePlayer(catchPlayer.sqlPlayer);// On le supprime des free agent
                        return RosterCompleting.Success;
                    }
                }

                // Both case groups use 60; any other type keeps 0.
                int limitUnderRooster = 0;// Si la ligne est en-dessous de l'équipe, on prend un fretin
                switch (playerType)
                {
                    case Player_Type.WR:
                    case Player_Type.QB:
                    case Player_Type.G:
                    case Player_Type.HB:
                    case Player_Type.T:
                    case Player_Type.FB:
                    case Player_Type.TE:
                    case Player_Type.C:
                        limitUnderRooster = 60;// 3em ou 4em ligne
                        break;
                    case Player_Type.DE:
                    case Player_Type.DT:
                    case Player_Type.OLB:
                    case Player_Type.MLB:
                    case Player_Type.FS:
                    case Player_Type.CB:
                    case Player_Type.SS:
                        limitUnderRooster = 60;// 3em ligne
                        break;
                }
                // The transfer applies only after RegularSeason2Start and only to types whose enum
                // value is below K.
                if (sqlInfoCurrent.Day > TypeDay.RegularSeason2Start && (int)playerType < (int)Player_Type.K) // Si on a pas un joueur fond de calsse pour le calé et qu'on veut complété notre ligne pour cause des blessures qui arrive bcp plus tard
                {
                    // FindIndex from 0 finds this team's first player in the league list of the
                    // type. An index above limitUnderRooster, e.g. 75 against a limit of 60, means
                    // the team has no player in the first 61 entries, so a transfer is attempted.
                    // A team with no player of the type gets -1 and no transfer.
                    if (allPlayersByType.FindIndex(0, a => a.sqlPlayer.IdTeam == sqlTeam.Id) > limitUnderRooster)// Si - de x joueur de cette ligne
                    {
                        CompleteWithTransfert(playerType, allPlayersByType, sqlTeam, sqlDictionaryTransfert, sqlInfoCurrent, sqlHandler);// Transère un fretin de la ligne supérieur en fonction des besoins de l'équipe
                    }
                }
            }
            // Reached when no type produced a signing; transfers made in the loop do not change
            // this result.
            return RosterCompleting.NoPlayerFound;
        }
        /// <summary>
        /// Returns false only when a contract save fails. Otherwise it returns true, whether a
        /// player was signed or a transfer was attempted.
        /// </summary>
        static bool UpgradeRoster(SqlTeam sqlTeam, SqlDictionaryPlayerJoin sqlPlayerTeamDic,
                    PlayersAverage teamAverage, PlayersAverage freeAgentAverage, PlayersAverage allPlayers,
                    SqlInfoCurrent sqlInfoCurrent, SqlHandler sqlHandler)
        {
            SqlBudget sqlBudget = SqlQuery.SelectUnique<SqlBudget, SqlTableBudget>(new SqlFilterBudget() { IdTeam = (uint)sqlTeam.Id }, sqlHandler);
            SqlDictionaryContract sqlBudgetDataContract = SqlQuery.Select<SqlTableContract, SqlDictionaryContract>(new SqlFilterContract() { IdTeam = sqlTeam.Id }, sqlHandler);
            BudgetDetail budgetDetail = Budget.Instance.GetBudgetDetail(sqlBudgetDataContract, sqlPlayerTeamDic, sqlTeam.Id, (int)sqlInfoCurrent.Day, sqlHandler);

            // These hold the best candidates across all types. upgradeMain and upgradeSubstitute
            // hold the gain in average each candidate brings and start at 0, so only a positive
            // improvement is ever kept.
            PlayerAverage catchPlayerMain = null;
            PlayerAverage catchPlayerSubstitute = null;
            SqlContract catchContractMain = null;
            SqlContract catchContractSubstitute = null;
            float upgradeMain = 0;
            float upgradeSubstitute = 0;

            Random random = Rand.GetNewRandom();
            // Types are scanned in this order, but the final choice depends only on the size of
            // the gain, so the order decides only between equal gains.
            List<Player_Type> playerTypesOrder = PlayerTypeOrder(sqlTeam, sqlHandler);

            SqlDictionaryTransfert sqlDictionaryTransfert = SqlQuery.Select<SqlDictionaryTransfert>(new SqlTableTransfert(), sqlHandler);

            for (int i = 0; i < playerTypesOrder.Count; i++)
            {
                Player_Type playerType = playerTypesOrder[i];
                RosterProperties playerTypeRosterProperties = PlayerTypeAndRosterProperties[playerType];
                List<PlayerAverage> players = teamAverage.GetPlayers(playerType);// Liste des joueurs du PlayerType, l'équipe
                List<PlayerAverage> freeAgents = freeAgentAverage.GetPlayers(playerType);// Liste des joueurs du PlayerType, les FreeAgent
                List<PlayerAverage> allPlayersByType = allPlayers.GetPlayers(playerType);// Liste des joueurs du PlayerType, les tous les joueurs

                #region GetPlayerGoodEnough
                // Per-type candidates; a later qualifying agent in the same salary band overwrites
                // an earlier one.
                PlayerAverage catchUpgradeMain = null;
                PlayerAverage catchUpgradeSubstitute = null;
                SqlContract catchUpgradeContractMain = null;
                SqlContract catchUpgradeContractSubstitute = null;
                foreach (PlayerAverage freeAgent in freeAgents)
                {
                    bool allow = true;
                    switch (freeAgent.sqlPlayer.PlayerType)
                    {
                        case Player_Type.QB:
                        case Player_Type.HB:
                        case Player_Type.FB: // Les position stratégique
                        case Player_Type.TE:
                        case Player_Type.C:
                        case Player_Type.MLB:
                        case Player_Type.FS:
                        case Player_Type.SS:
                            if (allPlayersByType.FindIndex(a => a == freeAgent) > 60)
                                allow = false;
                            break;
                        case Player_Type.WR:
                        case Player_Type.G:
                        case Player_Type.T:
                        case Player_Type.DE:
                        case Player_Type.DT:
                        case Player_Type.OLB:
                        case Player_Type.CB:// Les position tratégique
                            if (allPlayersByType.FindIndex(a => a == freeAgent) > 120)
                                allow = false;
                            break;
                    }

                    // As in CompleteDevRoster, a rank rejection ends the scan for this type.
                    if (!allow)
                        break;

                    SqlPlayerJoin sqlPlayer = freeAgent.sqlPlayer as SqlPlayerJoin;
                    SqlContract freeAgentContract = sqlPlayer.GetJoin<SqlContract>();
                    float adder = random.Next(5, 21); // Entre 5 et 20%
                    switch (freeAgent.sqlPlayer.PlayerType)
                    {
                        // Forward
                        case Player_Type.WR:
                        case Player_Type.QB:
                        case Player_Type.HB:
                        case Player_Type.G:
                        case Player_Type.T:
                        case Player_Type.FB:
                        case Player_Type.TE:
                        case Player_Type.C:
                            if (sqlTeam.TypeCoach == TypeCoach.Offense)
                                adder += 10f;
                            if (sqlTeam.TypeCoach == TypeCoach.Offense_Defense)
                                adder += 5f;
                            break;
                        case Player_Type.DE:
                        case Player_Type.DT:
                        case Player_Type.OLB:
                        case Player_Type.MLB:
                        case Player_Type.FS:
                        case Player_Type.CB:
                        case Player_Type.SS:
                            if (sqlTeam.TypeCoach == TypeCoach.Defense)
                                adder += 10f;
                            if (sqlTeam.TypeCoach == TypeCoach.Defense_Offense)
                                adder += 5f;
                            break;
                    }
                    // The ceiling here is 10% above SalaryMain instead of SalarySubstitute. The
                    // bonus rule is the same: at most adder percent of the annual salary.
                    if (freeAgentContract.AnnualSalary <= playerTypeRosterProperties.SalaryMain * 1.1
                        && freeAgentContract.SigningBonus <= freeAgentContract.AnnualSalary * (adder / 100f))
                    {


                        SqlContract teamContract = GetTeamContract(freeAgentContract, (uint)sqlTeam.Id);

                        if (!Budget.Instance.IsEnoughBudget(budgetDetail, teamContract, (int)sqlInfoCurrent.Day))
                            continue;

                        // A salary at or below SalarySubstitute makes the agent a substitute
                        // candidate. A higher salary, up to the main ceiling, makes it a main
                        // candidate.
                        if (freeAgentContract.AnnualSalary <= playerTypeRosterProperties.SalarySubstitute)
                        {
                            catchUpgradeSubstitute = freeAgent;
                            catchUpgradeContractSubstitute = teamContract;
                        }
                        else
                        {
                            catchUpgradeMain = freeAgent;
                            catchUpgradeContractMain = teamContract;
                        }

                        // The scan stops once both bands have a candidate.
                        if (catchUpgradeMain != null && catchUpgradeSubstitute != null)
                            break;
                    }
                }
                if (catchUpgradeMain != null)
                {
                    // The main candidate is compared with the team entry at index NbMain - 1, so
                    // players must hold at least NbMain entries. E.g. a candidate at 78 against 74
                    // gives a gain of 4, kept if it beats the best gain from earlier types.
                    float differenceMain = catchUpgradeMain.average - players[playerTypeRosterProperties.NbMain - 1].average;
                    if (differenceMain > upgradeMain)
                    {
                        catchPlayerMain = catchUpgradeMain;
                        catchContractMain = catchUpgradeContractMain;
                        upgradeMain = differenceMain;
                    }
                }
                if (catchUpgradeSubstitute != null)
                {
                    // The substitute is compared with the entry at index IATypeQuantities - 1, the
                    // last slot of the wanted count, so players must hold that many entries.
                    float differenceSubstitute = catchUpgradeSubstitute.average - players[ToolPlayer.IATypeQuantities[(int)playerType] - 1].average;
                    if (differenceSubstitute > upgradeSubstitute)
                    {
                        catchPlayerSubstitute = catchUpgradeSubstitute;
                        catchContractSubstitute = catchUpgradeContractSubstitute;
                        upgradeSubstitute = differenceSubstitute;
                    }
                }
                #endregion
            }
            // Only one contract is saved: the main candidate wins whenever it has any gain, even
            // if the substitute's gain is larger. With neither, CompleteWithTransfert is called
            // with type 0 and no player list.
            if (upgradeMain != 0)
            {
                if (!Contract.Instance.SaveContract(sqlTeam, sqlBudget, catchPlayerMain.sqlPlayer, catchContractMain, sqlInfoCurrent, sqlHandler).Status)
                    return false;
            }
            else if (upgradeSubstitute != 0)
            {
                if (!Contract.Instance.SaveContract(sqlTeam, sqlBudget, catchPlayerSubstitute.sqlPlayer, catchContractSubstitute, sqlInfoCurrent, sqlHandler).Status)
                    return false;
            }
            else
                CompleteWithTransfert(0, null, sqlTeam, sqlDictionaryTransfert, sqlInfoCurrent, sqlHandler);
            // The PlayersAverage collections are not changed here, unlike in CompleteDevRoster.
            return true;
        }

    }
}
