/*
 * Supplies static helpers that choose teams, price players and set depth charts for teams with no
 * owner, or whose owner's Titular or Roster flag is off. GetShadowTeams picks those teams.
 * GetFreeAgent and GetPlayers load a world's league players into PlayersAverage sets, and
 * GenerateDraftPlayerContract attaches offer contracts to a team's unsigned players.
 * UpdateDepthChart walks a PlayersAverage type by type and fills collections the caller supplies
 * with players to update, players to release and order rows to insert. The contracts built here
 * are marked as offers with a zero guarantee.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Server.Sql;
using Tool.Player;
using Server.Sql.Object;
using Server.Sql.Join;
using Tool.Money;
using static Tool.Player.Average;
using Server.Sql.Filter;
using Server.Sql.Table;
using Tool;

namespace ToolDB.Tools
{
    public partial class ToolShadowManager
    {
        /// <summary>
        /// Builds a new order on every read. Each type from QB to SS but NT is inserted at a random
        /// position among the types already placed. K and P are always appended last, in
        /// that order.
        /// </summary>
        private static List<Player_Type> RandOrderTypePlayer
        {
            get
            {
                List<Player_Type> list = new List<Player_Type>();
                Random rand = Rand.GetNewRandom();
                for (Player_Type i = Player_Type.QB; i <= Player_Type.SS; i++)
                {
                    if (i != Player_Type.NT)
                    {
                        // Next(list.Count) returns 0 while the list is empty, so QB starts at
                        // index 0. After that each type lands at an index below the current count:
                        // with three types placed it goes to 0, 1 or 2.
                        list.Insert(rand.Next(list.Count), i);
                    }
                }
                list.Add(Player_Type.K);
                list.Add(Player_Type.P);
                return list;
            }
        }

        /// <summary>
        /// Copies every contract field except Id into a new contract for the given team, so Id is
        /// left at its default.
        /// </summary>
        private static SqlContract GetTeamContract(SqlContract sqlContract, uint IdTeam)
        {
            SqlContract _sqlContract = new SqlContract()
            {
                IdTeam = IdTeam,
                IdPlayer = sqlContract.IdPlayer,
                StartSeason = sqlContract.StartSeason,
                EndSeason = sqlContract.EndSeason,
                AnnualSalary = sqlContract.AnnualSalary,
                Guarantee = sqlContract.Guarantee,
                SigningBonus = sqlContract.SigningBonus,
                IsOffer = sqlContract.IsOffer,
                IdWorld = sqlContract.IdWorld,
                DateLimit = sqlContract.DateLimit
            };
            return _sqlContract;
        }

        /// <summary>
        /// Loads the league's players whose team id is 0, with their suspension and injury joins.
        /// Each one gets an offer contract derived from its demand, and the set is wrapped in a
        /// PlayersAverage.
        /// </summary>
        private static PlayersAverage GetFreeAgent(UInt64 idWorld, TypeLeague typeLeague, uint season, SqlHandler sqlHandler)
        {
            // Generate List of SqlPlayer
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            sqlTablePlayerJoin.AddJoin<SqlJoinPlayerSuspension>(new SqlJoinPlayerSuspension());
            sqlTablePlayerJoin.AddJoin<SqlJoinPlayerInjury>(new SqlJoinPlayerInjury());


            SqlFilterPlayerJoin sqlFilterPlayerJoin = new SqlFilterPlayerJoin();
            sqlFilterPlayerJoin.IdWorld = (UInt32)idWorld;
            sqlFilterPlayerJoin.League = typeLeague;
            sqlFilterPlayerJoin.IdTeam = 0;
            sqlFilterPlayerJoin.SuspensionNotNull = false;
            sqlFilterPlayerJoin.InjuryNotNull = false;

            SqlDictionaryPlayerJoin sqlDictionaryPlayer = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilterPlayerJoin, sqlHandler);

            List<SqlPlayer> sqlPlayersAll = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(
                new SqlFilterPlayer()
                {
                    IdWorld = (UInt32)idWorld,
                    League = typeLeague
                },
                sqlHandler).DataList;

            // Players with a nonzero or null team id form the comparison set for contract demands;
            // a team id of 0 matches the free agents selected by the join filter above.
            List<SqlPlayer> sqlPlayersContract = sqlPlayersAll.Where(obj => obj.IdTeam != 0 || obj.IdTeam == null).ToList();

            foreach (SqlPlayerJoin sqlPlayerFreeAgent in sqlDictionaryPlayer.DataList)
            {
                // Get contract demand
                SqlContract contract = Tool.Money.Contract.Instance.GetContractDemand(sqlPlayersContract, (SqlPlayer)sqlPlayerFreeAgent, season, 0, null, sqlHandler);
                // The demand becomes an offer: the signing bonus rises by one
                // CONTRACT_OFFER_STEP_BONUS, the guarantee is zeroed, and the contract is tied to
                // this world and player.
                contract.SigningBonus = contract.SigningBonus + CONTRACT_OFFER_STEP_BONUS;
                contract.IdWorld = idWorld;
                contract.IdPlayer = sqlPlayerFreeAgent.Id;
                contract.Guarantee = 0;
                contract.IsOffer = true;
                // Attaching the contract as a join lets later steps read it from the player
                // through GetJoin<SqlContract>.
                sqlPlayerFreeAgent.AddJoin(contract);
            }

            return new PlayersAverage(sqlDictionaryPlayer.DataList);
        }

        /// <summary>
        /// Unlike GetFreeAgent, no team filter or joins are applied here, so players on teams and
        /// free agents come back together as plain SqlPlayer rows.
        /// </summary>
        private static PlayersAverage GetPlayers(UInt64 idWorld, TypeLeague typeLeague, uint season, SqlHandler sqlHandler)
        {
            new SqlTablePlayer();
            List<SqlPlayer> sqlPlayers = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(
                new SqlFilterPlayer()
                {
                    IdWorld = (UInt32)idWorld,
                    League = typeLeague
                },
                sqlHandler).DataList;
            return new PlayersAverage(sqlPlayers, null);
        }

        private static SqlDictionaryTeam GetShadowTeams(UInt64 idWorld, TypeLeague typeLeague, SqlHandler sqlHandler, bool titular)
        {
            SqlFilterTeam sqlFilterTeam = new SqlFilterTeam();
            sqlFilterTeam.IdWorld = idWorld;
            sqlFilterTeam.League = typeLeague;
            sqlFilterTeam.IdOwner = 0;
            SqlDictionaryTeam sqlTeams = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(sqlFilterTeam, sqlHandler);

            SqlDictionaryManager sqlDictionaryManager = SqlQuery.Select<SqlTableManager, SqlDictionaryManager>(sqlHandler);

            // If either query failed, the method returns null instead of an empty dictionary, so
            // callers have to check for null.
            if (!sqlTeams.StatusInfoValue.Status || !sqlDictionaryManager.StatusInfoValue.Status)
            {
                return null;
            }

            SqlDictionaryTeam returnSqlDictionaryTeam = new SqlDictionaryTeam();
            foreach (SqlTeam sqlTeam in sqlTeams.DataList)
            {
                // && binds tighter than ||, so a team is kept when it has no owner, when titular
                // is true and its manager's Titular flag is false, or when titular is false and
                // its manager's Roster flag is false. The zero test comes first, so the manager
                // lookup runs only for owned teams.
                if (sqlTeam.IdOwner == 0
                    || titular && !sqlDictionaryManager.Data[sqlTeam.IdOwner.Value].Titular.Value
                    || !titular && !sqlDictionaryManager.Data[sqlTeam.IdOwner.Value].Roster.Value)
                {
                    returnSqlDictionaryTeam.Add(sqlTeam);
                }
            }

            return returnSqlDictionaryTeam;
        }

        private static List<SqlPlayerJoin> GenerateDraftPlayerContract(List<SqlPlayerJoin> teamPlayers, SqlTeam sqlTeam, uint season, SqlHandler sqlHandler)
        {
            // Unsigned players are the ones given contracts. The same objects are returned, now
            // each carrying a contract join.
            List<SqlPlayerJoin> sqlDraftRookie = teamPlayers.Where(sqlPlayer => !sqlPlayer.Signed.Value).ToList();
            // Get MaxId
            ulong maxIdContractUsed = teamPlayers.Where(sqlPlayer => sqlPlayer.GetJoin<SqlContract>() != null).Max(sqlPlayer => sqlPlayer.GetJoin<SqlContract>().Id);

            foreach (SqlPlayerJoin sqlPlayer in sqlDraftRookie)
            {
                // Unlike the free-agent path, no comparison list is passed here, but the team id
                // is.
                SqlContract contract = Tool.Money.Contract.Instance.GetContractDemand<SqlPlayer>(null, (SqlPlayer)sqlPlayer, season, sqlTeam.Id, null, sqlHandler);
                contract.Id = ++maxIdContractUsed;
                contract.IdWorld = sqlTeam.IdWorld;
                contract.IdTeam = (UInt32)sqlTeam.Id;
                contract.IdPlayer = sqlPlayer.Id;
                contract.Guarantee = 0;
                contract.IsOffer = true;
                sqlPlayer.AddJoin(contract);
            }
            return sqlDraftRookie;
        }

        private static void UpdateDepthChart(SqlDictionaryPlayerJoin sqlPlayerToUpdate, List<SqlPlayerJoin> sqlPlayerToFire, SqlDictionaryInfoPlayerOrder sqlInfoPlayerOrderToInsert, PlayersAverage playersAverage, SqlHandler sqlHandler)
        {
            // Every type from QB to P is processed, including NT. Within a type, players are taken
            // in the order GetPlayers returns them.
            for (Player_Type i = Player_Type.QB; i <= Player_Type.P; i++)
            {
                List<PlayerAverage> list = playersAverage.GetPlayers(i);
                int k = 0;
                for (int j = 0; j < list.Count; j++)
                {
                    // The cast yields null unless the player is a SqlPlayerJoin, and the next line
                    // would then fail. The PlayersAverage must therefore be built from joined
                    // players.
                    SqlPlayerJoin sqlPlayerJoin = (object)list[j].sqlPlayer as SqlPlayerJoin;
                    SqlInfoPlayerOrder sqlInfoPlayerOrder = null;
                    SqlPlayerInjury sqlPlayerInjury = sqlPlayerJoin.GetJoin<SqlPlayerInjury>();

                    // k counts the starters placed so far, and j is the position in the list.
                    // While k is under the type's quota, ineligible players are skipped without
                    // any change. Once the quota is met, the remaining players are demoted or
                    // released. Example with a quota of 2, an IATypeQuantities value of 4 and six
                    // players where the first is injured: j 1 and 2 start with Numbers 2 and 3, j
                    // 3 loses Titular, and j 4 and 5 are released.
                    if (k < TypeQuantities[(int)i])
                    {
                        if (!(sqlPlayerInjury != null && sqlPlayerInjury.TimeOff.Value)
                            && sqlPlayerJoin.GetJoin<SqlPlayerSuspension>() == null 
                            && sqlPlayerJoin.RefuseToPlay == false)
                        {
                            if (sqlPlayerJoin.Titular == 0)
                            {
                                sqlPlayerJoin.Titular = 1;
                                sqlPlayerToUpdate.Add(sqlPlayerJoin);
                            }
                            if (sqlInfoPlayerOrder == null)
                            {
                                sqlInfoPlayerOrder = new SqlInfoPlayerOrder();
                                sqlInfoPlayerOrder.IdTeam = sqlPlayerJoin.IdTeam;
                                sqlInfoPlayerOrder.IdPlayer = sqlPlayerJoin.Id;
                                sqlInfoPlayerOrder.IdPlayerType = (UInt32)sqlPlayerJoin.IdPlayerType.Value;
                                // Number is the list position plus one, not k, so skipped players
                                // leave gaps in the numbering. The Id is the count of rows queued
                                // so far, which gives 0, 1, 2 in insertion order.
                                sqlInfoPlayerOrder.Number = j + 1;
                                sqlInfoPlayerOrder.Id = (ulong)sqlInfoPlayerOrderToInsert.Data.Count;
                                sqlInfoPlayerOrderToInsert.Add(sqlInfoPlayerOrder);
                            }
                            else if (sqlInfoPlayerOrder.Number != j + 1)
                            {
                                sqlInfoPlayerOrder.Number = j + 1;
                                sqlInfoPlayerOrderToInsert.Add(sqlInfoPlayerOrder);
                            }
                            k++;
                        }
                    }
                    else
                    {
                        // Past the quota, the release test compares j with IATypeQuantities rather
                        // than k, so release depends on list rank alone.
                        if (j >= ToolPlayer.IATypeQuantities[(int)i])
                        {
                            sqlPlayerToFire.Add(sqlPlayerJoin);
                        }
                        else if (sqlPlayerJoin.Titular == 1)
                        {
                            sqlPlayerJoin.Titular = 0;
                            sqlPlayerToUpdate.Add(sqlPlayerJoin);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new dictionary on every read, so changes to it are not kept. NT has all
        /// four values at zero.
        /// </summary>
        private static Dictionary<Player_Type, Tool.Player.Average.RosterProperties> PlayerTypeAndRosterProperties
        {
            get
            {
                // Entries go in through Add, so a repeated key would throw ArgumentException; each
                // type listed here appears once.
                Dictionary<Player_Type, Tool.Player.Average.RosterProperties> dictionary = new Dictionary<Player_Type, Tool.Player.Average.RosterProperties>();
                dictionary.Add(Player_Type.QB, new RosterProperties(2, 1, 8500000, 1000000));
                dictionary.Add(Player_Type.HB, new RosterProperties(2, 3, 5000000, 1000000));
                dictionary.Add(Player_Type.FB, new RosterProperties(1, 0, 1000000, 0));
                dictionary.Add(Player_Type.WR, new RosterProperties(2, 4, 4000000, 1000000));
                dictionary.Add(Player_Type.TE, new RosterProperties(1, 2, 3000000, 1000000));
                dictionary.Add(Player_Type.C, new RosterProperties(1, 1, 2000000, 1000000));
                dictionary.Add(Player_Type.G, new RosterProperties(2, 2, 3000000, 1000000));
                dictionary.Add(Player_Type.T, new RosterProperties(2, 1, 4000000, 1000000));
                dictionary.Add(Player_Type.DT, new RosterProperties(2, 2, 3000000, 2000000));
                dictionary.Add(Player_Type.NT, new RosterProperties(0, 0, 0, 0));
                dictionary.Add(Player_Type.DE, new RosterProperties(2, 2, 3000000, 1000000));
                dictionary.Add(Player_Type.OLB, new RosterProperties(3, 1, 3000000, 1000000));
                dictionary.Add(Player_Type.MLB, new RosterProperties(3, 0, 3000000, 0));
                dictionary.Add(Player_Type.CB, new RosterProperties(2, 3, 3000000, 1000000));
                dictionary.Add(Player_Type.FS, new RosterProperties(1, 1, 2000000, 1000000));
                dictionary.Add(Player_Type.SS, new RosterProperties(1, 1, 2000000, 1000000));
                dictionary.Add(Player_Type.K, new RosterProperties(1, 0, 1000000, 0));
                dictionary.Add(Player_Type.P, new RosterProperties(1, 0, 1000000, 0));
                return dictionary;
            }
        }
    }
}
