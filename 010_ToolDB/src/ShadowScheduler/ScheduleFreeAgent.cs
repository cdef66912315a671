/*
 * Resolves free-agent offers for one world inside a single database transaction, after loading
 * every contract flagged as an offer and grouping them by player. For each player, the offer with
 * the highest signing bonus wins, but only once the earliest deadline among that player's offers
 * is on or before the world's current date and the winning offer names a team. Signing updates the
 * player and keeps and closes the winning team's contracts, recording news, a transaction entry
 * and the bonus impact for each; it deletes the other offers and then recomputes jersey numbers.
 * Each step runs only while the running result is true, and the first failure stops the loop and
 * rolls everything back.
 */
#region using

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using ToolDB.Utils;

#endregion

namespace ShadowScheduler
{
    internal class ScheduleFreeAgent
    {
        public bool HandleTask(SqlInfoCurrent sqlInfoCurrent)
        {
            var sqlHandler = new SqlHandler(Program.SqlConnectionParameters);
            var tablePlayer = new SqlTablePlayer(sqlHandler);
            var tableContract = new SqlTableContract(sqlHandler);
            var filterContract = new SqlFilterContract();
            filterContract.IdWorld = sqlInfoCurrent.IdWorld;

            sqlHandler.OpenConnection();
            try
            {
            sqlHandler.StartTransaction();
            var result = true;
            filterContract.IsOffer = true;
            var contracts = tableContract.Select(filterContract) as SqlDictionaryContract;
            // Groups offers by player id so that each player is decided once from all of their
            // offers.
            var dicContEqualPlayer = new Dictionary<ulong, List<SqlContract>>();
            foreach (var sqlContract in contracts.Data.Values)
            {
                List<SqlContract> listContractForPlayer = null;
                if (dicContEqualPlayer.ContainsKey(sqlContract.IdPlayer.Value))
                    listContractForPlayer = dicContEqualPlayer[sqlContract.IdPlayer.Value];
                else
                {
                    listContractForPlayer = new List<SqlContract>();
                    dicContEqualPlayer.Add(sqlContract.IdPlayer.Value, listContractForPlayer);
                }

                listContractForPlayer.Add(sqlContract);
            }
            SqlContract selectedContract;
            DateTime endGwTime;
            SqlPlayer newPlayer;
            var contracts1 = dicContEqualPlayer.Keys;
            foreach (var n in contracts1)
            {
                // This empty contract with bonus 0 acts as a floor: only a strictly greater bonus
                // replaces it, so among equal bonuses the first one seen is kept.
                selectedContract = new SqlContract();
                selectedContract.SigningBonus = 0;
                // Starting at MaxValue makes endGwTime end as the earliest DateLimit among this
                // player's offers.
                endGwTime = DateTime.MaxValue;

                foreach (var lst in dicContEqualPlayer[n])
                {
                    if (lst.SigningBonus > selectedContract.SigningBonus)
                        selectedContract = lst;

                    if (lst.DateLimit < endGwTime)
                        endGwTime = lst.DateLimit.Value;
                }
                var currentTime = sqlInfoCurrent.Date.Value;
                // Example: with offers due on day 10 and day 12 and a current date of day 11, the
                // earliest deadline has passed, so the player signs now even though the other
                // offer is still open.
                if (endGwTime <= currentTime
                    && selectedContract.IdTeam != 0 && selectedContract.IdTeam != null)
                {
                    //Contrat valider <= Date actuelle
                    newPlayer = new SqlPlayer(n);
                    // Number is zeroed here and reassigned by the jersey step at the end of this
                    // block.
                    newPlayer.IdTeam = selectedContract.IdTeam;
                    newPlayer.Signed = true;
                    newPlayer.Number = 0;
                    
                    if (result)
                        result = tablePlayer.Update(newPlayer);

                    // Contracts from the winning team, possibly more than one, are kept and marked
                    // as no longer offers; every other offer for this player is deleted.
                    foreach (var contrat in dicContEqualPlayer[n])
                    {
                        if (contrat.IdTeam == selectedContract.IdTeam)
                        {
                            contrat.IsOffer = false;
                            if (result)
                            {
                                result = tableContract.Update(contrat);

                                if (result)
                                    result = Tool.NewsInsertion.News.InsertNewsSignature(contrat, sqlHandler);

                                // The record is built every time but is inserted only while result
                                // is still true.
                                var trans = new SqlTransaction();
                                trans.IdWorld = (uint) sqlInfoCurrent.IdWorld;
                                trans.IdTeam = contrat.IdTeam;
                                trans.IdPlayer = contrat.IdPlayer;
                                trans.TypeTransaction = (ushort) TypeTransaction.SIGNATURE;
                                trans.Season = (ushort) sqlInfoCurrent.Season;
                                trans.Day = (ushort) sqlInfoCurrent.Day;
                                // Counts the current season: EndSeason 5 in season 3 gives a
                                // length of 3.
                                trans.ContractLength = (ushort) (contrat.EndSeason - sqlInfoCurrent.Season + 1).Value;
                                if (result)
                                    result = Tool.Transactions.Transaction.InsertTransaction(trans, sqlHandler);
                            }

                            if (result)
                            {
                                // Status carries whether the team's budget change for this
                                // contract succeeded.
                                result =
                                    Tool.Money.Budget.Instance.ImpactBonusOnTeam(contrat, sqlHandler).Status;
                            }
                        }
                        else if (result)
                            result = tableContract.Delete(contrat);
                    }
                    if (result)
                    {
                        //Update Number
                        var jersey = new Tool.Player.JerseyManager();
                        // Renumbers jerseys for the signing team through the same handler, using a
                        // new random source from Tool.Rand.
                        result = jersey.ComputeJerseyNumber((List<SqlPlayer>)null, 
                            newPlayer.IdTeam.Value, Tool.Rand.GetNewRandom(), sqlHandler);
                    }
                }
                // A failure stops processing the remaining players, so the rollback below discards
                // everything done so far.
                if (!result)
                    break;
            }

            if (result)
                sqlHandler.CommitTransaction();
            else
                sqlHandler.RollbackTransaction();
            sqlHandler.TerminateConnection();
            return result;
            }
            catch
            {
                // Closing the connection rolls back the open transaction.
                sqlHandler.TerminateConnection();
                throw;
            }
        }
    }
}
