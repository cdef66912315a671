/*
 * For every shadow team of the league, the code deletes the team's rotation, player orders and
 * game lineup, then reloads its signed players with their suspension, injury and contract joins.
 * The lowest-affinity player gets an affinity bump, and unavailable players get their injury
 * marked as time off and lose titular status. Available players feed a PlayersAverage that
 * UpdateDepthChart uses to fill the sacked, released and ordered collections. Released players are
 * fired team by team, but sacked players and orders from all teams are written only after the
 * loop, and the first failed write returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Tool.Team;
using Tool.Player;
using Server.Sql;
using Server.Sql.Join;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Filter;

using System.Collections.Concurrent;


namespace ToolDB.Tools
{
    public partial class ToolShadowManager
    {
        /// <summary>
        /// For each team in {typeLeague}, organize the roster:
        /// 0. Reset rotation, player orders and game lineup
        /// 1. If there is some injured or retired players, update ET (entre-temps)
        /// 2. Move players to titular if they respect the rules (used also for squeeze plays)
        /// 3. Move remaining players in depth chart given the professional level of the team
        /// 4. Fire the released players
        /// </summary>
        public static bool OrganizeRoster(ulong idWorld, uint season, TypeLeague typeLeague, TypeDay day, SqlHandler sqlHandler)
        {
            SqlDictionaryTeam teams = GetShadowTeams(idWorld, typeLeague, sqlHandler, true);

            // Returns before any deletion when no team dictionary comes back.
            if (teams == null) return false;

            // Both collections span every team and are saved once after the loop, so the deletes
            // and fires for earlier teams are already applied if that final save fails.
            SqlDictionaryPlayerJoin playersSacked = new SqlDictionaryPlayerJoin();
            SqlDictionaryInfoPlayerOrder playersOrdered = new SqlDictionaryInfoPlayerOrder();
            foreach (var team in teams.DataList)
            {
                // Budget
                var budget = SqlQuery.SelectUnique<SqlBudget, SqlTableBudget>(new SqlFilterBudget
                {
                    IdTeam = (uint)(team.Id)
                }, sqlHandler);

                var rotation = SqlQuery.Select<SqlTablePlayerRotation, SqlDictionaryPlayerRotation>(new SqlFilterPlayer
                {
                    IdTeam = team.Id
                }, sqlHandler);

                SqlFilterInfoPlayerOrder filterOrders = new SqlFilterInfoPlayerOrder
                {
                    IdTeam = (uint)(team.Id)
                };
                SqlFilterInfoGamePlayer filterGame = new SqlFilterInfoGamePlayer
                {
                    IdTeam = (uint)(team.Id)
                };

                List<SqlPlayerJoin> playerReleased = new List<SqlPlayerJoin>();
                foreach(var rot in rotation.DataList)
                    SqlQuery.Delete<SqlTablePlayerRotation>(rot, sqlHandler);
                SqlQuery.Delete<SqlTableInfoPlayerOrder>(filterOrders, sqlHandler);
                SqlQuery.Delete<SqlTableInfoGamePlayer>(filterGame, sqlHandler);

                SqlTablePlayerJoin pj = new SqlTablePlayerJoin();
                pj.AddJoin<SqlJoinPlayerSuspension>(new SqlJoinPlayerSuspension());
                pj.AddJoin<SqlJoinPlayerInjury>(new SqlJoinPlayerInjury());
                pj.AddJoin<SqlJoinContract>(new SqlJoinContract(true));

                SqlDictionaryPlayerJoin players = SqlQuery.Select<SqlDictionaryPlayerJoin>(pj, new SqlFilterPlayerJoin
                {
                    IdTeam = team.Id,
                    Signed = true
                }, sqlHandler);

                // OrderBy puts the lowest affinity first. For example, 90 becomes 95 and 97
                // becomes 99. Refusal is lifted once the new value reaches 20, so 16 becomes 21
                // and is cleared, while 12 becomes 17 and keeps refusing.
                var p = players.DataList.OrderBy((obj) => obj.Affinity).FirstOrDefault();
                if (p != null)
                {
                    p.Affinity = (byte)((p.Affinity < 95 ? true : false) ? p.Affinity + 5 : 99);
                    if ((bool)p.RefuseToPlay && (p.Affinity >= 20))
                        p.RefuseToPlay = false;
                }

                // Refusing players count as unavailable here, so a player cleared just above is
                // not included.
                var injured = players.DataList.Where((obj) => obj.RefuseToPlay.Value ||
                                                             obj.GetJoin<SqlPlayerInjury>() != null ||
                                                             obj.GetJoin<SqlPlayerSuspension>() != null).ToList();
                foreach (var pl in injured)
                {
                    var injur = pl.GetJoin<SqlPlayerInjury>();
                    if (injur != null && !injur.TimeOff.Value)
                    {   // ET Update
                        injur.TimeOff = true;
                        SqlQuery.Update<SqlTablePlayerInjury>(injur, sqlHandler);
                    }
                    // Demoted titulars are queued so that LeaveTitular and the row update run for
                    // them after all teams are processed.
                    if (pl.Titular == 1)
                    {
                        pl.Titular = 0;
                        playersSacked.Add(pl);
                    }
                }

                // This list is exactly the complement of the unavailable list, so PlayersAverage
                // sees only players who can play.
                var players2 = players.DataList.Where((obj) => obj.RefuseToPlay.Value == false &&
                                                              obj.GetJoin<SqlPlayerInjury>() == null &&
                                                              obj.GetJoin<SqlPlayerSuspension>() == null).ToList();
                PlayersAverage pa = new PlayersAverage(players2);

                // The team is not passed to this call; it only reads the average and adds to the
                // shared collections.
                UpdateDepthChart(playersSacked, playerReleased, playersOrdered, pa, sqlHandler);

                // Queues the adjusted-affinity player so the new affinity is saved, unless the
                // player is being released or is already queued.
                if (p != null && !playerReleased.Contains(p) && !playersSacked.Data.ContainsKey(p.Id))
                    playersSacked.Add(p);

                foreach (var pl in playerReleased)
                    PlayerOp.Fire(team, budget, pl, pl.GetJoin<SqlContract>(), sqlHandler);
            }
            
            foreach (var pl in playersSacked.DataList)
            {
                // LeaveTitular runs before the player row is written, and only for players whose
                // Titular is 0.
                if (pl.Titular == 0 && !PlayerOp.LeaveTitular(pl, sqlHandler).Status)
                    return false;
                if (!SqlQuery.Update<SqlTablePlayer>(pl, sqlHandler).Status)
                    return false;
            }
            // All orders gathered across teams go in as one insert, after every player update has
            // succeeded.
            if (!SqlQuery.Insert<SqlTableInfoPlayerOrder, SqlInfoPlayerOrder>(playersOrdered, sqlHandler).Status)
                return false;

            return true;
        }
    }
}
