/*
 * Runs the season changeover for one world and league, all through the SqlHandler it is given and
 * with no state kept between calls. EndSeason is the main path: EndSeasonUpdatePlayer first, then
 * the budget reset, then stat clearing, then the rebuild of two info tables, each step running
 * only when the one before it succeeded. EndSeasonUpdatePlayer does most of the work. It ranks
 * players inside each position group with PlayerRankStats lists and awards fame by rank. It then
 * ages PRO veterans' physical attributes, lowers resistance and advances the year through
 * UpdatePlayerYear, which can promote a player to the next league. FirstSeason is a lighter path
 * that only shifts PRO years and resets budgets, and separate methods end contracts and move whole
 * college or university classes up a level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ShadowScheduler;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Join;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Tool.Stat;
using Server.Tool;
using Tool.Money;
using Tool.Player;

namespace ToolDB.Tools
{
   /// <summary>
   /// Stateless set of static season operations; every method takes the SqlHandler to use and
   /// reports success through a bool or a StatusInfo.
   /// </summary>
   public class ToolSeason
   {
      /// <summary>
      /// Per-player scores for one position group: up to three metrics, each ranked on its own by
      /// sorting the group's list with the matching comparison.
      /// </summary>
      private class PlayerRankStats
      {
         public ulong IdPlayer;
         public UInt32 IdTeam;

         /// <summary>
         /// The meaning of each value depends on the position group that filled it in
         /// EndSeasonUpdatePlayer; some groups leave Value3 null.
         /// </summary>
         public float? Value1;
         public float? Value2;
         public float? Value3;

         /// <summary>
         /// Orders in descending order, so the largest Value1 ends up at index 0 after a sort. A
         /// null value makes both lifted comparisons false, so it compares equal to any other
         /// value.
         /// </summary>
         public static int CompareValue1(PlayerRankStats stats1, PlayerRankStats stats2)
         {
            if (stats2.Value1 > stats1.Value1)
               return 1;
            else if (stats2.Value1 < stats1.Value1)
               return -1;
            else
               return 0;
         }

         /// <summary>
         /// Same descending order as CompareValue1, applied to Value2.
         /// </summary>
         public static int CompareValue2(PlayerRankStats stats1, PlayerRankStats stats2)
         {
            if (stats2.Value2 > stats1.Value2)
               return 1;
            else if (stats2.Value2 < stats1.Value2)
               return -1;
            else
               return 0;
         }

         /// <summary>
         /// Same descending order as CompareValue1, applied to Value3.
         /// </summary>
         public static int CompareValue3(PlayerRankStats stats1, PlayerRankStats stats2)
         {
            if (stats2.Value3 > stats1.Value3)
               return 1;
            else if (stats2.Value3 < stats1.Value3)
               return -1;
            else
               return 0;
         }

         /// <summary>
         /// Index i of the array sorts by Value(i+1), which is how the fame loop pairs its counter
         /// 0..2 with the three metrics; a new array is built on each read.
         /// </summary>
         public static Comparison<PlayerRankStats>[] Comparisons
         {
            get
            {
               return new Comparison<PlayerRankStats>[]
                      {
                         CompareValue1, CompareValue2, CompareValue3
                      };
            }
         }

      }

      /// <summary>
      /// One position group's ranking data; GroupStats holds one entry per player of the group who
      /// was loaded for the league.
      /// </summary>
      private class RankStatsList
      {
         /// <summary>
         /// Count of players loaded for the group, used as the size for the top-half test when
         /// awarding fame.
         /// </summary>
         public int nbPlayers;
         public List<PlayerRankStats> GroupStats;
      }

      /// <summary>
      /// Releases players whose contracts ended the season before: each one leaves its team, loses
      /// its team id and is marked unsigned. Then every unsigned player in the league who still has
      /// a team id is detached as well. Returns false at the first failure from a select, LeaveTeam
      /// or update.
      /// </summary>
      public static bool EndContract(UInt32 idWorld, TypeLeague typeLeague, ushort season, SqlHandler sqlHandler)
      {
         SqlTablePlayerJoin tablePlayerJoin = new SqlTablePlayerJoin();

         tablePlayerJoin.AddJoin(new SqlJoinContract(true));

         // For season 5 this selects contracts whose EndSeason is 4.
         SqlFilterPlayerJoin filterPlayer = new SqlFilterPlayerJoin { IdWorld = idWorld, League = typeLeague, EndSeason = (uint)(season - 1) };
 
         SqlDictionaryPlayerJoin sqlDictionaryPlayerJoin = SqlQuery.Select<SqlDictionaryPlayerJoin>(tablePlayerJoin, filterPlayer, sqlHandler);

         bool status = sqlDictionaryPlayerJoin.StatusInfoValue.Status;

         if (status == false)
            return false;

         SqlTablePlayer tablePlayer = new SqlTablePlayer(sqlHandler);
         // Once status turns false, the remaining LeaveTeam and Update calls are skipped, but the
         // loop still clears IdTeam and Signed on the in-memory rows; the method then returns
         // false.
         foreach (SqlPlayerJoin playerJoin in sqlDictionaryPlayerJoin.Data.Values)
         {
            if (status)
               status = PlayerOp.LeaveTeam(playerJoin, sqlHandler).Status;

            playerJoin.IdTeam = 0;
            playerJoin.Signed = false;

            if (status)
               status = tablePlayer.Update(playerJoin);
         }

         if (!status)
            return status;

         // Second pass over unsigned players, to catch any that still have a team id; the filter
         // sets only Signed and League.
         SqlDictionaryPlayer sqlDictionaryPlayer = tablePlayer.Select(new SqlFilterPlayer { Signed = false, League = typeLeague }) as SqlDictionaryPlayer;

         status = sqlDictionaryPlayer != null && sqlDictionaryPlayer.StatusInfoValue.Status;

         if (!status)
            return status;

         // Only players with a team id are touched, and the same skip-after-failure pattern as the
         // first loop applies.
         foreach (SqlPlayer player in sqlDictionaryPlayer.Data.Values)
         {
            if (player.IdTeam != 0)
            {
               if (status)
                  status = PlayerOp.LeaveTeam(player, sqlHandler).Status;

               player.IdTeam = 0;

               if (status)
                  status = tablePlayer.Update(player);
            }
         }


         return status;
      }

      private static StatusInfo DeletePlayer(SqlPlayer sqlPlayer, SqlHandler sqlHandler)
      {
         return SqlQuery.Delete<SqlTablePlayer>(sqlPlayer, sqlHandler);
      }

      /// <summary>
      /// Moves a player one year forward in place; it does not save the row, and the caller writes
      /// it. At year 4 in UNIVERSITY or HIGH_SCHOOL the player instead moves to the next league at
      /// year 1. Leagues other than the three handled are left unchanged.
      /// </summary>
      private static StatusInfo UpdatePlayerYear(TypeLeague typeLeague, SqlPlayer sqlPlayer, SqlHandler sqlHandler)
      {
         StatusInfo statusInfo = new StatusInfo();

         switch (typeLeague)
         {
            case TypeLeague.PRO:
               // A null year stays null, because the lifted addition yields null.
               sqlPlayer.Year = (byte?)(sqlPlayer.Year + 1);
               break;

            case TypeLeague.UNIVERSITY:
               {
                  // Promotion path: the league, the remembered university team and the year are
                  // set before LeaveTeam runs, while IdTeam still holds the old team.
                  if (sqlPlayer.Year == 4)
                  {

                     sqlPlayer.TypeLeague = TypeLeague.PRO;
                     sqlPlayer.IdTeamUniversity = sqlPlayer.IdTeam;
                     sqlPlayer.Year = 1;
                     //Delete Team

                     if (!(statusInfo = PlayerOp.LeaveTeam(sqlPlayer, sqlHandler)).Status)
                        return statusInfo;

                     // Set only after LeaveTeam succeeds; if it fails, the method returns early
                     // with the league and year already changed on the object.
                     sqlPlayer.IdTeamPrevious = 0;

                  }
                  else
                     sqlPlayer.Year = (byte?)(sqlPlayer.Year + 1);
               }

               break;

            // Same promotion pattern one level lower: HIGH_SCHOOL year 4 becomes UNIVERSITY year
            // 1, keeping the high school team in IdTeamHighSchool.
            case TypeLeague.HIGH_SCHOOL:
               {
                  if (sqlPlayer.Year == 4)
                  {

                     sqlPlayer.TypeLeague = TypeLeague.UNIVERSITY;
                     sqlPlayer.IdTeamHighSchool = sqlPlayer.IdTeam;
                     sqlPlayer.Year = 1;
                     //Delete Team

                     if (!(statusInfo = PlayerOp.LeaveTeam(sqlPlayer, sqlHandler)).Status)
                        return statusInfo;

                     sqlPlayer.IdTeamPrevious = 0;
                  }
                  else
                     sqlPlayer.Year = (byte?)(sqlPlayer.Year + 1);
               }
               break;

         }

         return statusInfo;
      }

      /// <summary>
      /// First-season variant of EndSeason. It shifts PRO years, then resets budgets with the
      /// first-season flag set to true, logs an error if either step failed, and returns whether
      /// both succeeded.
      /// </summary>
      public static bool FirstSeason(UInt32 idWorld, TypeLeague typeLeague, ushort season, SqlHandler sqlHandler)
      {

         StatusInfo statusInfo = FirstSeasonUpdatePlayer(idWorld, typeLeague, season, sqlHandler);

         if (statusInfo.Status)
         {
            statusInfo = Budget.Instance.UpdateBudgetNewSeason(idWorld, typeLeague, season, true, sqlHandler);
         }

         if (!statusInfo.Status)
         {
            Program.Logger.LogError(String.Concat(idWorld, ": Error UpdateBudgetNewSeason -> ", statusInfo.Message));
         }

         return statusInfo.Status;
      }

      /// <summary>
      /// Turns every COLLEGE player of the world into a HIGH_SCHOOL year-1 free agent in one
      /// filtered update, then generates a new set of college players. Returns the first failing
      /// status.
      /// </summary>
      public static StatusInfo EndSeasonCollege(UInt32 idWorld, SqlHandler sqlHandler)
      {
         StatusInfo statusInfo = new StatusInfo();

         SqlFilterPlayer filterPlayer = new SqlFilterPlayer { IdWorld = idWorld, League = TypeLeague.COLLEGE };

         SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(filterPlayer, sqlHandler);

         // A single template update applied through the league filter: year 1, no current or
         // previous team, Titular 0, unsigned.
         StatusInfo status = SqlQuery.Update<SqlTablePlayer>(new SqlPlayer(0) { TypeLeague = TypeLeague.HIGH_SCHOOL, Year = 1, IdTeam = 0, IdTeamPrevious = 0, Titular = 0, Signed = false }, filterPlayer, sqlHandler);

         statusInfo = status;
         if (!status.Status)
            return statusInfo;

         // Generation runs only after the demotion succeeded, so newly generated players are not
         // caught by the league filter above.
         if (!(statusInfo = ToolPlayer.GenerateCollegePlayers(idWorld, sqlHandler)).Status)
            return statusInfo;


         return statusInfo;
      }

      /// <summary>
      /// Same pattern as EndSeasonCollege, one level up: all UNIVERSITY players of the world become
      /// PRO year-1 free agents, and then new university players are generated.
      /// </summary>
      public static StatusInfo EndSeasonUniversity(UInt32 idWorld, SqlHandler sqlHandler)
      {
         StatusInfo statusInfo = new StatusInfo();

         SqlFilterPlayer filterPlayer = new SqlFilterPlayer { IdWorld = idWorld, League = TypeLeague.UNIVERSITY };

         SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(filterPlayer, sqlHandler);

         StatusInfo status = SqlQuery.Update<SqlTablePlayer>(new SqlPlayer(0) { TypeLeague = TypeLeague.PRO, Year = 1, IdTeam = 0, IdTeamPrevious = 0, Titular = 0, Signed = false }, filterPlayer, sqlHandler);

         statusInfo = status;
         if (!status.Status)
            return statusInfo;

         if (!(statusInfo = ToolPlayer.GenerateUniversityPlayers(idWorld, sqlHandler)).Status)
            return statusInfo;

         return statusInfo;
      }

      /// <summary>
      /// Advances every PRO player of the world by one year with filtered bulk updates, then moves
      /// the university class up through EndSeasonUniversity. For other leagues nothing is changed
      /// and a fresh StatusInfo is returned.
      /// </summary>
      public static StatusInfo FirstSeasonUpdatePlayer(UInt32 idWorld, TypeLeague typeLeague, ushort season, SqlHandler sqlHandler)
      {
         StatusInfo statusInfo = new StatusInfo();

         //UpdatePlayerYear
         SqlFilterPlayer filter = new SqlFilterPlayer();

         filter.League = typeLeague;
         filter.IdWorld = idWorld;

         SqlPlayer update = new SqlPlayer(0);
         switch (typeLeague)
         {
            case TypeLeague.PRO:
               filter.Year = 9;

               // Runs from year 9 down to 1 so that no player is moved twice. Going upward,
               // players moved from 8 to 9 would then be moved again by the 9-to-10 update. Going
               // downward, the 9s become 10 first, then the 8s become 9, and so on.
               while (filter.Year > 0)
               {
                  update.Year = (byte)(filter.Year.Value + 1);

                  if (!(statusInfo = SqlQuery.Update<SqlTablePlayer>(update, filter, sqlHandler)).Status)
                     return statusInfo;

                  filter.Year = (byte?)(filter.Year - 1);
               }
               // Runs after the year shift, so university players entering PRO at year 1 are not
               // advanced in the same pass.
               EndSeasonUniversity(idWorld, sqlHandler);

               break;
         }

         return statusInfo;
      }


      /// <summary>
      /// Chains the end-of-season steps; each one runs only while statusInfo is still successful. A
      /// failure in EndSeasonAutoIncrement is logged but does not change the returned value.
      /// </summary>
      public static bool EndSeason(UInt32 idWorld, TypeLeague typeLeague, ushort season, SqlHandler sqlHandler)
      {
         SqlLogger.Logger.LogInfo("   EndSeasonUpdatePlayer");
         StatusInfo statusInfo = EndSeasonUpdatePlayer(idWorld, typeLeague, season, sqlHandler);

         if (statusInfo.Status)
         {
            SqlLogger.Logger.LogInfo("   UpdateBudgetNewSeason");
            statusInfo = Budget.Instance.UpdateBudgetNewSeason(idWorld, typeLeague, season, false, sqlHandler);
         }

         if (!statusInfo.Status)
         {
            Program.Logger.LogError(String.Concat(idWorld, " : Error UpdateBudgetNewSeason -> ", statusInfo.Message));
         }

         // EndSeasonClearStat is reached only when the player update and the budget reset both
         // succeeded.
         if (statusInfo.Status)
         {
            SqlLogger.Logger.LogInfo("   EndSeasonClearStat");
            statusInfo = EndSeasonClearStat(sqlHandler);
         }

         if (!statusInfo.Status)
         {
            Program.Logger.LogError(String.Concat(idWorld, " : Error EndSeasonClearStat -> ", statusInfo.Message));
         }


         if (statusInfo.Status)
         {
            SqlLogger.Logger.LogInfo("   EndSeasonAutoIncrement");

            // Returns true at once for non-PRO leagues, so this step rebuilds tables only at the
            // end of a PRO season.
            if (!EndSeasonAutoIncrement(typeLeague, sqlHandler))
            {
               Program.Logger.LogError(String.Concat(idWorld, " : Error EndSeasonAutoIncrement "));
            }
         }


         return statusInfo.Status;
      }

      /// <summary>
      /// Delegates clearing of the season's stat actions to StatAgregator and returns its status.
      /// </summary>
      public static StatusInfo EndSeasonClearStat(SqlHandler sqlHandler)
      {
         StatAgregator statAgregator = new StatAgregator(sqlHandler);

         StatusInfo status = statAgregator.ClearStatActions();

         return status;
      }

      /// <summary>
      /// Awards fame from this season's stats, deletes free agents with no signature this season,
      /// wears down PRO veterans, ages every remaining player and saves each one. For PRO it
      /// finishes by promoting the university class. Returns the first failing status; players
      /// saved before a failure stay saved.
      /// </summary>
      public static StatusInfo EndSeasonUpdatePlayer(UInt32 idWorld, TypeLeague typeLeague, ushort season, SqlHandler sqlHandler)
      {
         Program.Logger.LogInfo(idWorld + " : Process Season " + season + " Player Fame Ranking for League " + typeLeague);

         StatusInfo statusInfo = new StatusInfo();

         SqlFilterPlayerJoin filterPlayer = new SqlFilterPlayerJoin { League = typeLeague, IdWorld = idWorld };

         SqlTablePlayerAllFieldJoin sqlTablePlayerAllFieldJoin = new SqlTablePlayerAllFieldJoin();
         sqlTablePlayerAllFieldJoin.AddJoin(new SqlJoinPlayerGroup());

         // Every player of the league in this world, joined with its position group. The same
         // objects are changed and written back in the main loop below.
         SqlDictionary<SqlPlayerAllFieldJoin> players = SqlQuery.Select<SqlDictionary<SqlPlayerAllFieldJoin>>(sqlTablePlayerAllFieldJoin, filterPlayer, sqlHandler);

         // One ranking list per position group. Only the eight groups filled below get an entry.
         Dictionary<TypePlayerGroup, RankStatsList> groupsFame = new Dictionary<TypePlayerGroup, RankStatsList>();


         groupsFame.Add(TypePlayerGroup.QB, new RankStatsList {
                                            GroupStats = new List<PlayerRankStats>()
                                         });
         // The filter is reused for each group below, with only TypePlayerGroup changed, so each
         // query returns this season's stats for one group.
         SqlFilterStatsJoin filterStat = new SqlFilterStatsJoin { IdWorld = idWorld, TypeLeague = typeLeague, Season = (uint)season, TypePlayerGroup = TypePlayerGroup.QB };
         SqlDictionaryStatsJoin stats = SqlQuery.Select<SqlTableStatsJoin, SqlDictionaryStatsJoin>(filterStat, sqlHandler);
         // nbPlayers counts every loaded player of the group, including any that the main loop
         // later deletes; their entries stay in the rankings.
         List<SqlPlayerAllFieldJoin> playersSGA = new List<SqlPlayerAllFieldJoin>(players.DataList.Where(player => player.TypePlayerGroup == TypePlayerGroup.QB));
         groupsFame[TypePlayerGroup.QB].nbPlayers = playersSGA.Count;

         foreach (SqlPlayerAllFieldJoin player in playersSGA)
         {
            List<SqlStatsJoin> stat = new List<SqlStatsJoin>(stats.DataList.Where(stat1 => stat1.IdPlayer == player.Id));

            // Both are entry counts, not summed values. Value2 divides them, and it is 0 when
            // there are no interceptions, even if the player has touchdowns.
            float nbAdjustedPlus = stat.Count(stat1 => stat1.TypeStat == TypeStat.PASSING_TD);
            float nbAdjustedMinus = stat.Count(stat1 => stat1.TypeStat == TypeStat.PASSING_INTERCEPTED);

            // Example: 6 touchdown entries and 3 interception entries give Value2 = 2. Value3
            // counts the entries whose stat type lies in the enum range from PASSING_ATT to
            // TACKLE_RAFFUT, inclusive.
            PlayerRankStats playerRankStats = new PlayerRankStats
            {
               IdPlayer = player.Id,
               IdTeam = (UInt32)player.IdTeam,
               Value1 = stat.Where(stat1 => stat1.TypeStat == TypeStat.PASSING_COM_TOT).Sum(stat1 => stat1.Value),
               Value2 = nbAdjustedMinus == 0 ? 0 : nbAdjustedPlus / nbAdjustedMinus,
               Value3 = stat.Count(stat1 => stat1.TypeStat >= TypeStat.PASSING_ATT && stat1.TypeStat <= TypeStat.TACKLE_RAFFUT),
            };

            groupsFame[TypePlayerGroup.QB].GroupStats.Add(playerRankStats);
         }


         groupsFame.Add(TypePlayerGroup.HB, new RankStatsList
         {
            GroupStats = new List<PlayerRankStats>()
         });

         filterStat.TypePlayerGroup = TypePlayerGroup.HB;
         stats = SqlQuery.Select<SqlTableStatsJoin, SqlDictionaryStatsJoin>(filterStat, sqlHandler);
         List<SqlPlayerAllFieldJoin> playersMR = new List<SqlPlayerAllFieldJoin>(players.DataList.Where(player => player.TypePlayerGroup == TypePlayerGroup.HB));
         groupsFame[TypePlayerGroup.HB].nbPlayers = playersMR.Count;

         foreach (SqlPlayerAllFieldJoin player in playersMR)
         {
            List<SqlStatsJoin> stat = new List<SqlStatsJoin>(stats.DataList.Where(stat1 => stat1.IdPlayer == player.Id));

            // Counts RUSH_YDS entries, so Value2 is yards per entry: 120 yards over 20 entries
            // gives 6. With no entries, it is 0.
            float nbPoints = stat.Count(stat1 => stat1.TypeStat == TypeStat.RUSH_YDS);

            PlayerRankStats playerRankStats = new PlayerRankStats
            {
               IdPlayer = player.Id,
               IdTeam = (UInt32)player.IdTeam,
               Value1 = stat.Where(stat1 => stat1.TypeStat == TypeStat.RUSH_YDS).Sum(stat1 => stat1.Value),
            };

            playerRankStats.Value2 = nbPoints != 0 ? playerRankStats.Value1 / nbPoints : 0;
            playerRankStats.Value3 = stat.Count(stat1 => stat1.TypeStat >= TypeStat.PASSING_ATT && stat1.TypeStat <= TypeStat.TACKLE_RAFFUT);

            groupsFame[TypePlayerGroup.HB].GroupStats.Add(playerRankStats);
         }


         groupsFame.Add(TypePlayerGroup.WR, new RankStatsList
         {
            GroupStats = new List<PlayerRankStats>()
         });
         filterStat.TypePlayerGroup = TypePlayerGroup.WR;
         stats = SqlQuery.Select<SqlTableStatsJoin, SqlDictionaryStatsJoin>(filterStat, sqlHandler);
         List<SqlPlayerAllFieldJoin> playersAML = new List<SqlPlayerAllFieldJoin>(players.DataList.Where(player => player.TypePlayerGroup == TypePlayerGroup.WR));
         groupsFame[TypePlayerGroup.WR].nbPlayers = playersAML.Count;

         foreach (SqlPlayerAllFieldJoin player in playersAML)
         {
            List<SqlStatsJoin> stat = new List<SqlStatsJoin>(stats.DataList.Where(stat1 => stat1.IdPlayer == player.Id));

            // Same scheme as the HB group, applied to RECEPT_YDS_RUN: Value1 is the total, and
            // Value2 is the total divided by the number of entries.
            float nbNotes = stat.Count(stat1 => stat1.TypeStat == TypeStat.RECEPT_YDS_RUN);

            PlayerRankStats playerRankStats = new PlayerRankStats
            {
               IdPlayer = player.Id,
               IdTeam = (UInt32)player.IdTeam,
               Value1 = stat.Where(stat1 => stat1.TypeStat == TypeStat.RECEPT_YDS_RUN).Sum(stat1 => stat1.Value),
            };

            playerRankStats.Value2 = nbNotes != 0 ? playerRankStats.Value1 / nbNotes : 0;
            playerRankStats.Value3 = stat.Count(stat1 => stat1.TypeStat >= TypeStat.PASSING_ATT && stat1.TypeStat <= TypeStat.TACKLE_RAFFUT);

            groupsFame[TypePlayerGroup.WR].GroupStats.Add(playerRankStats);
         }


         groupsFame.Add(TypePlayerGroup.TE, new RankStatsList
         {
            GroupStats = new List<PlayerRankStats>()
         });
         filterStat.TypePlayerGroup = TypePlayerGroup.TE;
         stats = SqlQuery.Select<SqlTableStatsJoin, SqlDictionaryStatsJoin>(filterStat, sqlHandler);
         List<SqlPlayerAllFieldJoin> playersC = new List<SqlPlayerAllFieldJoin>(players.DataList.Where(player => player.TypePlayerGroup == TypePlayerGroup.TE));
         groupsFame[TypePlayerGroup.TE].nbPlayers = playersC.Count;

         foreach (SqlPlayerAllFieldJoin player in playersC)
         {
            List<SqlStatsJoin> stat = new List<SqlStatsJoin>(stats.DataList.Where(stat1 => stat1.IdPlayer == player.Id));

            // Success ratios: successful entries divided by successful plus missed. For example, 3
            // BLOCK_R_OK and 1 BLOCK_R_MISS give 0.75; a player with no attempts gets 0.
            float nbSoReel = stat.Count(stat1 => stat1.TypeStat == TypeStat.BLOCK_R_OK);
            float nbSo = stat.Count(stat1 => stat1.TypeStat == TypeStat.BLOCK_R_MISS) + nbSoReel;
            float nbGbp = stat.Count(stat1 => stat1.TypeStat == TypeStat.BLOCK_P_OK);
            float nbGb = stat.Count(stat1 => stat1.TypeStat == TypeStat.BLOCK_P_MISS) + nbGbp;

            // For this group, Value3 is the summed receiving yards rather than an entry count.
            PlayerRankStats playerRankStats = new PlayerRankStats
            {
               IdPlayer = player.Id,
               IdTeam = (UInt32)player.IdTeam,
               Value1 = nbSo == 0 ? 0 : nbSoReel / nbSo,
               Value2 = nbGb == 0 ? 0 : nbGbp / nbGb,
               Value3 = stat.Where(stat1 => stat1.TypeStat == TypeStat.RECEPT_YDS_RUN).Sum(stat1 => stat1.Value),
            };

            groupsFame[TypePlayerGroup.TE].GroupStats.Add(playerRankStats);
         }


         groupsFame.Add(TypePlayerGroup.OL, new RankStatsList
         {
            GroupStats = new List<PlayerRankStats>()
         });
         filterStat.TypePlayerGroup = TypePlayerGroup.OL;
         stats = SqlQuery.Select<SqlTableStatsJoin, SqlDictionaryStatsJoin>(filterStat, sqlHandler);
         List<SqlPlayerAllFieldJoin> playersD = new List<SqlPlayerAllFieldJoin>(players.DataList.Where(player => player.TypePlayerGroup == TypePlayerGroup.OL));
         groupsFame[TypePlayerGroup.OL].nbPlayers = playersD.Count;

         foreach (SqlPlayerAllFieldJoin player in playersD)
         {
            List<SqlStatsJoin> stat = new List<SqlStatsJoin>(stats.DataList.Where(stat1 => stat1.IdPlayer == player.Id));

            // Same block ratios as the TE group.
            float nbSoReel = stat.Count(stat1 => stat1.TypeStat == TypeStat.BLOCK_R_OK);
            float nbSo = stat.Count(stat1 => stat1.TypeStat == TypeStat.BLOCK_R_MISS) + nbSoReel;
            float nbGbp = stat.Count(stat1 => stat1.TypeStat == TypeStat.BLOCK_P_OK);
            float nbGb = stat.Count(stat1 => stat1.TypeStat == TypeStat.BLOCK_P_MISS) + nbGbp;

            // Value3 stays null here. Sorting on it keeps all entries equal, and the fame step
            // never awards the third metric, because a null is never greater than 0.
            PlayerRankStats playerRankStats = new PlayerRankStats
            {
               IdPlayer = player.Id,
               IdTeam = (UInt32)player.IdTeam,
               Value1 = nbSo == 0 ? 0 : nbSoReel / nbSo,
               Value2 = nbGb == 0 ? 0 : nbGbp / nbGb,
            };

            groupsFame[TypePlayerGroup.OL].GroupStats.Add(playerRankStats);
         }


         groupsFame.Add(TypePlayerGroup.DL, new RankStatsList
         {
            GroupStats = new List<PlayerRankStats>()
         });
         filterStat.TypePlayerGroup = TypePlayerGroup.DL;
         stats = SqlQuery.Select<SqlTableStatsJoin, SqlDictionaryStatsJoin>(filterStat, sqlHandler);
         List<SqlPlayerAllFieldJoin> playersG = new List<SqlPlayerAllFieldJoin>(players.DataList.Where(player => player.TypePlayerGroup == TypePlayerGroup.DL));
         groupsFame[TypePlayerGroup.DL].nbPlayers = playersG.Count;

         foreach (SqlPlayerAllFieldJoin player in playersG)
         {
            List<SqlStatsJoin> stat = new List<SqlStatsJoin>(stats.DataList.Where(stat1 => stat1.IdPlayer == player.Id));
            // Counts only: PENALTY entries whose value is 1, and SACK entries. Value3 stays null,
            // so, as for OL, the third metric gives no fame.
            PlayerRankStats playerRankStats = new PlayerRankStats
            {
               IdPlayer = player.Id,
               IdTeam = (UInt32)player.IdTeam,
               Value1 = stat.Count(stat1 => stat1.TypeStat == TypeStat.PENALTY && stat1.Value == 1),
               Value2 = stat.Count(stat1 => stat1.TypeStat == TypeStat.SACK),
            };

            groupsFame[TypePlayerGroup.DL].GroupStats.Add(playerRankStats);
         }


         groupsFame.Add(TypePlayerGroup.LB, new RankStatsList
         {
            GroupStats = new List<PlayerRankStats>()
         });
         filterStat.TypePlayerGroup = TypePlayerGroup.LB;
         stats = SqlQuery.Select<SqlTableStatsJoin, SqlDictionaryStatsJoin>(filterStat, sqlHandler);
         List<SqlPlayerAllFieldJoin> playersA = new List<SqlPlayerAllFieldJoin>(players.DataList.Where(player => player.TypePlayerGroup == TypePlayerGroup.LB));
         groupsFame[TypePlayerGroup.LB].nbPlayers = playersA.Count;

         foreach (SqlPlayerAllFieldJoin player in playersA)
         {
            List<SqlStatsJoin> stat = new List<SqlStatsJoin>(stats.DataList.Where(stat1 => stat1.IdPlayer == player.Id));
            // Value3 counts TACKLE entries whose value is 1.
            PlayerRankStats playerRankStats = new PlayerRankStats
            {
               IdPlayer = player.Id,
               IdTeam = (UInt32)player.IdTeam,
               Value1 = stat.Count(stat1 => stat1.TypeStat == TypeStat.PENALTY && stat1.Value == 1),
               Value2 = stat.Count(stat1 => stat1.TypeStat == TypeStat.SACK),
               Value3 = stat.Count(stat1 => stat1.TypeStat == TypeStat.TACKLE && stat1.Value == 1),
            };

            groupsFame[TypePlayerGroup.LB].GroupStats.Add(playerRankStats);
         }


         groupsFame.Add(TypePlayerGroup.DB, new RankStatsList
         {
            GroupStats = new List<PlayerRankStats>()
         });
         filterStat.TypePlayerGroup = TypePlayerGroup.DB;
         stats = SqlQuery.Select<SqlTableStatsJoin, SqlDictionaryStatsJoin>(filterStat, sqlHandler);
         List<SqlPlayerAllFieldJoin> playersAi = new List<SqlPlayerAllFieldJoin>(players.DataList.Where(player => player.TypePlayerGroup == TypePlayerGroup.DB));
         groupsFame[TypePlayerGroup.DB].nbPlayers = playersAi.Count;

         foreach (SqlPlayerAllFieldJoin player in playersAi)
         {
            List<SqlStatsJoin> stat = new List<SqlStatsJoin>(stats.DataList.Where(stat1 => stat1.IdPlayer == player.Id));
            // Value2 and Value3 split TACKLE entries by value, 0 and 1 respectively.
            PlayerRankStats playerRankStats = new PlayerRankStats
            {
               IdPlayer = player.Id,
               IdTeam = (UInt32)player.IdTeam,
               Value1 = stat.Count(stat1 => stat1.TypeStat == TypeStat.PENALTY && stat1.Value == 1),
               Value2 = stat.Count(stat1 => stat1.TypeStat == TypeStat.TACKLE && stat1.Value == 0),
               Value3 = stat.Count(stat1 => stat1.TypeStat == TypeStat.TACKLE && stat1.Value == 1),
            };

            groupsFame[TypePlayerGroup.DB].GroupStats.Add(playerRankStats);
         }

         Program.Logger.LogInfo(idWorld + " : Update Fame, Resistance, Year..." + typeLeague);

         // Players in the P and K groups skip the fame step. Every other group
         // must have been filled above, or the dictionary lookup throws.
         foreach (SqlPlayerAllFieldJoin player in players.DataList)
         {
            // A player with no team who has no SIGNATURE transaction this season is deleted and
            // skips every other step. One with such a transaction continues as usual.
            if (player.IdTeam == 0)
            {
               if (SqlQuery.Select<SqlTableTransaction, SqlDictionaryTransaction>(new SqlFilterTransaction { Season = season, IdPlayer = player.Id, TypeTransaction = TypeTransaction.SIGNATURE }, sqlHandler).Data.Count == 0)
               {
                  if (!(statusInfo = DeletePlayer(player, sqlHandler)).Status)
                     return statusInfo;

                  continue;
               }
            }


            if (
                player.TypePlayerGroup != TypePlayerGroup.P &&
                player.TypePlayerGroup != TypePlayerGroup.K
               )
            {
               // For each metric, the shared group list is sorted again and the player's rank is
               // read. List.Sort is not stable, so the relative order of tied entries can change
               // between sorts.
               for (int i = 0;i < 3;i++)
               {
                  groupsFame[player.TypePlayerGroup.Value].GroupStats.Sort(PlayerRankStats.Comparisons[i]);

                  List<PlayerRankStats> groupStats = groupsFame[player.TypePlayerGroup.Value].GroupStats;
                  int indexPlayer = groupStats.FindIndex(stats1 => stats1.IdPlayer == player.Id);

                  groupStats = groupsFame[player.TypePlayerGroup.Value].GroupStats;
                  // The list is sorted, so this finds the best-ranked entry of the player's team.
                  // It equals indexPlayer only when no teammate ranks above the player.
                  int indexPlayerTeam = groupStats.FindIndex(stats1 => stats1.IdTeam == player.IdTeam);

                  int nbPlayers = groupsFame[player.TypePlayerGroup.Value].nbPlayers;

                  // The bonuses apply only to a positive metric value. Within the top half
                  // (integer division of nbPlayers by 2), a player gets +10, +20 more in the top
                  // 10 and +50 more in the top 3. Being best on the team adds +10 even outside the
                  // top half.
                  if (indexPlayer >= 0)
                  {
                     PlayerRankStats rankStats = groupsFame[player.TypePlayerGroup.Value].GroupStats[indexPlayer];
                     switch (i)
                     {
                        case 0:
                           if (rankStats.Value1 > 0)
                           {
                              // Example with 30 players, where the limit is 15: index 0 gets 80,
                              // index 5 gets 30, index 12 gets 10 and index 20 gets nothing. With
                              // 5 players the limit is 2, so only indexes 0 and 1 score, and both
                              // get 80.
                              if (indexPlayer < (nbPlayers / 2))
                              {
                                 if (indexPlayer < 10)
                                 {
                                    if (indexPlayer < 3)
                                       player.Fame = (UInt16?)((player.Fame) + 50);
                                    player.Fame = (UInt16?)((player.Fame) + 20);
                                 }
                                 player.Fame = (UInt16?)((player.Fame) + 10);
                              }
                              // A null Fame stays null through these lifted additions.
                              if (indexPlayerTeam == indexPlayer)
                                 player.Fame = (UInt16?)((player.Fame) + 10);
                           }
                           break;

                        case 1:
                           if (rankStats.Value2 > 0)
                           {
                              if (indexPlayer < (nbPlayers / 2))
                              {
                                 if (indexPlayer < 10)
                                 {
                                    if (indexPlayer < 3)
                                       player.Fame = (UInt16?)((player.Fame) + 50);
                                    player.Fame = (UInt16?)((player.Fame) + 20);
                                 }
                                 player.Fame = (UInt16?)((player.Fame) + 10);
                              }
                              if (indexPlayerTeam == indexPlayer)
                                 player.Fame = (UInt16?)((player.Fame) + 10);
                           }
                           break;

                        case 2:
                           if (rankStats.Value3 > 0)
                           {
                              if (indexPlayer < (nbPlayers / 2))
                              {
                                 if (indexPlayer < 10)
                                 {
                                    if (indexPlayer < 3)
                                       player.Fame = (UInt16?)((player.Fame) + 50);
                                    player.Fame = (UInt16?)((player.Fame) + 20);
                                 }
                                 player.Fame = (UInt16?)((player.Fame) + 10);
                              }
                              if (indexPlayerTeam == indexPlayer)
                                 player.Fame = (UInt16?)((player.Fame) + 10);
                           }
                           break;
                     }

                  }

               }

               // The cap is applied once, after all three metrics; one metric can add at most 90.
               if (player.Fame > 3500)
                  player.Fame = 3500;
            }

            // Resistance and Acceleration
            if (typeLeague == TypeLeague.PRO)
            {
               if (player.Year > 3)
               {
                  float minDevelopement = 0.5f;
                  float progressDevelopement = 0.25f;
                  // Decline grows with seniority: 0.5 in year 4, 0.75 in year 5 and 1.0 in year 6.
                  float developement = minDevelopement + (progressDevelopement * (player.Year.Value - 4));

                  // Each attribute drops by the decline amount but never below its base. If the
                  // drop would reach or pass the base, the attribute is set to the base. Example:
                  // Speed 10 with base 9.7 in year 5 would fall to 9.25, so it becomes 9.7.
                  if (player.Acceleration_Base < player.Acceleration - developement)
                  {
                     player.Acceleration = (player.Acceleration - developement);
                  }
                  else if (player.Acceleration != player.Acceleration_Base)
                  {
                     player.Acceleration = player.Acceleration_Base;
                  }

                  if (player.Agility_Base < player.Agility - developement)
                  {
                     player.Agility = (player.Agility - developement);
                  }
                  else if (player.Agility != player.Agility_Base)
                  {
                     player.Agility = player.Agility_Base;
                  }

                  if (player.Jumping_Base < player.Jumping - developement)
                  {
                     player.Jumping = (player.Jumping - developement);
                  }
                  else if (player.Jumping != player.Jumping_Base)
                  {
                     player.Jumping = player.Jumping_Base;
                  }

                  if (player.Speed_Base < player.Speed - developement)
                  {
                     player.Speed = (player.Speed - developement);
                  }
                  else if (player.Speed != player.Speed_Base)
                  {
                     player.Speed = player.Speed_Base;
                  }

                  if (player.Stamina_Base < player.Stamina - developement)
                  {
                     player.Stamina = (player.Stamina - developement);
                  }
                  else if (player.Stamina != player.Stamina_Base)
                  {
                     player.Stamina = player.Stamina_Base;
                  }

                  if (player.Strenght_Base < player.Strenght - developement)
                  {
                     player.Strenght = (player.Strenght - developement);
                  }
                  else if (player.Strenght != player.Strenght_Base)
                  {
                     player.Strenght = player.Strenght_Base;
                  }

                  // An extra -2 for PRO veterans, on top of the general -1 below.
                  player.Resistance = (player.Resistance - 2);
               }
            }



            // Every non-deleted player loses 1 resistance, with a floor of 1. For example, a PRO
            // year-5 player with 10 resistance ends at 7, while one with 2 ends at 1, not -1.
            player.Resistance = Math.Max((float)player.Resistance - 1, 1);

            // The year advance, and any promotion, must come before PreparePlayerUpdate, which
            // tests the new Year value.
            if (!(statusInfo = UpdatePlayerYear(typeLeague, player, sqlHandler)).Status)
               return statusInfo;

            // Clears many fields on the object just before the save; see PreparePlayerUpdate.
            PreparePlayerUpdate(player);

            if (!(statusInfo = SqlQuery.Update<SqlTablePlayer>(player, sqlHandler)).Status)
               return statusInfo;

         }

         // Runs after the loop, so the university players promoted here were not in the loaded set
         // and are not aged or ranked this season.
         if (typeLeague == TypeLeague.PRO)
         {
            if (!(statusInfo = EndSeasonUniversity(idWorld, sqlHandler)).Status)
               return statusInfo;
         }

         Program.Logger.LogInfo(idWorld + " : Update Completed " + typeLeague);
         return statusInfo;
      }

      /// <summary>
      /// Nulls out a fixed set of fields on the player object that is passed to the update right
      /// after it.
      /// </summary>
      private static void PreparePlayerUpdate(SqlPlayerAllField sqlPlayer)
      {
         //Active Saison
         if (sqlPlayer.Year != 1 || sqlPlayer.Year == null)
         {
            // These league, team and signing fields survive only when Year is 1, as it is after a
            // promotion in UpdatePlayerYear. For every other player, including one with a null
            // year, they are nulled too.
            sqlPlayer.TypeLeague = null;
            sqlPlayer.Signed = null;
            sqlPlayer.Titular = null;
            sqlPlayer.RefuseToPlay = null;
            sqlPlayer.IdTeam = null;
            sqlPlayer.IdTeamPrevious = null;
            sqlPlayer.IdTeamUniversity = null;
            sqlPlayer.IdTeamHighSchool = null;
         }

         // Nulled for every player, whatever the year.
         sqlPlayer.Surname = null;
         sqlPlayer.Name = null;
         sqlPlayer.IdWorld = null;
         sqlPlayer.IdPlayerType = null;
         sqlPlayer.Number = null;
         sqlPlayer.Height = null;
         sqlPlayer.Weight = null;
         sqlPlayer.Intelligence = null;
         sqlPlayer.Coordination = null;
         sqlPlayer.Discipline = null;
         sqlPlayer.Moral = null;
         sqlPlayer.Playmaker = null;
         sqlPlayer.Work_Ethic = null;
         sqlPlayer.Life_Style = null;
         sqlPlayer.Loyalty = null;
         sqlPlayer.Affinity = null;
         sqlPlayer.AffinityOld = null;
         sqlPlayer.WeekInjury = null;
         sqlPlayer.WeekSuspension = null;

         sqlPlayer.Strenght_Potential = null;
         sqlPlayer.Speed_Base = null;
         sqlPlayer.Speed_Potential = null;
         sqlPlayer.Acceleration_Base = null;
         sqlPlayer.Acceleration_Potential = null;
         sqlPlayer.Agility_Base = null;
         sqlPlayer.Agility_Potential = null;
         sqlPlayer.Jumping_Base = null;
         sqlPlayer.Jumping_Potential = null;
         sqlPlayer.Stamina_Base = null;
         sqlPlayer.Stamina_Potential = null;
         sqlPlayer.Coordination_Base = null;
         sqlPlayer.Intelligence_Base = null;
         sqlPlayer.Discipline_Base = null;

         sqlPlayer.Arm_Base = null;
         sqlPlayer.Hand_Base = null;
         sqlPlayer.Foot_Base = null;
         sqlPlayer.Kick_Base = null;
      }


      /// <summary>
      /// For PRO only: for InfoPlayerOrder and then InfoPlayerFavorite, reads all rows, empties the
      /// table, resets its auto-increment counter and inserts the rows it read. Returns false at
      /// the first failing step.
      /// </summary>
      private static bool EndSeasonAutoIncrement(TypeLeague typeLeague, SqlHandler sqlHandler)
      {
         if (typeLeague != TypeLeague.PRO)
            return true;

         SqlTableInfoPlayerOrder sqlTableInfoPlayerOrder = new SqlTableInfoPlayerOrder(sqlHandler);
         SqlDictionaryInfoPlayerOrder sqlDictionaryInfoPlayerOrder = sqlTableInfoPlayerOrder.Select(new SqlFilter()) as SqlDictionaryInfoPlayerOrder;

         // The rows must be read before ClearTable, because the in-memory copy is what gets
         // inserted again.
         if (!sqlDictionaryInfoPlayerOrder.StatusInfoValue.Status)
            return false;

         sqlTableInfoPlayerOrder.ClearTable(0, TypeLeague.Undefined);

         // The counter reset is skipped when the connection is marked offline; the clear and the
         // reinsert still happen.
         if (!sqlHandler.ConnectionParams.Offline)
            sqlTableInfoPlayerOrder.ResetAutoIncrement();

         if (!sqlTableInfoPlayerOrder.Insert<SqlInfoPlayerOrder>(sqlDictionaryInfoPlayerOrder))
            return false;

         // The same read, clear, reset and reinsert sequence as above, for the favorites table.
         SqlTableInfoPlayerFavorite sqlTableInfoPlayerFavorite = new SqlTableInfoPlayerFavorite(sqlHandler);
         SqlDictionaryInfoPlayerFavorite sqlDictionaryInfoPlayerFavorite = sqlTableInfoPlayerFavorite.Select(new SqlFilter()) as SqlDictionaryInfoPlayerFavorite;

         if (!sqlDictionaryInfoPlayerFavorite.StatusInfoValue.Status)
            return false;

         sqlTableInfoPlayerFavorite.ClearTable(0, TypeLeague.Undefined);

         if (!sqlHandler.ConnectionParams.Offline)
            sqlTableInfoPlayerFavorite.ResetAutoIncrement();

         if (!sqlTableInfoPlayerFavorite.Insert<SqlInfoPlayerFavorite>(sqlDictionaryInfoPlayerFavorite))
            return false;

         return true;
      }
   }
}
