/*
 * Puts a league's AI-run teams through two market steps for one world. First, each team may raise
 * the signing bonus on at most one of its open offers to the world's highest offer bonus plus a
 * fixed step, if a randomized share of the annual salary and the team budget both allow it.
 * Second, it lists rostered players for transfer, each with a draft round and option value.
 * Substitutes are judged by league ranking or by salary against the cheapest starter. Starters are
 * judged against a substitute who could replace them.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Server.Sql;
using Server.Sql.Join;
using Server.Sql.Table;
using Server.Sql.Object;
using Server.Sql.Filter;

using Tool;
using Tool.Money;
using Tool.Player;

using Tool.Enums;


namespace ToolDB.Tools
{
	public partial class ToolShadowManager
    {
        /// <summary>
        /// Returns false when no shadow teams are found or a contract save fails, and true after
        /// every team is processed. A failed save returns at once, so teams handled before it keep
        /// their raised bonuses and inserted transfers.
        /// </summary>
        public static bool UpdateCurrentOffer(ulong idWorld, uint season, TypeLeague typeLeague, TypeDay day, SqlHandler sqlHandler)
        {
            // The last argument is passed as false; how it changes the team selection is decided
            // inside GetShadowTeams.
            SqlDictionaryTeam sqlTeams = ToolShadowManager.GetShadowTeams(idWorld, typeLeague, sqlHandler, false);
            // Players with IdTeam 0 in this league and world. The offer loop looks up each offered
            // player's position here, so every offered player must be in this list, since the Find
            // result is dereferenced directly.
            List<SqlPlayer> lstPlayers = SqlQuery.Select<SqlDictionaryPlayer>(new SqlTablePlayer(), new SqlFilterPlayer()
            {
                IdTeam = 0,
                League = typeLeague,
                IdWorld = (uint)idWorld
            }, sqlHandler).DataList;
            if (sqlTeams == null)
            {
                return false;
            }
            // One random source serves the whole call, drawing a fresh bonus percentage for each
            // offer it checks.
            Random r = Rand.GetNewRandom();
            float increment;
            // The world's current-state row supplies the day for budget calculation and the world
            // id for the transfer queries and inserts.
            SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilterInfoCurrent() { IdWorld = idWorld }, sqlHandler);
            // Every open offer in the world, read once before the team loop and not re-read after
            // a save. The bonus to beat therefore stays the same for all teams in this call.
            SqlDictionaryContract sqlContractsBestBonus = SqlQuery.Select<SqlTableContract, SqlDictionaryContract>(new SqlFilterContract() { IdWorld = idWorld, IsOffer = true }, sqlHandler);
            // The league-wide rankings, read once for every team.
            PlayersAverage players = GetPlayers(idWorld, typeLeague, season, sqlHandler);
            foreach (SqlTeam sqlTeam in sqlTeams.DataList)
            {
                SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
                // Joins each player to a contract, so budget detail sees roster players with their
                // contract data.
                sqlTablePlayerJoin.AddJoin<SqlJoinContract>(new SqlJoinContract(true));
                SqlDictionaryPlayerJoin sqlPlayers = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, new SqlFilterPlayerJoin()
                {
                    IdTeam = sqlTeam.Id
                }, sqlHandler);
                SqlDictionaryContract sqlContracts = SqlQuery.Select<SqlTableContract, SqlDictionaryContract>(new SqlFilterContract()
                {
                    IdTeam = sqlTeam.Id
                }, sqlHandler);
                // The team's budget row, needed only when SaveContract is called.
                SqlBudget sqlBudget = SqlQuery.SelectUnique<SqlBudget, SqlTableBudget>(new SqlFilterBudget()
                {
                    IdTeam = (uint)sqlTeam.Id
                }, sqlHandler);

                // Cost and TeamBudget from this detail decide whether a raised bonus is
                // affordable. It is recomputed after each successful save.
                Tool.Money.BudgetDetail teamBudget = Tool.Money.Budget.Instance.GetBudgetDetail<SqlPlayerJoin>(sqlContracts, sqlPlayers, sqlTeam.Id, (int)sqlInfoCurrent.Day.Value, sqlHandler);
                // Only contracts flagged as offers are candidates for a bonus raise.
                List<SqlContract> sqlListContractsOffer = sqlContracts.DataList.Where(obj => obj.IsOffer.Value == true).ToList();
                foreach (SqlContract sqlContractOffer in sqlListContractsOffer)
                {
                    // The highest signing bonus among all open offers in the world. An offer
                    // already at that maximum is left unchanged.
                    uint oldBonus = sqlContractsBestBonus.DataList.Max(obj => obj.SigningBonus.Value);
                    if (sqlContractOffer.SigningBonus < oldBonus)
                    {
                        // The new bonus is the world maximum plus CONTRACT_OFFER_STEP_BONUS, so a
                        // raised offer always tops the current best.
                        oldBonus = oldBonus + CONTRACT_OFFER_STEP_BONUS;
                        // Next's upper bound is exclusive, so the base percentage is 5 to 20.
                        increment = r.Next(5, 21);
                        // The coach type adds to the percentage by side of the ball. Offensive
                        // positions gain 10 under Defense_Offense and 5 under Offense, and
                        // defensive positions gain 10 under Defense and 5 under Offense_Defense.
                        // Other combinations add nothing, so the largest percentage is 30.
                        switch (lstPlayers.Find(p => (p.Id == sqlContractOffer.IdPlayer)).PlayerType)
                        {
                            case Player_Type.C:
                            case Player_Type.QB:
                            case Player_Type.HB:
                            case Player_Type.FB:
                            case Player_Type.WR:
                            case Player_Type.TE:
                            case Player_Type.G:
                            case Player_Type.T:
                                if (sqlTeam.TypeCoach == TypeCoach.Defense_Offense)
                                {
                                    increment += 10f;
                                }
                                if (sqlTeam.TypeCoach == TypeCoach.Offense)
                                {
                                    increment += 5f;
                                }
                                break;
                            case Player_Type.DE:
                            case Player_Type.DT:
                            case Player_Type.OLB:
                            case Player_Type.MLB:
                            case Player_Type.CB:
                            case Player_Type.FS:
                            case Player_Type.SS:
                                if (sqlTeam.TypeCoach == TypeCoach.Defense)
                                {
                                    increment += 10f;
                                }
                                if (sqlTeam.TypeCoach == TypeCoach.Offense_Defense)
                                {
                                    increment += 5f;
                                }
                                break;
                        }
                        // The new bonus must not exceed that percentage of the annual salary. For
                        // example, with salary 1,000,000 and percentage 15 the cap is 150,000, so
                        // a new bonus of 140,000 passes and 160,000 is skipped.
                        if (!(oldBonus > sqlContractOffer.AnnualSalary * (increment / 100f)))
                        {
                            // Only the extra amount is added to current cost. For example, with
                            // cost 9,900,000, budget 10,000,000, current bonus 50,000 and new
                            // bonus 120,000, the extra 70,000 gives 9,970,000 and the raise is
                            // allowed. A null bonus makes the lifted sum null, and the comparison
                            // is then false.
                            if ((teamBudget.Cost + (sqlContractOffer.SigningBonus == null ? default(long?) : oldBonus - sqlContractOffer.SigningBonus.Value)) <= teamBudget.TeamBudget)
                            {
                                sqlContractOffer.SigningBonus = oldBonus;
                                // SaveContract takes the player row, so the offered player is
                                // reloaded by id.
                                SqlPlayer sqlPlayer = SqlQuery.SelectUnique<SqlPlayer, SqlTablePlayer>(new SqlFilterPlayer()
                                {
                                    Id = sqlContractOffer.IdPlayer
                                }, sqlHandler);
                                if (!Contract.Instance.SaveContract(sqlTeam, sqlBudget, sqlPlayer, sqlContractOffer, sqlInfoCurrent, sqlHandler).Status)
                                {
                                    return false;
                                }
                                // Budget detail is refreshed so it includes the new bonus,
                                // although the break below ends the offer loop.
                                teamBudget = Budget.Instance.GetBudgetDetail<SqlPlayerJoin>(sqlContracts, sqlPlayers, sqlTeam.Id, (int)sqlInfoCurrent.Day, sqlHandler);
                                // At most one offer per team is raised in each call.
                                break;
                            }
                        }
                    }
                }

                // The team's existing non-offer transfer listings in this world, used to avoid
                // listing a player twice.
                SqlDictionaryTransfert sqlTransferts = SqlQuery.Select<SqlDictionaryTransfert>(new SqlTableTransfert(), new SqlFilterTransfert()
                {
                    IdTeam = sqlTeam.Id,
                    IsOffer = false,
                    IdWorld = sqlInfoCurrent.IdWorld
                }, sqlHandler);
                // Every player on the roster is examined, whether starter or substitute.
                foreach (SqlPlayerJoin player in sqlPlayers.DataList)
                {
                    if (!sqlTransferts.DataList.Any(t => t.IdPlayer == player.Id))
                    {
                        // Can be null, for example for a drafted player without a contract, which
                        // the salary checks below take into account.
                        SqlContract sqlContract = SqlQuery.SelectUnique<SqlContract, SqlTableContract>(new SqlFilterContract()
                        {
                            IdPlayer = player.Id,
                            IdTeam = sqlTeam.Id,
                            IdWorld = sqlInfoCurrent.IdWorld
                        }, sqlHandler);
                        // The league ranking for the player's position, best first. A lower index
                        // means a stronger player.
                        List<PlayerAverage> lstPlayer = players.GetPlayers(player.PlayerType);
                        // Substitutes go through the ranking-limit and salary tests. Every other
                        // Titular value, starters included, goes to the replacement test in the
                        // else branch.
                        if (player.Titular == (byte)State.Remplacent)
                        {
                            List<PlayerAverage> lstPlayerLimit = new List<PlayerAverage>();
                            // Only the top 60 ranked players count for single-slot positions and
                            // the top 120 for multi-slot ones. Positions not named here leave the
                            // limit list empty, so those substitutes can only be listed through
                            // the salary test.
                            switch (player.PlayerType)
                            {
                                case Player_Type.C:
                                case Player_Type.MLB:
                                case Player_Type.FS:
                                case Player_Type.FB:
                                case Player_Type.QB:
                                case Player_Type.SS:
                                case Player_Type.TE:
                                case Player_Type.HB:
                                    if (lstPlayer.Count() < 60)
                                    {
                                        lstPlayerLimit = lstPlayer;
                                    }
                                    else
                                    {
                                        lstPlayerLimit = lstPlayer.GetRange(0, 60);
                                    }
                                    break;
                                case Player_Type.T:
                                case Player_Type.G:
                                case Player_Type.DT:
                                case Player_Type.DE:
                                case Player_Type.OLB:
                                case Player_Type.CB:
                                case Player_Type.WR:
                                    if (lstPlayer.Count() < 120)
                                    {
                                        lstPlayerLimit = lstPlayer;
                                    }
                                    else
                                    {
                                        lstPlayerLimit = lstPlayer.GetRange(0, 120);
                                    }
                                    break;
                            }
                            // The cheapest starter contract at this position. Ties keep the first
                            // one found, and it stays null when there is no starter.
                            SqlContract contractTitulaireBest = null;
                            foreach (SqlPlayer loop in sqlPlayers.DataList.Where(t => t.Titular == (byte)State.Starter && t.PlayerType == player.PlayerType).ToList())
                            {
                                SqlContract contractTitulaire = SqlQuery.SelectUnique<SqlContract, SqlTableContract>(new SqlFilterContract()
                                {
                                    IdPlayer = loop.Id,
                                    IdTeam = sqlTeam.Id,
                                    IdWorld = sqlInfoCurrent.IdWorld
                                }, sqlHandler);
                                if (contractTitulaireBest != null)
                                {
                                    if (!(contractTitulaire.AnnualSalary < contractTitulaireBest.AnnualSalary))
                                    {
                                        continue;
                                    }
                                }
                                contractTitulaireBest = contractTitulaire;
                            }
                            // Substitutes within the ranked limit are listed by rank alone, with
                            // no salary test.
                            if (lstPlayerLimit.Any(pa => (pa.sqlPlayer.Id == player.Id)))
                            {
                                uint draftTurnMain;
                                // FindIndex is zero-based, so indexes 0 to 40 give round 1, 41 to
                                // 80 round 2, and the rest round 3. For example, index 45 gives
                                // round 2.
                                if (lstPlayerLimit.FindIndex(pa => (pa.sqlPlayer.Id == player.Id)) <= 40)
                                {
                                    draftTurnMain = 1;
                                }
                                else if (lstPlayerLimit.FindIndex(pa => (pa.sqlPlayer.Id == player.Id)) <= 80)
                                {
                                    draftTurnMain = 2;
                                }
                                else
                                {
                                    draftTurnMain = 3;
                                }
                                uint draftTurnOptionValue;
                                // The option value follows a pattern inside each block of about 40
                                // places: the first 10 get 4, the next 10 get 6 and the next 10
                                // get 7. Later blocks skip 4, and a few places get 0. For example,
                                // index 45 falls in 41 to 50 and gets 6, while index 35 gets 0.
                                if (lstPlayerLimit.FindIndex(pa => (pa.sqlPlayer.Id == player.Id)) <= 10)
                                {
                                    draftTurnOptionValue = 4;
                                }
                                else if ((lstPlayerLimit.FindIndex(pa => (pa.sqlPlayer.Id == player.Id)) <= 20)
                                    || ((lstPlayerLimit.FindIndex(pa => (pa.sqlPlayer.Id == player.Id)) > 40) && (lstPlayerLimit.FindIndex(pa => (pa.sqlPlayer.Id == player.Id)) <= 50))
                                    || ((lstPlayerLimit.FindIndex(pa => (pa.sqlPlayer.Id == player.Id)) > 80) && (lstPlayerLimit.FindIndex(pa => (pa.sqlPlayer.Id == player.Id)) <= 100)))
                                {
                                    draftTurnOptionValue = 6;
                                }
                                else if ((lstPlayerLimit.FindIndex(pa => (pa.sqlPlayer.Id == player.Id)) <= 30)
                                    || ((lstPlayerLimit.FindIndex(pa => (pa.sqlPlayer.Id == player.Id)) > 50) && (lstPlayerLimit.FindIndex(pa => (pa.sqlPlayer.Id == player.Id)) <= 60))
                                    || ((lstPlayerLimit.FindIndex(pa => (pa.sqlPlayer.Id == player.Id)) > 100) && (lstPlayerLimit.FindIndex(pa => (pa.sqlPlayer.Id == player.Id)) <= 120)))
                                {
                                    draftTurnOptionValue = 7;
                                }
                                else
                                {
                                    draftTurnOptionValue = 0;
                                }
                                // A listing made here carries the computed option value. The two
                                // salary-based listings below always store 0.
                                SqlTransfert sqlTransfert = new SqlTransfert()
                                {
                                    IdTeam = (uint)sqlTeam.Id,
                                    IdPlayer = player.Id,
                                    IsOffer = false,
                                    DraftTurnMain = draftTurnMain,
                                    DraftTurnOption = TransfertOption.NONE,
                                    DraftTurnOptionValue = draftTurnOptionValue,
                                    IdWorld = sqlInfoCurrent.IdWorld
                                };
                                SqlQuery.Insert<SqlTableTransfert>(sqlTransfert, sqlHandler);
                            }
                            else if (contractTitulaireBest != null && sqlContract != null)
                            {
                                // For example, if the cheapest starter earns 100,000, the
                                // substitute is listed only when earning 130,000 or more. A
                                // drafted player has no contract until the roster is completed.
                                if (sqlContract.AnnualSalary >= (contractTitulaireBest.AnnualSalary * 1.3))
                                {
                                    // For example, with 100 ranked players and index 10, potential
                                    // is 0.9. That gives round 2 for a player with Year under 4
                                    // and round 3 otherwise.
                                    uint draftTurnMain;
                                    // This is the relative strength from just above 0 to 1, where 1
                                    // is the best-ranked player. If the player is not in the list,
                                    // FindIndex returns -1, the value is negative, and the result
                                    // is round 7.
                                    int rankIndex = lstPlayer.FindIndex(pa => (pa.sqlPlayer.Id == player.Id));
                                    float potential = rankIndex < 0 ? -1f : 1f - (float)rankIndex / lstPlayer.Count();
                                    // Higher potential gives an earlier round. Within a band, a
                                    // lower Year gives an earlier round.
                                    if (potential > 0.95)
                                    {
                                        if (player.Year < 4)
                                        {
                                            draftTurnMain = 1;
                                        }
                                        else
                                        {
                                            draftTurnMain = 2;
                                        }
                                    }
                                    else if (potential > 0.85)
                                    {
                                        if (player.Year < 4)
                                        {
                                            draftTurnMain = 2;
                                        }
                                        else
                                        {
                                            draftTurnMain = 3;
                                        }
                                    }
                                    else if (potential > 0.7)
                                    {
                                        if (player.Year < 3)
                                        {
                                            draftTurnMain = 4;
                                        }
                                        else if (player.Year < 4)
                                        {
                                            draftTurnMain = 5;
                                        }
                                        else
                                        {
                                            draftTurnMain = 6;
                                        }
                                    }
                                    else
                                    {
                                        // Potential of 0.7 or less, including the -1 of an
                                        // unranked player, lands in round 7.
                                        draftTurnMain = 7;
                                    }
                                    SqlTransfert sqlTransfert = new SqlTransfert()
                                    {
                                        IdTeam = (uint)sqlTeam.Id,
                                        IdPlayer = player.Id,
                                        IsOffer = false,
                                        DraftTurnMain = draftTurnMain,
                                        DraftTurnOption = TransfertOption.NONE,
                                        DraftTurnOptionValue = 0,
                                        IdWorld = sqlInfoCurrent.IdWorld
                                    };
                                    SqlQuery.Insert<SqlTableTransfert>(sqlTransfert, sqlHandler);
                                }
                            }
                        }
                        else
                        {
                            // Buckets the starter by relative rank: below 0.5 gives 0, below 0.7
                            // gives 1, below 0.85 gives 2, below 0.95 gives 3, otherwise 4. For
                            // example, index 72 of 100 is 0.72, which is bucket 2. An unranked
                            // player has index -1, a negative ratio and bucket 0.
                            int draftTurnOptionValue;
                            if ((float)lstPlayer.FindIndex(p => (p.sqlPlayer.Id == player.Id)) / lstPlayer.Count() < 0.5)
                            {
                                draftTurnOptionValue = 0;
                            }
                            else if ((float)lstPlayer.FindIndex(p => (p.sqlPlayer.Id == player.Id)) / lstPlayer.Count() < 0.7)
                            {
                                draftTurnOptionValue = 1;
                            }
                            else if ((float)lstPlayer.FindIndex(p => (p.sqlPlayer.Id == player.Id)) / lstPlayer.Count() < 0.85)
                            {
                                draftTurnOptionValue = 2;
                            }
                            else if ((float)lstPlayer.FindIndex(p => (p.sqlPlayer.Id == player.Id)) / lstPlayer.Count() < 0.95)
                            {
                                draftTurnOptionValue = 3;
                            }
                            else
                            {
                                draftTurnOptionValue = 4;
                            }
                            // Each substitute at the starter's position is tested as a possible
                            // replacement, in roster order.
                            foreach (SqlPlayer playerRemplacant in sqlPlayers.DataList.Where(t => t.Titular == (byte)State.Remplacent && t.PlayerType == player.PlayerType).ToList())
                            {
                                SqlContract contractRemplacant = SqlQuery.SelectUnique<SqlContract, SqlTableContract>(new SqlFilterContract()
                                {
                                    IdPlayer = playerRemplacant.Id,
                                    IdTeam = sqlTeam.Id,
                                    IdWorld = sqlInfoCurrent.IdWorld
                                }, sqlHandler);
                                // The same bucketing is applied to the substitute, so both can be
                                // compared on one scale.
                                int draftTurnOptionRemplacant;
                                if ((float)lstPlayer.FindIndex(p => (p.sqlPlayer.Id == playerRemplacant.Id)) / lstPlayer.Count() < 0.5)
                                {
                                    draftTurnOptionRemplacant = 0;
                                }
                                else if ((float)lstPlayer.FindIndex(p => (p.sqlPlayer.Id == playerRemplacant.Id)) / lstPlayer.Count() < 0.7)
                                {
                                    draftTurnOptionRemplacant = 1;
                                }
                                else if ((float)lstPlayer.FindIndex(p => (p.sqlPlayer.Id == playerRemplacant.Id)) / lstPlayer.Count() < 0.85)
                                {
                                    draftTurnOptionRemplacant = 2;
                                }
                                else if ((float)lstPlayer.FindIndex(p => (p.sqlPlayer.Id == playerRemplacant.Id)) / lstPlayer.Count() < 0.95)
                                {
                                    draftTurnOptionRemplacant = 3;
                                }
                                else
                                {
                                    draftTurnOptionRemplacant = 4;
                                }
                                // The starter is listed only if some substitute's bucket is at
                                // least the starter's, and that substitute is also younger or
                                // earns at most 70 percent of the starter's salary. For example,
                                // with a starter earning 200,000, a substitute at 140,000 or less
                                // qualifies. A drafted substitute has no contract yet.
                                if ((draftTurnOptionValue <= draftTurnOptionRemplacant) && ((playerRemplacant.Year < player.Year) || (contractRemplacant != null && (contractRemplacant.AnnualSalary <= (sqlContract.AnnualSalary * 0.7)))))
                                {
                                    uint draftTurnMain;
                                    // The starter's bucket sets the round: bucket 0 gives round 1
                                    // or 2, bucket 1 gives round 2 or 3, bucket 2 gives round 4 to
                                    // 6 by Year, and buckets 3 and 4 give round 7.
                                    if (draftTurnOptionValue == 0)
                                    {
                                        if (player.Year < 4)
                                        {
                                            draftTurnMain = 1;
                                        }
                                        else
                                        {
                                            draftTurnMain = 2;
                                        }
                                    }
                                    else if (draftTurnOptionValue == 1)
                                    {
                                        if (player.Year < 4)
                                        {
                                            draftTurnMain = 2;
                                        }
                                        else
                                        {
                                            draftTurnMain = 3;
                                        }
                                    }
                                    else if (draftTurnOptionValue == 2)
                                    {
                                        if (player.Year < 3)
                                        {
                                            draftTurnMain = 4;
                                        }
                                        else if (player.Year < 4)
                                        {
                                            draftTurnMain = 5;
                                        }
                                        else
                                        {
                                            draftTurnMain = 6;
                                        }
                                    }
                                    else
                                    {
                                        draftTurnMain = 7;
                                    }
                                    SqlTransfert sqlTransfert = new SqlTransfert()
                                    {
                                        IdTeam = (uint)sqlTeam.Id,
                                        IdPlayer = player.Id,
                                        IsOffer = false,
                                        DraftTurnMain = draftTurnMain,
                                        DraftTurnOption = TransfertOption.NONE,
                                        DraftTurnOptionValue = 0,
                                        IdWorld = sqlInfoCurrent.IdWorld
                                    };
                                    SqlQuery.Insert<SqlTableTransfert>(sqlTransfert, sqlHandler);
                                    // One qualifying substitute is enough, so a starter is listed
                                    // at most once.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // Reached only after every team's offers and listings are processed without a failed
            // save.
            return true;
        }
    }
}
