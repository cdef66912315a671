/*
 * Runs three yearly roster jobs for the shadow teams of one world and league, each starting from
 * GetShadowTeams and returning false as soon as that lookup or any save fails. RenewContract
 * re-signs players whose contracts ended last season, cheapest first, while the budget allows.
 * AnnualTeamCleaning cuts surplus players per position and then more until salary cap and budget
 * fit, and also saves draft contracts and depth charts. CompleteAndUpgradeRoster gives each team a
 * status code and works through the teams in shuffled rounds. Those rounds share free-agent and
 * player pools until no team needs more work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Filter;
using Server.Sql.Join;
using Tool;
using Tool.Money;
using Tool.Player;
using static Tool.Player.Average;

namespace ToolDB.Tools
{
    public partial class ToolShadowManager
    {
        /// <summary>
        /// Writes are made team by team, so a failure after the first team returns false with
        /// earlier contracts already saved.
        /// </summary>
        public static bool RenewContract(ulong idWorld, uint season, TypeLeague typeLeague, TypeDay day, SqlHandler sqlHandler)
        {
            SqlDictionaryTeam shadowTeams = GetShadowTeams(idWorld, typeLeague, sqlHandler, false);

            if (shadowTeams == null)
                return false;

            // Loaded once and passed to every SaveContract call for all teams.
            SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilterInfoCurrent { IdWorld = idWorld }, sqlHandler);

            SqlBudget sqlBudget;
            SqlTablePlayerJoin sqlTablePlayerJoin;
            SqlDictionaryPlayerJoin sqlDictionaryPlayerJoin;
            SqlDictionaryPlayer sqlDictionaryPlayer;
            List<SqlPlayerJoin> listSqlPlayerJoinToSign;
            List<SqlPlayerJoin> list;
            SqlDictionaryContract sqlDictionaryContract;
            List<SqlContract> list2;
            SqlContract sqlContract;
            SqlContract sqlContract2;
            BudgetDetail budgetDetail;
            SqlFilterPlayerJoin sqlFilterPlayerJoin;

            foreach (SqlTeam item in shadowTeams.DataList)
            {
                // The budget row is read once per team and reused for each contract saved for that
                // team.
                sqlBudget = SqlQuery.SelectUnique<SqlBudget, SqlTableBudget>(new SqlFilterBudget() { IdTeam = (uint)item.Id }, sqlHandler);
                sqlTablePlayerJoin = new SqlTablePlayerJoin();
                // Joining contracts lets the filters below read each player's current contract
                // through GetJoin without another query.
                sqlTablePlayerJoin.AddJoin<SqlJoinContract>(new SqlJoinContract(true));
                sqlFilterPlayerJoin = new SqlFilterPlayerJoin();
                sqlFilterPlayerJoin.IdTeam = item.Id;
                sqlDictionaryPlayerJoin = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilterPlayerJoin, sqlHandler);
                sqlDictionaryPlayer = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(new SqlFilterPlayer { IdTeam = item.Id }, sqlHandler);

                // A player is up for renewal when Year has a value no greater than 5 and the
                // contract ended exactly last season. For example, with season 10 only contracts
                // with EndSeason 9 qualify. A null Year makes the lifted comparison false.
                listSqlPlayerJoinToSign = sqlDictionaryPlayerJoin.DataList.Where(delegate (SqlPlayerJoin sqlPlayer)
                {
                    byte? year = sqlPlayer.Year;
                    return (year <= (byte)5) && year.HasValue && sqlPlayer.GetJoin<SqlContract>() != null && sqlPlayer.GetJoin<SqlContract>().EndSeason == season - 1 && year.HasValue;
                }).ToList();

                // Contracts that run past last season are still binding and form the starting
                // commitments the budget checks below measure against.
                list = sqlDictionaryPlayerJoin.DataList.Where(delegate (SqlPlayerJoin sqlPlayer)
                {
                    return sqlPlayer.GetJoin<SqlContract>() != null && sqlPlayer.GetJoin<SqlContract>().EndSeason > season - 1;
                }).ToList();

                sqlDictionaryContract = new SqlDictionaryContract();

                list2 = new List<SqlContract>();

                foreach (SqlPlayerJoin item2 in list)
                    sqlDictionaryContract.Add(item2.GetJoin<SqlContract>());

                foreach (SqlPlayerJoin item3 in listSqlPlayerJoinToSign)
                {
                    sqlContract = null;

                    // The current contract is looked up only for signed players; for others
                    // GetContractDemand receives null.
                    if (item3.Signed.GetValueOrDefault() && item3.Signed.HasValue)
                    {
                        SqlFilterContract sqlFilter = new SqlFilterContract();
                        sqlFilter.IdPlayer = item3.Id;
                        sqlFilter.IdTeam = item3.IdTeam;
                        sqlFilter.IdWorld = idWorld;
                        sqlContract = SqlQuery.SelectUnique<SqlContract, SqlTableContract>(sqlFilter, sqlHandler);
                    }

                    // The demand is then forced onto this team and player, with no guarantee, and
                    // marked as a real contract rather than an offer.
                    sqlContract2 = Contract.Instance.GetContractDemand<SqlPlayer>(null, item3, season, item.Id, sqlContract, sqlHandler);
                    sqlContract2.IdWorld = item.IdWorld;
                    sqlContract2.IdTeam = (uint)item.Id;
                    sqlContract2.IdPlayer = item3.Id;
                    sqlContract2.Guarantee = 0;
                    sqlContract2.IsOffer = false;
                    list2.Add(sqlContract2);
                }

                // Sorting by AnnualSalary ascending tries the cheapest renewals first, so more
                // players can fit before the budget runs out.
                list2 = list2.OrderBy((SqlContract obj) => obj.AnnualSalary).ToList();

                foreach (SqlContract item4 in list2)
                {
                    // Budget detail is recomputed on every pass because sqlDictionaryContract
                    // grows with each accepted renewal; a renewal that does not fit is skipped and
                    // the next, dearer one is still checked.
                    budgetDetail = Budget.Instance.GetBudgetDetail(sqlDictionaryContract, sqlDictionaryPlayer, item.Id, (int)day, sqlHandler);

                    if (Budget.Instance.IsEnoughBudget(budgetDetail, item4, (int)day))
                    {
                        if (!Contract.Instance.SaveContract(item, sqlBudget, (SqlPlayer)sqlDictionaryPlayerJoin.Data[item4.IdPlayer.Value], item4, sqlInfoCurrent, sqlHandler).Status)
                            return false;

                        // Adding the saved contract makes the next budget check count it.
                        sqlDictionaryContract.Add(item4);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Cuts are saved per team inside the loop. Depth-chart player updates and the player-order
        /// insert happen once after all teams, so a failure midway leaves the earlier teams' fires
        /// and contract saves in place.
        /// </summary>
        public static bool AnnualTeamCleaning(ulong idWorld, uint season, TypeLeague typeLeague, TypeDay day, SqlHandler sqlHandler)
        {
            SqlDictionaryTeam shadowTeams = GetShadowTeams(idWorld, typeLeague, sqlHandler, false);

            if (shadowTeams == null)
                return false;

            SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilterInfoCurrent { IdWorld = idWorld }, sqlHandler);

            // These two collections are shared across all teams and handed to UpdateDepthChart.
            // Nothing in this method adds to them, so after the loop they hold only what that call
            // put in.
            SqlDictionaryInfoPlayerOrder sqlDictionaryInfoPlayerOrder = new SqlDictionaryInfoPlayerOrder();
            SqlDictionaryPlayerJoin sqlDictionaryPlayer = new SqlDictionaryPlayerJoin();

            SqlBudget sqlBudget;
            List<SqlPlayerJoin> listSqlPlayerToCut;
            SqlDictionaryContract sqlDictionaryContract;
            SqlTablePlayerJoin sqlTablePlayerJoin;
            SqlDictionaryPlayerJoin sqlDictionaryPlayerJoin;
            List<SqlPlayerJoin> list;
            PlayersAverage playersAverage;
            Player_Type key;
            List<PlayerAverage> list2;
            bool flag;
            int num2;
            BudgetDetail budgetDetail;
            PlayerAverage playerAverage;
            SqlContract contractToDelete;

            foreach (SqlTeam item in shadowTeams.DataList)
            {
                sqlBudget = SqlQuery.SelectUnique<SqlBudget, SqlTableBudget>(new SqlFilterBudget { IdTeam = (uint)item.Id }, sqlHandler);

                listSqlPlayerToCut = new List<SqlPlayerJoin>();
                sqlDictionaryContract = new SqlDictionaryContract();

                sqlTablePlayerJoin = new SqlTablePlayerJoin();
                sqlTablePlayerJoin.AddJoin<SqlJoinContract>(new SqlJoinContract(true));
                sqlDictionaryPlayerJoin = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, new SqlFilterPlayerJoin { IdTeam = item.Id }, sqlHandler);

                // After Wednesday a team whose players are all signed is skipped completely,
                // including draft contracts and depth-chart updates.
                if (day > TypeDay.Wednesday && sqlDictionaryPlayerJoin.DataList.Count((SqlPlayerJoin obj) => !obj.Signed.Value) == 0)
                    continue;

                list = GenerateDraftPlayerContract(sqlDictionaryPlayerJoin.DataList, item, season, sqlHandler);
                playersAverage = new PlayersAverage(sqlDictionaryPlayerJoin.DataList);

                for (key = Player_Type.QB; key <= Player_Type.P; key++)
                {
                    list2 = playersAverage.GetPlayers(key);
                    // Within each position players are ordered by salaryRatio ascending, so the
                    // cut below falls on those at the end of the list.
                    list2 = list2.OrderBy((PlayerAverage p) => p.salaryRatio).ToList();

                    // Only positions holding more than TypeQuantities players lose anyone. The
                    // first TypeQuantities in the sorted order are always kept.
                    if (list2.Count > TypeQuantities[(int)key])
                    {
                        flag = false;
                        num2 = 0;

                        // Beyond the base quota, up to IATypeQuantities minus TypeQuantities
                        // further players are spared, and every later one is cut. For example,
                        // with quotas 3 and 5 and 7 players, indices 3 and 4 are kept and indices
                        // 5 and 6 are cut. If the difference is zero or negative, everyone from
                        // index 3 on is cut.
                        for (int i = TypeQuantities[(int)key]; i < list2.Count; i++)
                        {
                            if (!flag && ToolPlayer.IATypeQuantities[(int)key] - TypeQuantities[(int)key] > 0)
                            {
                                num2++;

                                if (num2 >= ToolPlayer.IATypeQuantities[(int)key] - TypeQuantities[(int)key])
                                    flag = true;
                            }
                            else
                            {
                                listSqlPlayerToCut.Add(list2[i].sqlPlayer as SqlPlayerJoin);
                            }
                        }
                    }
                }

                // Cut players are removed from the averages so the budget loop below cannot pick
                // them a second time.
                playersAverage.RemovePlayers(listSqlPlayerToCut);

                foreach (SqlPlayerJoin item2 in sqlDictionaryPlayerJoin.DataList)
                {
                    if (!listSqlPlayerToCut.Contains(item2))
                        sqlDictionaryContract.Add(item2.GetJoin<SqlContract>());
                }

                // The budget is measured against the contracts of the kept players only.
                budgetDetail = Budget.Instance.GetBudgetDetail(sqlDictionaryContract, sqlDictionaryPlayerJoin, item.Id, (int)day, sqlHandler);

                // Players with the worst average ratio are cut one at a time, with the budget
                // recomputed after each, until the annual total is within SalaryCapMax and cost is
                // within TeamBudget.
                while (budgetDetail.Annual > budgetDetail.SalaryCapMax || budgetDetail.Cost > budgetDetail.TeamBudget)
                {
                    playerAverage = playersAverage.GetWorstAverageRatio();
                    playersAverage.RemovePlayer(playerAverage.sqlPlayer);
                    listSqlPlayerToCut.Add(playerAverage.sqlPlayer as SqlPlayerJoin);
                    sqlDictionaryContract.Remove((playerAverage.sqlPlayer as SqlPlayerJoin).GetJoin<SqlContract>());
                    budgetDetail = Budget.Instance.GetBudgetDetail(sqlDictionaryContract, sqlDictionaryPlayerJoin, item.Id, (int)day, sqlHandler);
                }

                foreach (SqlPlayerJoin item3 in listSqlPlayerToCut)
                {
                    // The contract is passed to Fire only for signed players; unsigned ones are
                    // fired with null.
                    if (!PlayerOp.Fire(item, sqlBudget, item3, item3.Signed.Value ? item3.GetJoin<SqlContract>() : null, sqlHandler).Status)
                        return false;
                }

                // Draft contracts from GenerateDraftPlayerContract are saved only for players
                // whose IdTeam is non-zero. Each has Id reset to 0 and IsOffer cleared before
                // saving.
                foreach (SqlPlayerJoin item4 in list)
                {
                    if (item4.IdTeam != 0)
                    {
                        contractToDelete = item4.GetJoin<SqlContract>();

                        contractToDelete.Id = 0L;
                        contractToDelete.IsOffer = false;

                        if (!Contract.Instance.SaveContract(item, sqlBudget, item4, contractToDelete, sqlInfoCurrent, sqlHandler).Status)
                            return false;
                    }
                }

                // Players are re-read after the fires and saves, keeping only signed ones who do
                // not refuse to play and have no injury or suspension join. The depth chart is
                // therefore rebuilt from who is actually available.
                PlayersAverage updatedPlayersAverage = new PlayersAverage(SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, new SqlFilterPlayerJoin
                {
                    IdTeam = item.Id,
                    Signed = true
                }, sqlHandler).DataList.Where((SqlPlayerJoin obj) => !obj.RefuseToPlay.Value && obj.GetJoin<SqlPlayerInjury>() == null && obj.GetJoin<SqlPlayerSuspension>() == null).ToList());

                UpdateDepthChart(sqlDictionaryPlayer, listSqlPlayerToCut, sqlDictionaryInfoPlayerOrder, updatedPlayersAverage, sqlHandler);
            }

            // A player whose Titular holds 0 first goes through LeaveTitular, and then every
            // collected player is written back.
            foreach (SqlPlayer item5 in sqlDictionaryPlayer.DataList)
            {
                if (item5.Titular.GetValueOrDefault() == 0 && item5.Titular.HasValue && !PlayerOp.LeaveTitular(item5, sqlHandler).Status)
                    return false;

                if (!SqlQuery.Update<SqlTablePlayer>(item5, sqlHandler).Status)
                    return false;
            }

            if (!SqlQuery.Insert<SqlTableInfoPlayerOrder, SqlInfoPlayerOrder>(sqlDictionaryInfoPlayerOrder, sqlHandler).Status)
                return false;

            return true;
        }

        /// <summary>
        /// Each team gets a status: 1 means fill missing starters, 2 means fill the development
        /// roster, 3 means upgrade, and 0 means done. Teams act once per round in random order, so
        /// they take turns drawing from the shared freeAgent and players pools.
        /// </summary>
        public static bool CompleteAndUpgradeRoster(ulong idWorld, uint season, TypeLeague typeLeague, TypeDay day, SqlHandler sqlHandler)
        {
            SqlDictionaryTeam shadowTeams = GetShadowTeams(idWorld, typeLeague, sqlHandler, false);

            if (shadowTeams == null)
                return false;

            SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilterInfoCurrent { IdWorld = idWorld }, sqlHandler);

            PlayersAverage players = GetPlayers(idWorld, typeLeague, season, sqlHandler);
            Dictionary<ulong, SqlDictionaryPlayerJoin> dictionary = new Dictionary<ulong, SqlDictionaryPlayerJoin>();
            Dictionary<ulong, PlayersAverage> dictionary2 = new Dictionary<ulong, PlayersAverage>();
            Dictionary<ulong, byte> dictionary3 = new Dictionary<ulong, byte>();
            List<ulong> list = new List<ulong>();
            List<SqlTeam> list2 = new List<SqlTeam>();
            Random random = Rand.GetNewRandom();
            PlayersAverage freeAgent = GetFreeAgent(idWorld, typeLeague, season, sqlHandler);

            // Teams are visited in Id order, but each is inserted at a random position in list2,
            // which sets the first round's order.
            foreach (SqlTeam item in shadowTeams.DataList.OrderBy((SqlTeam t) => t.Id))
            {
                SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
                sqlTablePlayerJoin.AddJoin<SqlJoinContract>(new SqlJoinContract(true));
                SqlDictionaryPlayerJoin sqlDictionaryPlayerJoin = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, new SqlFilterPlayerJoin
                {
                    IdTeam = item.Id,
                    Signed = true
                }, sqlHandler);
                PlayersAverage playersAverage = new PlayersAverage(sqlDictionaryPlayerJoin.DataList);
                list2.Insert(random.Next(list2.Count + 1), item);
                bool flag = true;

                for (Player_Type key = Player_Type.QB; key <= Player_Type.P; key++)
                {
                    // A position is short of starters when fewer players have Titular equal to 1
                    // than NbMain; any such position gives status 1.
                    if (playersAverage.GetPlayers(key).FindAll((PlayerAverage pa) => pa.sqlPlayer.Titular == 1).Count < PlayerTypeAndRosterProperties[key].NbMain)
                    {
                        if (!dictionary3.ContainsKey(item.Id))
                            dictionary3.Add(item.Id, 1);

                        flag = false;
                    }
                }

                for (Player_Type key2 = Player_Type.QB; key2 <= Player_Type.P; key2++)
                {
                    // A position that allows substitutes is short when its count is below NbMain
                    // plus NbSubstitute. The team is then recorded in list even when status 1 was
                    // already set, which lets it move on to stage 2 after its starters are filled.
                    // The break stops at the first short position.
                    if (playersAverage.GetPlayers(key2).Count < PlayerTypeAndRosterProperties[key2].NbMain + PlayerTypeAndRosterProperties[key2].NbSubstitute && PlayerTypeAndRosterProperties[key2].NbSubstitute != 0)
                    {
                        if (!dictionary3.ContainsKey(item.Id))
                            dictionary3.Add(item.Id, 2);

                        list.Add(item.Id);
                        flag = false;
                        break;
                    }
                }

                // A team with no gaps gets an upgrade (3) before Friday and is otherwise done (0).
                if (flag)
                    dictionary3.Add(item.Id, (byte)(day < TypeDay.Friday ? 3 : 0));

                dictionary.Add(item.Id, sqlDictionaryPlayerJoin);
                dictionary2.Add(item.Id, playersAverage);
            }

            // Rounds continue until every team has reached status 0. A team that starts at 0
            // matches no case and is dropped after the first round.
            while (list2.Count > 0)
            {
                List<SqlTeam> list3 = new List<SqlTeam>();

                foreach (SqlTeam item2 in list2)
                {
                    switch (dictionary3[item2.Id])
                    {
                        case 1:
                            
                            // Any result other than those handled here leaves the status at 1, so
                            // the team tries CompleteRoster again next round.
                            switch (CompleteRoster(item2, dictionary[item2.Id], dictionary2[item2.Id], freeAgent, players, sqlInfoCurrent, sqlHandler))
                            {
                                case RosterCompleting.NoPlayerFound:
                                    // When no more starters can be found, a team still needing
                                    // depth moves to stage 2; otherwise it is finished.
                                    if (list.Any((ulong id) => id == item2.Id))
                                    {
                                        dictionary3[item2.Id] = 2;
                                    }
                                    else
                                    {
                                        dictionary3[item2.Id] = 0;
                                    }

                                    break;

                                case RosterCompleting.Replace:
                                    // Replace adds the team to list, so its later NoPlayerFound
                                    // leads to stage 2 even if its roster had no substitute gap at
                                    // the start.
                                    if (!list.Any((ulong id) => id == item2.Id))
                                        list.Add(item2.Id);
                                    break;

                                case RosterCompleting.Failed:
                                    return false;
                            }

                            break;
                        case 2:
                            // As in stage 1, results other than NoPlayerFound and Failed keep the
                            // team at status 2 for another round.
                            switch (CompleteDevRoster(item2, dictionary[item2.Id], dictionary2[item2.Id], freeAgent, players, sqlInfoCurrent, sqlHandler))
                            {
                                case RosterCompleting.NoPlayerFound:
                                    dictionary3[item2.Id] = 0;
                                    break;

                                case RosterCompleting.Failed:
                                    return false;
                            }

                            break;
                        case 3:
                            // The upgrade runs once per team, after which the team is finished.
                            if (!UpgradeRoster(item2, dictionary[item2.Id], dictionary2[item2.Id], freeAgent, players, sqlInfoCurrent, sqlHandler))
                                return false;

                            dictionary3[item2.Id] = 0;
                            break;
                    }

                    // Unfinished teams are placed at random positions in the next round's list, so
                    // the turn order is reshuffled every round.
                    if (dictionary3[item2.Id] != 0)
                        list3.Insert(random.Next(list3.Count + 1), item2);
                }

                list2 = list3;
            }

            return true;
        }
    }
}
