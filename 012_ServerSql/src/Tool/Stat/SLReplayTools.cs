/*
 * Turns a match's per-player stat rows into replay display data. InitQuarterScoringStat lists a
 * team's scoring plays in time order, each with a time label and the related actions that share
 * its IdStatGame, rendered through the ConverTo helpers with a placeholder for unknown players.
 * InitStatAndPlayerList pairs each player with their own and team-level stats, and
 * InitStatCategoryList ranks those pairs into one table per StatGroup value. RotationFromTo is a
 * standalone helper that gives the shorter arc between two angles in degrees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SLReplay;
using Server.Sql.FullObject;
using Server.Sql.Object;

namespace Server.Sql.Tool.Stat
{
   public class SLReplayTools
   {
      /// <summary>
      /// Every entry is stamped with the given team's Id and Name, whichever player or team the
      /// stat row belongs to.
      /// </summary>
      public static List<QuarterScoringStat> InitQuarterScoringStat(SqlTeam team, SqlDictionaryStatPlayerToTeamAndMatch dic, SqlDictionaryPlayer playerDic)
      {
         var scoreStatList = new List<QuarterScoringStat>();

         // Score stats are visited in ascending Second, so the result is in time order whatever
         // the dictionary's order.
         foreach (var scoreStat in dic.Data.Values.Where(SelectScoreStat).OrderBy(scoreStat => scoreStat.Second))
         {
            var score = new QuarterScoringStat();
            score.IdTeam = team.Id;
            score.TeamName = team.Name;
            score.ScoreType = ConverToString(scoreStat.StatType);

            var actionTime = TimeSpan.FromSeconds(scoreStat.Second);
            score.Quarter = scoreStat.Quarter;
            score.Second = scoreStat.Second;

            // Description is the play time as text. Under an hour, the leading "00:" of the
            // hh:mm:ss form is cut, so 754 seconds (00:12:34) gives "12:34". From one hour on, the
            // full TimeSpan text is kept, so 3725 seconds gives "01:02:05".
            if (actionTime.Hours > 0)
            {
               score.Description = String.Format("{0}", actionTime);
            }
            else
            {
               score.Description = actionTime.ToString().Substring(3);
            }

            // Complements are the stats from the same IdStatGame whose player is in playerDic and
            // whose type is one of the listed kinds, ordered by Second. Because SCORE_XP is among
            // those kinds, an extra-point stat in the same IdStatGame also appears here, including
            // the score stat itself when it is an XP.
            score.ComplementaryStatList = dic.Data.Values.Where((SqlStatPlayerToTeamAndMatch stat) => SelectComplementaryStat(stat, scoreStat.IdStatGame, playerDic)).OrderBy(stat => stat.Second).Select((SqlStatPlayerToTeamAndMatch stat) => ConverToComplementaryAction(stat, playerDic)).ToList();
            
            scoreStatList.Add(score);
         }

         return scoreStatList;
      }

      /// <summary>
      /// Returns a placeholder player named nobody instead of failing when the id is missing, so
      /// the formatting helpers can always call GetPlayerProfileShort.
      /// </summary>
      private static SqlPlayer GetPlayerOrDefault(SqlDictionaryPlayer playerDic, ulong idPlayer)
      {
         if (false == playerDic.Data.ContainsKey(idPlayer))
         {
            return new SqlPlayer()
            {
               Name = "nobody",
               Surname = "Nobody"
            };
         }

         return playerDic.Data[idPlayer];
      }

      /// <summary>
      /// Relies on TypeStat's numeric order: every value from SCORE_TD_RUSH through SCORE_XP
      /// inclusive counts as a score, so a score type declared outside that span is not listed.
      /// </summary>
      private static bool SelectScoreStat(SqlStatPlayerToTeamAndMatch stat)
      {
         return stat.StatType >= TypeStat.SCORE_TD_RUSH && stat.StatType <= TypeStat.SCORE_XP;
      }
      /// <summary>
      /// Drops stats of players missing from playerDic, so InitQuarterScoringStat never needs the
      /// placeholder from GetPlayerOrDefault.
      /// </summary>
      private static bool SelectComplementaryStat(SqlStatPlayerToTeamAndMatch stat, ulong idStatGame, SqlDictionaryPlayer playerDic)
      {
         return stat.IdStatGame == idStatGame 
            && playerDic.Data.ContainsKey(stat.IdPlayer) == true 
            && (stat.StatType == TypeStat.PASSING_COM
               || stat.StatType == TypeStat.PASSING_COM_TOT
               || stat.StatType == TypeStat.RECEPT_YDS_RUN
               || stat.StatType == TypeStat.FIELD_GOAL_YDS
               || stat.StatType == TypeStat.FUMBLE_RECOVERY
               || stat.StatType == TypeStat.FUMBLE_FORCED
               || stat.StatType == TypeStat.RUSH_YDS
               || stat.StatType == TypeStat.INTERCEPTION_PASS
               || stat.StatType == TypeStat.INTERCEPTION_PDEF
               || stat.StatType == TypeStat.SCORE_XP);
      }

      /// <summary>
      /// The overloads that take the player dictionary resolve the player first, falling back to
      /// the placeholder, then delegate to the SqlPlayer versions.
      /// </summary>
      public static string ConverToString(SqlStatPlayerToTeamAndMatch stat, SqlDictionaryPlayer playerDic)
      {
        
         return ConverToString(stat, GetPlayerOrDefault(playerDic, stat.IdPlayer));
      }

      public static ComplementaryAction ConverToComplementaryAction(SqlStatPlayerToTeamAndMatch stat, SqlDictionaryPlayer playerDic)
      {
         return ConverToComplementaryAction(stat, GetPlayerOrDefault(playerDic, stat.IdPlayer));
      }

      /// <summary>
      /// Gives short codes for score types, with every touchdown kind becoming TD. Any other value,
      /// scoring or not, falls back to its enum name.
      /// </summary>
      public static string ConverToString(TypeStat statType)
      {
         switch (statType)
         {
            case TypeStat.SCORE_TD_RUSH:
            case TypeStat.SCORE_TD_RCV:
            case TypeStat.SCORE_TD_PRET:
            case TypeStat.SCORE_TD_KRET:
            case TypeStat.SCORE_TD_INT:
            case TypeStat.SCORE_TD_FUM:
            case TypeStat.SCORE_TD_BLKFG:
            case TypeStat.SCORE_TD_BLKP:
               return "TD";
            case TypeStat.SCORE_FG:
               return "FG";
            case TypeStat.SCORE_SAFETY:
               return "S";
            case TypeStat.SCORE_XP:
               return "XP";
            case TypeStat.SCORE_2XP:
               return "2XP";

         }

         return statType.ToString();
      }
      /// <summary>
      /// Plain-text form of an action, with yardage shown as stat.Value followed by y. Types not
      /// listed print the profile, the enum name and the raw value.
      /// </summary>
      public static string ConverToString(SqlStatPlayerToTeamAndMatch stat, SqlPlayer player)
      {
         switch (stat.StatType)
         {
            case TypeStat.PASSING_COM:
               return string.Format("{0} pass for {1} y ", player.GetPlayerProfileShort(), stat.Value);
            case TypeStat.PASSING_COM_TOT:
               return string.Format("Total progression of {0} y", stat.Value);
            case TypeStat.RECEPT_YDS_RUN:
               return string.Format("{0} run for {1} y", player.GetPlayerProfileShort(), stat.Value);
            case TypeStat.RECEPT_YDS_TOT:
               return string.Format("Total progression of {0} y", stat.Value);
            case TypeStat.RUSH_YDS:
               return string.Format("{0}, rush for {1} y", player.GetPlayerProfileShort(), stat.Value);
            case TypeStat.FIELD_GOAL_YDS:
               return string.Format("{0}, {1} y", player.GetPlayerProfileShort(), stat.Value);
            case TypeStat.FUMBLE_RECOVERY:
               return string.Format("{0}, fumble recovery", player.GetPlayerProfileShort());
            case TypeStat.FUMBLE_FORCED:
               return string.Format("{0}, force fumble", player.GetPlayerProfileShort());
            case TypeStat.SCORE_SAFETY:
               return string.Format("{0}", player.GetPlayerProfileShort());
            case TypeStat.SCORE_XP:
               return string.Format("{0}", player.GetPlayerProfileShort());
         }

         return string.Format("{0} do {1} for {2} ", player.GetPlayerProfileShort(), stat.StatType, stat.Value);
      }

      /// <summary>
      /// Covers the same cases as the string form, but builds a template with $Player and
      /// $Progression placeholders plus the profile and value text. Yardage is rounded with
      /// Math.Round's default to-even rule, so 12.5 gives 12 and 13.5 gives 14; types without
      /// yardage pass an empty string. Unlisted types use the four-argument constructor to add the
      /// enum name for $ActionType.
      /// </summary>
      public static ComplementaryAction ConverToComplementaryAction(SqlStatPlayerToTeamAndMatch stat, SqlPlayer player)
      {
         switch (stat.StatType)
         {
            case TypeStat.PASSING_COM:
               return new ComplementaryAction(player.GetPlayerProfileShort(), "$Player pass for $Progression", ((int)Math.Round(stat.Value)).ToString());
            case TypeStat.PASSING_COM_TOT:
               return new ComplementaryAction(string.Empty, "Total progression of $Progression y", ((int)Math.Round(stat.Value)).ToString());
            case TypeStat.RECEPT_YDS_RUN:
               return new ComplementaryAction(player.GetPlayerProfileShort(), "$Player run for $Progression y", ((int)Math.Round(stat.Value)).ToString());
            case TypeStat.RECEPT_YDS_TOT:
               return new ComplementaryAction(string.Empty, "Total progression of $Progression y", ((int)Math.Round(stat.Value)).ToString());
            case TypeStat.RUSH_YDS:
               return new ComplementaryAction(player.GetPlayerProfileShort(), "$Player rush for $Progression y", ((int)Math.Round(stat.Value)).ToString());
            case TypeStat.FIELD_GOAL_YDS:
               return new ComplementaryAction(player.GetPlayerProfileShort(), "$Player, $Progression y", ((int)Math.Round(stat.Value)).ToString());
            case TypeStat.FUMBLE_RECOVERY:
               return new ComplementaryAction(player.GetPlayerProfileShort(), "$Player, fumble recovery", string.Empty);
            case TypeStat.FUMBLE_FORCED:
               return new ComplementaryAction(player.GetPlayerProfileShort(), "$Player force fumble", string.Empty);
            case TypeStat.SCORE_SAFETY:
               return new ComplementaryAction(player.GetPlayerProfileShort(), "$Player", string.Empty);
            case TypeStat.SCORE_XP:
               return new ComplementaryAction(player.GetPlayerProfileShort(), "$Player", string.Empty);
         }

         return new ComplementaryAction(player.GetPlayerProfileShort(), "$Player do $ActionType for $Progression", stat.StatType.ToString(), ((int)Math.Round(stat.Value)).ToString());
      }

      /// <summary>
      /// The query is deferred: it filters source.Data each time it is enumerated, so changes made
      /// to the dictionary after this call show in the result.
      /// </summary>
      public static IEnumerable<SqlStatPlayerToTeamAndMatch> GetStatsByPlayerID(SqlDictionaryStatPlayerToTeamAndMatch source, ulong playerId)
      {
         //We are keeping track of both the stats specific for the player as well as
         //for the team
         
         return source.Data.Values.Where((SqlStatPlayerToTeamAndMatch statPlayerToTeamAndMatch) => { return statPlayerToTeamAndMatch.IdPlayer == playerId || statPlayerToTeamAndMatch.IdPlayer == 0; });
      }

      /// <summary>
      /// Returns null when playerSource is null; otherwise one StatAndPlayer per player, in the
      /// dictionary's enumeration order, each holding that player's stats and the team stats.
      /// </summary>
      public static List<StatAndPlayer> InitStatAndPlayerList(SqlDictionaryStatPlayerToTeamAndMatch statSource, SqlDictionaryPlayer playerSource)
      {
         if (playerSource != null)
         {
            var statAndPlayerList = new List<StatAndPlayer>();
            foreach (var player in playerSource.Data.Values)
            {
               statAndPlayerList.Add(new StatAndPlayer(player, GetStatsByPlayerID(statSource, player.Id)));
            }

            return statAndPlayerList;
         }
         
         return null;
      }

      /// <summary>
      /// Builds one StatCategory per StatGroup value, listing only players who are IsQualified for
      /// that group, best GetComparaisonValue first. A group with no qualified player still adds an
      /// empty category, which keeps each category's list position equal to its StatGroup value.
      /// Returns null for a null list.
      /// </summary>
      public static PlayerStats InitStatCategoryList(List<StatAndPlayer> playerAndStatList)
      {
         if (playerAndStatList != null)
         {
            var statIndex = 0;
            var categoryData = new PlayerStats();
            // Walks StatGroup values 0, 1, 2 and so on, and stops at the first undefined number.
            // Groups must therefore be numbered contiguously from 0, because a gap hides every
            // later group.
            while (Enum.IsDefined(typeof(StatGroup), statIndex))
            {
               StatGroup currentStatGroup = (StatGroup)statIndex;
                
               var statCatLabels = new StatCategory(currentStatGroup.ToString());

               foreach (var playerAndStat in playerAndStatList.Where(playerAndStat => playerAndStat.IsQualified(currentStatGroup)).OrderByDescending(playerAndStat => playerAndStat.GetComparaisonValue(currentStatGroup)))
               {
                  //Taking care of setting the labels
                  if (statCatLabels.StatLabelList.Count == 0)
                  {
                     // Labels come from the first listed player's stat properties. Every line's
                     // values come from the same GetStatByType call, so labels and values line up
                     // by position.
                     foreach (var property in playerAndStat.GetStatByType(currentStatGroup))
                     {
                        statCatLabels.StatLabelList.Add(property.Name);
                     }
                  }

                  var statCatLine = new StatCategoryLine();
                  InitStatCategoryLine(statCatLine, playerAndStat, currentStatGroup);
                  statCatLabels.StatLines.Add(statCatLine);
                  //Keeping track if the index of the passing

                  switch (currentStatGroup)
                  {
                     // Records where the passing, receiving and rushing tables sit in
                     // StatCategoryList. These are set only when that group has at least one
                     // qualified player; otherwise the index keeps the value PlayerStats starts
                     // with.
                     case StatGroup.PASSING: categoryData.PassingIndex = statIndex;
                        break;
                     case StatGroup.RECEIVING: categoryData.ReceivingIndex = statIndex;
                        break;
                     case StatGroup.RUSHING: categoryData.RunningIndex = statIndex;
                        break;
                  }
               }
               categoryData.StatCategoryList.Add(statCatLabels);
               ++statIndex;

            }

            return categoryData;
         }
         
         return null;

      }

      public static void InitStatCategoryLine(StatCategoryLine line, StatAndPlayer playerAnsStat, StatGroup statType)
      {
         line.PlayerProfile = playerAnsStat.PlayerProfile;
         // Each stat value is turned into text in GetStatByType order, which matches the label
         // order built in InitStatCategoryList.
         line.StatValues = playerAnsStat.GetStatByType(statType).Select((elt) => elt.Value.ToString()).ToList();
         line.ComparaisonValue = playerAnsStat.GetComparaisonValue(statType);
      }

      /// <summary>
      /// Appends a ranked line for every player in the list, best comparison value first, with no
      /// IsQualified filter and no labels.
      /// </summary>
      public static void InitStatCategory(List<StatCategoryLine> statLines, StatGroup type, StatCategory statCategory, List<StatAndPlayer> statAndPlayerList)
      {
         foreach (var item in from statCatLine in statAndPlayerList
                              orderby statCatLine.GetComparaisonValue(type) descending
                              select statCatLine)
         {
            var statCatLine = new StatCategoryLine();
            InitStatCategoryLine(statCatLine, item, type);
            statLines.Add(statCatLine);

         }
      }


      /// <summary>
      /// Returns the shorter of the two arcs between two angles in degrees. It sets rotDir to 1
      /// when that arc runs toward higher angles and to -1 when it runs toward lower ones; the
      /// arithmetic assumes both angles lie in 0 to 360. Example: from 10 to 350, the angles swap
      /// to 350 and 10 with rotDir -1, the arcs are 20 and 340, so it returns 20 with rotDir -1.
      /// From 90 to 45, the arcs are 315 and 45, so rotDir flips to -1 and 45 is returned. On a
      /// tie, such as 0 to 180, the wrapping arc wins.
      /// </summary>
      public static float RotationFromTo(float fromDegAngle, float toDegAngle, out short rotDir)
      {
         // Il faut pouvoir aller au chemin le plus court dans les deux sens
         // On garde le plus court entre en haut et en bas
         rotDir = 1;
         // Swapping makes fromDegAngle the larger angle, so both distances below are non-negative,
         // and rotDir starts at -1 to account for the reversed order.
         if (fromDegAngle < toDegAngle)
         {
            float fromDegAngleTemp = fromDegAngle;
            fromDegAngle = toDegAngle;
            toDegAngle = fromDegAngleTemp;
            rotDir = -1;
         }

         // distantDeg1 is the arc that wraps through 360 and distantDeg2 is the direct arc between
         // the angles; choosing distantDeg2 reverses rotDir.
         float distantDeg1 = (360f - fromDegAngle) + toDegAngle;
         float distantDeg2 = fromDegAngle - toDegAngle;

         if (distantDeg1 <= distantDeg2)
         {
            return distantDeg1;
         }

         rotDir *= -1;
         return distantDeg2;
      }
   }
}
