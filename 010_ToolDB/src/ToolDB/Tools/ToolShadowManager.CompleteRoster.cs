/*
 * Fills gaps in one team's roster, one change per call. PlayerTypeOrder builds a priority list of
 * positions from the team's pass/run tendency and coach type. CompleteRoster walks that list and
 * skips positions already filled to their main count. For an under-filled position it tries to
 * sign a free agent, then to promote a bench player via the Titular flag, and, after day 4, a
 * transfer. It returns as soon as a signing or promotion succeeds, and a signing also updates the
 * PlayersAverage collections passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tool;
using Tool.Player;
using Tool.Money;
using Server.Sql.Join;
using Server.Sql.Table;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Filter;

namespace ToolDB.Tools
{
    public partial class ToolShadowManager
    {
        /// <summary>
        /// Returns the positions in the order CompleteRoster should examine them: QB first, then
        /// offensive and defensive positions interleaved by coach type, then K and P. Positions
        /// listed twice, such as G, T, WR, DE, DT, OLB and CB, are examined twice.
        /// </summary>
        private static List<Player_Type> PlayerTypeOrder(SqlTeam sqlTeam, SqlHandler sqlHandler)
        {
            var returnList = new List<Player_Type>();
            // Reads the game plan of the team's attacking playbook, whose PassRun value picks one
            // of three orderings.
            var passRunTendency = SqlQuery.SelectUnique<SqlGamePlanLight, SqlTableGamePlanLight>(new SqlFilterGamePlanLight { IdTeam = (uint)sqlTeam.Id, TypePlaybook = sqlTeam.TypePlaybookAtt }, sqlHandler);
            List<Player_Type> defPos, offPos;
            // PassRun below 48 gives the run-leaning order, above 52 the pass-leaning order, and
            // 48 to 52 inclusive the balanced one. Despite the names, defPos holds the 11
            // offensive positions and offPos the 11 defensive ones.
            if (passRunTendency.PassRun < 48)
            {
                defPos = new List<Player_Type> { Player_Type.QB, Player_Type.HB, Player_Type.G, Player_Type.T, Player_Type.C, Player_Type.TE, Player_Type.WR, Player_Type.G, Player_Type.T, Player_Type.FB, Player_Type.WR };
                offPos = new List<Player_Type> { Player_Type.DE, Player_Type.MLB, Player_Type.CB, Player_Type.DT, Player_Type.OLB, Player_Type.FS, Player_Type.SS, Player_Type.DE, Player_Type.CB, Player_Type.DT, Player_Type.OLB };
            }
            else if (passRunTendency.PassRun > 52)
            {
                defPos = new List<Player_Type> { Player_Type.QB, Player_Type.WR, Player_Type.T, Player_Type.G, Player_Type.C, Player_Type.TE, Player_Type.WR, Player_Type.HB, Player_Type.T, Player_Type.G, Player_Type.FB };
                offPos = new List<Player_Type> { Player_Type.CB, Player_Type.SS, Player_Type.OLB, Player_Type.DT, Player_Type.FS, Player_Type.MLB, Player_Type.DE, Player_Type.CB, Player_Type.OLB, Player_Type.DT, Player_Type.DE };
            }
            else
            {
                defPos = new List<Player_Type> { Player_Type.QB, Player_Type.WR, Player_Type.HB, Player_Type.T, Player_Type.G, Player_Type.C, Player_Type.TE, Player_Type.WR, Player_Type.G, Player_Type.T, Player_Type.FB };
                offPos = new List<Player_Type> { Player_Type.MLB, Player_Type.CB, Player_Type.DE, Player_Type.DT, Player_Type.OLB, Player_Type.FS, Player_Type.SS, Player_Type.CB, Player_Type.DE, Player_Type.DT, Player_Type.OLB };
            }

            // QB is added up front and qbI starts at 1, because defPos[0] is QB in every branch
            // and must not be added twice.
            returnList.Add(Player_Type.QB);

            int qbI = 1, posI = 0;
            switch (sqlTeam.TypeCoach)
            {
                // Offense
                case TypeCoach.Offense:
                    // Takes two offensive entries, then one defensive entry, per round. Rounds 1
                    // to 5 use up the 10 remaining offensive entries plus 5 defensive ones, and
                    // the last 6 defensive entries then come one per round, for 24 entries in all.
                    while (qbI < defPos.Count || posI < offPos.Count)
                    {
                        if (qbI < defPos.Count)
                            returnList.Add(defPos[qbI++]);
                        if (qbI < defPos.Count)
                            returnList.Add(defPos[qbI++]);
                        if (posI < offPos.Count)
                            returnList.Add(offPos[posI++]);
                    }
                    break;
                // Defense
                case TypeCoach.Defense:
                    // Mirrors the offensive case: two defensive entries, then one offensive entry,
                    // per round until both lists are exhausted.
                    while (qbI < defPos.Count || posI < offPos.Count)
                    {
                        if (posI < offPos.Count)
                            returnList.Add(offPos[posI++]);
                        if (posI < offPos.Count)
                            returnList.Add(offPos[posI++]);
                        if (qbI < defPos.Count)
                            returnList.Add(defPos[qbI++]);
                    }
                    break;
                // Offense & Defense
                case TypeCoach.Offense_Defense:
                    // Strict alternation starting with offense; after 10 rounds only the 11th
                    // defensive entry is left.
                    while (qbI < defPos.Count || posI < offPos.Count)
                    {
                        if (qbI < defPos.Count)
                            returnList.Add(defPos[qbI++]);
                        if (posI < offPos.Count)
                            returnList.Add(offPos[posI++]);
                    }
                    break;
                // Defense & Offense
                case TypeCoach.Defense_Offense:
                    while (qbI < defPos.Count || posI < offPos.Count)
                    {
                        if (posI < offPos.Count)
                            returnList.Add(offPos[posI++]);
                        if (qbI < defPos.Count)
                            returnList.Add(defPos[qbI++]);
                    }
                    break;
            };

            // If TypeCoach matches none of the four cases, no loop runs and the list is just QB,
            // K, P.
            returnList.Add(Player_Type.K);
            returnList.Add(Player_Type.P);
            return returnList;
        }

        /// <summary>
        /// Makes at most one roster change per call. It returns Failed if saving a contract fails,
        /// Success after signing a free agent, Replace after promoting a bench player, and
        /// NoPlayerFound otherwise; transfer attempts never change the result.
        /// </summary>
        private static RosterCompleting CompleteRoster(SqlTeam sqlTeam, SqlDictionaryPlayerJoin sqlPlayerTeamDic, PlayersAverage teamAverage, PlayersAverage freeAgentAverage, PlayersAverage allPlayers, SqlInfoCurrent sqlInfoCurrent, SqlHandler sqlHandler)
        {
            // Budget, the team's contracts, budget detail, position order and all transfers are
            // loaded once before the loop. sqlContractDic is extended in memory when a contract is
            // saved.
            var sqlBudget = SqlQuery.SelectUnique<SqlBudget, SqlTableBudget>(new SqlFilterBudget { IdTeam = (uint)sqlTeam.Id }, sqlHandler);
            var sqlContractDic = SqlQuery.Select<SqlTableContract, SqlDictionaryContract>(new SqlFilterContract { IdTeam = sqlTeam.Id }, sqlHandler);
            var detail = Budget.Instance.GetBudgetDetail(sqlContractDic, sqlPlayerTeamDic, sqlTeam.Id, (int)sqlInfoCurrent.Day, sqlHandler);
            var r = Rand.GetNewRandom();
            var posOrder = PlayerTypeOrder(sqlTeam, sqlHandler);
            var sqlTransfertDic = SqlQuery.Select<SqlDictionaryTransfert>(new SqlTableTransfert(), sqlHandler);

            #region Auto-complete and un-complete

            for (int i = 0; i < posOrder.Count; i++)
            {
                var pos = posOrder[i];
                var teamPlayers = teamAverage.GetPlayers(pos);
                var freeAgentPlayers = freeAgentAverage.GetPlayers(pos);
                var allPlayerList = allPlayers.GetPlayers(pos);
                // Positions where the team already has NbMain or more players are skipped
                // entirely.
                if (PlayerTypeAndRosterProperties[pos].NbMain <= teamPlayers.Count) continue;

                int salaryMaxMain = (int)(PlayerTypeAndRosterProperties[pos].SalaryMain * 1.1); // 10 % pour erreur de calcul sur le moyen
                #region Sign free agent

                PlayerAverage freeAgentSelected = null;
                foreach (var freeAgent in freeAgentPlayers)
                {
                    // Stops at the first free agent whose average is not above that of the last
                    // player in the team's list for this position. With no team players at this
                    // position this cutoff does not apply.
                    if (teamPlayers.Count != 0 && freeAgent.average <= teamPlayers[teamPlayers.Count - 1].average)
                        break;

                    bool enoughQuality = true;

                    switch (freeAgent.sqlPlayer.PlayerType)
                    {
                        case Player_Type.QB:
                        case Player_Type.HB:
                        case Player_Type.FB:
                        case Player_Type.TE:
                        case Player_Type.C:
                        case Player_Type.MLB:
                        case Player_Type.FS:
                        case Player_Type.SS:
                            // Quality is the player's index in allPlayerList for this position:
                            // beyond 60 here, or beyond 120 for the second group, fails. An index
                            // of -1 (not found) passes, and types without a case, such as K and P,
                            // always pass.
                            if (allPlayerList.FindIndex(a => a == freeAgent) > 60)
                                enoughQuality = false;
                            break;
                        case Player_Type.WR:
                        case Player_Type.G:
                        case Player_Type.T:
                        case Player_Type.DE:
                        case Player_Type.DT:
                        case Player_Type.OLB:
                        case Player_Type.CB:
                            if (allPlayerList.FindIndex(a => a == freeAgent) > 120)
                                enoughQuality = false;
                            break;
                    }

                    // A failed quality check ends the search for this position, unlike salary,
                    // bonus or budget rejections, which move on to the next free agent.
                    if (!enoughQuality)
                        break;

                    var joinPlayer = freeAgent.sqlPlayer as SqlPlayerJoin;
                    var contract = joinPlayer.GetJoin<SqlContract>();
                    var test = sqlContractDic.DataList.FirstOrDefault(obj => obj.IdPlayer == contract.IdPlayer);

                    // A player the team already holds a contract for is taken as-is, with no new
                    // contract and no budget check.
                    if (test != null)
                    {
                        freeAgentSelected = freeAgent;
                        break;
                    }
                    // Next(5, 21) yields 5 to 20. The coach bonus adds 10 for a coach of the
                    // player's side or 5 for a mixed coach leading with it, giving at most 30.
                    float r100 = r.Next(5, 21);

                    switch (freeAgent.sqlPlayer.PlayerType)
                    {
                        case Player_Type.QB:
                        case Player_Type.HB:
                        case Player_Type.FB:
                        case Player_Type.WR:
                        case Player_Type.TE:
                        case Player_Type.C:
                        case Player_Type.G:
                        case Player_Type.T:
                            if (sqlTeam.TypeCoach == TypeCoach.Offense)
                                r100 += 10;
                            if (sqlTeam.TypeCoach == TypeCoach.Offense_Defense)
                                r100 += 5;
                            break;
                        case Player_Type.DE:
                        case Player_Type.DT:
                        case Player_Type.OLB:
                        case Player_Type.MLB:
                        case Player_Type.CB:
                        case Player_Type.FS:
                        case Player_Type.SS:
                            if (sqlTeam.TypeCoach == TypeCoach.Defense)
                                r100 += 10;
                            if (sqlTeam.TypeCoach == TypeCoach.Defense_Offense)
                                r100 += 5;
                            break;
                    }

                    if (!(contract.AnnualSalary > salaryMaxMain))
                    {
                        // The signing bonus may be at most r100 percent of the annual salary.
                        // Example: salary 1000 and r100 = 12 + 10 = 22 allow a bonus up to 220, so
                        // 230 is rejected.
                        if (!(contract.SigningBonus > contract.AnnualSalary * (r100 / 100)))
                        {
                            var newTeamContract = GetTeamContract(contract, (uint)sqlTeam.Id);

                            // detail was computed before the loop; because the method returns
                            // right after a save, this check never runs again after a signing
                            // within the same call.
                            if (Budget.Instance.IsEnoughBudget(detail, newTeamContract, (int)sqlInfoCurrent.Day))
                            {
                                var bool_sv = Contract.Instance.SaveContract(sqlTeam, sqlBudget, joinPlayer, newTeamContract, sqlInfoCurrent, sqlHandler);

                                // A failed save aborts the whole completion rather than trying the
                                // next free agent.
                                if (!bool_sv.Status)
                                    return RosterCompleting.Failed;

                                sqlContractDic.Add(newTeamContract);
                                freeAgentSelected = freeAgent;
                                break;
                            }
                        }
                    }
                }

                if (freeAgentSelected != null)
                {
                    // Keeps the caller's in-memory averages in step with the saved contract.
                    teamAverage.AddPlayerAverage(freeAgentSelected);
                    freeAgentAverage.RemovePlayer(freeAgentSelected.sqlPlayer);
                    return RosterCompleting.Success;
                }

                #endregion
                // Just move titular in 
                var titularList = teamAverage.GetPlayers(pos).FindAll(pa => pa.sqlPlayer.Titular == 0);
                // For bench players (Titular == 0) at this position, a rank beyond 60 or 120 sets
                // Titular to 1 and saves it. The first successful update returns Replace; if the
                // update fails, the in-memory flag stays 1 and the loop continues.
                bool isChange = false;
                foreach (var playerTitu in titularList)
                {
                    switch (playerTitu.sqlPlayer.PlayerType)
                    {
                        case Player_Type.QB:
                        case Player_Type.HB:
                        case Player_Type.FB:
                        case Player_Type.TE:
                        case Player_Type.C:
                        case Player_Type.MLB:
                        case Player_Type.FS:
                        case Player_Type.SS:
                            if (allPlayerList.FindIndex(a => a == playerTitu) > 60)
                            {
                                playerTitu.sqlPlayer.Titular = 1;
                                if (SqlQuery.Update<SqlTablePlayer>(playerTitu.sqlPlayer, sqlHandler).Status)
                                    isChange = true;
                            }
                            break;
                        case Player_Type.WR:
                        case Player_Type.G:
                        case Player_Type.T:
                        case Player_Type.DE:
                        case Player_Type.DT:
                        case Player_Type.OLB:
                        case Player_Type.CB:
                            if (allPlayerList.FindIndex(a => a == playerTitu) > 120)
                            {
                                playerTitu.sqlPlayer.Titular = 1;
                                if (SqlQuery.Update<SqlTablePlayer>(playerTitu.sqlPlayer, sqlHandler).Status)
                                    isChange = true;
                            }
                            break;
                    }

                    if (isChange)
                        return RosterCompleting.Replace;
                }

                // Both groups get the same threshold of 60; any other type, such as K or P, keeps
                // 0.
                int topGoodEnough = 0;
                switch (pos)
                {
                    case Player_Type.QB:
                    case Player_Type.HB:
                    case Player_Type.FB:
                    case Player_Type.WR:
                    case Player_Type.TE:
                    case Player_Type.C:
                    case Player_Type.G:
                    case Player_Type.T:
                        topGoodEnough = 60;
                        break;
                    case Player_Type.DE:
                    case Player_Type.DT:
                    case Player_Type.OLB:
                    case Player_Type.MLB:
                    case Player_Type.CB:
                    case Player_Type.FS:
                    case Player_Type.SS:
                        topGoodEnough = 60;
                        break;
                }

                // Try Transfert after 4 palyed week
                if ((int?)sqlInfoCurrent.Day > 4 && pos < Player_Type.K)
                {

                    // FindIndex from 0 gives the rank of the team's best listed player at this
                    // position. If that rank is beyond topGoodEnough, a transfer is attempted; -1
                    // (no team player listed) never triggers one. Which positions qualify depends
                    // on how Player_Type orders its values relative to K. The transfer result is
                    // ignored and the loop continues.
                    if (allPlayerList.FindIndex(0, pa => pa.sqlPlayer.IdTeam == sqlTeam.Id) > topGoodEnough)
                        CompleteWithTransfert(pos, allPlayerList, sqlTeam, sqlTransfertDic, sqlInfoCurrent, sqlHandler);
                }
            }
            #endregion


            // Reached when no position produced a signing or a promotion.
            return RosterCompleting.NoPlayerFound;
        }
    }
}
