/*
 * Picks at most one player for a team to pursue and inserts an offer for him as an SqlTransfert
 * row. With a concrete position type, it counts which other team holds the most of the first 15 or
 * 30 entries of the given list. It then offers for that team's first listed player, moving to the
 * next team while the choice is already targeted by this team or sits on an owned team without a
 * listing. With Player_Type.None it instead scans every existing transfer row and keeps the listed
 * player whose average most exceeds this team's own player at the same type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Tool;
using Tool.Player;

namespace ToolDB.Tools
{
  public partial class ToolShadowManager
  {
    #region signPlayer
    /// <summary>
    /// Reads through SqlQuery with sqlHandler and writes at most one row; allTransfert serves as
    /// the snapshot of existing transfers, and the inserted row is not added to it here.
    /// </summary>
    private static void CompleteWithTransfert(Player_Type type, List<PlayerAverage> allPlayersList, SqlTeam sqlTeam, SqlDictionaryTransfert allTransfert, SqlInfoCurrent sqlInfoCurrent, SqlHandler sqlHandler)
    {
      if (type != Player_Type.None)
      {
        List<PlayerAverage> bestPlayersList = new List<PlayerAverage>();
        // Eight types keep the first 15 entries and seven keep the first 30; a shorter list is
        // used whole by reference. Any other type leaves bestPlayersList empty, so teamsRate stays
        // empty and the method returns.
        switch (type)
        {
          case Player_Type.QB:
          case Player_Type.HB:
          case Player_Type.FB:
          case Player_Type.TE:
          case Player_Type.C:
          case Player_Type.MLB:
          case Player_Type.FS:
          case Player_Type.SS:
            if (allPlayersList.Count() < 15)
              bestPlayersList = allPlayersList;
            else
              bestPlayersList = allPlayersList.GetRange(0, 15);
            break;
          case Player_Type.WR:
          case Player_Type.G:
          case Player_Type.T:
          case Player_Type.DT:
          case Player_Type.DE:
          case Player_Type.OLB:
          case Player_Type.CB:
            if (allPlayersList.Count() < 30)
              bestPlayersList = allPlayersList;
            else
              bestPlayersList = allPlayersList.GetRange(0, 30);
            break;
        }

        Dictionary<uint?, int> teamsRate = new Dictionary<uint?, int>();
        foreach (PlayerAverage pa in bestPlayersList)
        {
          // Players with IdTeam 0 and players already on this team are not counted; keys are
          // nullable to match topTeam below.
          if (pa.sqlPlayer.IdTeam != 0 && pa.sqlPlayer.IdTeam != sqlTeam.Id)
          {
            if (!teamsRate.ContainsKey((uint?)pa.sqlPlayer.IdTeam))
              teamsRate.Add((uint?)pa.sqlPlayer.IdTeam, 1);
            else
              teamsRate[(uint?)pa.sqlPlayer.IdTeam]++;
          }
        }
        // teamsRate is empty if every top player is free or already on this team, and then no
        // offer is made. On a tie in Value the later entry in
        // enumeration order wins, because the comparison is strict.
        if (teamsRate.Count == 0)
          return;
        // Aggregate keeps the pair with the larger count, e.g. counts {A:3, B:5, C:2} give B.
        var posMax = teamsRate.Aggregate((l, r) => l.Value > r.Value ? l : r);
        uint? topTeam = posMax.Key;

        // Teams of the same league and world, read below for the IdOwner of the chosen player's
        // team.
        SqlDictionaryTeam leagueTeams = SqlQuery.Select<SqlDictionaryTeam>(new SqlTableTeam(), new SqlFilterTeam { League = sqlTeam.League, IdWorld = sqlInfoCurrent.IdWorld }, sqlHandler); 

        // First entry of bestPlayersList on topTeam; one exists because topTeam was counted from
        // this list.
        PlayerAverage transferPlayer = bestPlayersList.Find(pa => pa.sqlPlayer.IdTeam == topTeam);

        // The player's current contract (IsOffer false) with his present team; null when none is
        // stored, which makes the loop below stop.
        SqlContract currentTransferPlayerContract = SqlQuery.SelectUnique<SqlContract, SqlTableContract>(new SqlFilterContract
        {
          IdWorld = sqlInfoCurrent.IdWorld,
          IdPlayer = transferPlayer.sqlPlayer.Id,
          IsOffer = false,
          IdTeam = transferPlayer.sqlPlayer.IdTeam,
        }, sqlHandler);
        // Keeps searching while this team already has a transfer row for the player, or while his
        // team has a nonzero IdOwner and the player has no listed (IsOffer false) transfer row.
        while (allTransfert.DataList.Any(t => t.IdPlayer == transferPlayer.sqlPlayer.Id && t.IdTeam == sqlTeam.Id) ||
          (leagueTeams.DataList.Find(t => t.Id == transferPlayer.sqlPlayer.IdTeam).IdOwner != 0 &&
          !allTransfert.DataList.Any(t => t.IdPlayer == transferPlayer.sqlPlayer.Id && t.IsOffer == false)))
        {
          // Moves on only when the current player's contract pays below the position's SalaryMain;
          // otherwise the loop stops on the current choice, which the check after the loop may
          // still reject.
          if (teamsRate.Count() != 0 && currentTransferPlayerContract != null && currentTransferPlayerContract.AnnualSalary < PlayerTypeAndRosterProperties[transferPlayer.sqlPlayer.PlayerType].SalaryMain)
          {
            teamsRate.Remove(topTeam);
            // When the last team is removed, topTeam stays unchanged, the same player is found
            // again, and the next pass breaks because teamsRate is empty.
            if (teamsRate.Count() != 0)
            {
              posMax = teamsRate.Aggregate((l, r) => l.Value > r.Value ? l : r);
              topTeam = posMax.Key;
            }
            transferPlayer = bestPlayersList.Find(pa => pa.sqlPlayer.IdTeam == topTeam);
            currentTransferPlayerContract = SqlQuery.SelectUnique<SqlContract, SqlTableContract>(new SqlFilterContract
            {
              IdWorld = sqlInfoCurrent.IdWorld,
              IdPlayer = transferPlayer.sqlPlayer.Id,
              IsOffer = false,
              IdTeam = transferPlayer.sqlPlayer.IdTeam,
            }, sqlHandler);
          }
          else
            break;
        }

        // An offer is made only for a player who has a listed transfer row, and only while some
        // team is still counted.
        if (teamsRate.Count() != 0 && allTransfert.DataList.Any(t => t.IdPlayer == transferPlayer.sqlPlayer.Id && t.IsOffer == false))
        {
          uint draft;
          // Index 12 in bestPlayersList is at most 40, so draft is 1; 41 to 80 would give 2,
          // anything higher 3.
          if (bestPlayersList.FindIndex(pa => pa == transferPlayer) <= 40)
            draft = 1;
          else if (bestPlayersList.FindIndex(pa => pa == transferPlayer) <= 80)
            draft = 2;
          else
            draft = 3;
          // Index 12 is above 10 and at most 20, giving draft2 6; index 25 gives 7. Indexes 41 to
          // 50 and 81 to 100 also give 6, 51 to 60 and 101 to 120 give 7, and any other index
          // above 10 gives 0.
          uint draft2;
          if (bestPlayersList.FindIndex(pa => pa == transferPlayer) <= 10)
            draft2 = 4;
          else if (bestPlayersList.FindIndex(pa => pa == transferPlayer) <= 20 || (bestPlayersList.FindIndex(pa => pa == transferPlayer) <= 50 && bestPlayersList.FindIndex(pa => pa == transferPlayer) > 40)
              || (bestPlayersList.FindIndex(pa => pa == transferPlayer) <= 100 && bestPlayersList.FindIndex(pa => pa == transferPlayer) > 80))
            draft2 = 6;
          else if (bestPlayersList.FindIndex(pa => pa == transferPlayer) <= 30 || (bestPlayersList.FindIndex(pa => pa == transferPlayer) <= 60 && bestPlayersList.FindIndex(pa => pa == transferPlayer) > 50)
              || (bestPlayersList.FindIndex(pa => pa == transferPlayer) <= 120 && bestPlayersList.FindIndex(pa => pa == transferPlayer) > 100))
            draft2 = 7;
          else
            draft2 = 0;
          // Every player-swap option stays empty; the offer carries only the two round values.
          SqlTransfert sqlTransfert = new SqlTransfert
          {
            IdTeam = (uint)sqlTeam.Id,
            IdPlayer = transferPlayer.sqlPlayer.Id,
            IsOffer = true,
            DraftTurnMain = draft,
            DraftTurnOption = TransfertOption.NONE,
            DraftTurnOptionValue = draft2,
            IdWorld = sqlInfoCurrent.IdWorld,
            DraftPlayerMain = Player_Type.None,
            DraftPlayerMainIdPlayer = 0,
            DraftPlayerOption = TransfertOption.NONE,
            DraftPlayerOptionValue = Player_Type.None,
            DraftPlayerOptionValueIdPlayer = 0,
            ChoiceTurnPlayer = TransfertOption.NONE
          };
          SqlQuery.Insert<SqlTableTransfert>(sqlTransfert, sqlHandler);
        }
      }
      else
      {
        // League-wide averages rank each player within his type; signedPlayers gives this team's
        // own players for the same comparison.
        PlayersAverage leaguePlayers = GetPlayers(sqlInfoCurrent.IdWorld.Value, sqlTeam.League.Value, sqlInfoCurrent.Season.Value, sqlHandler);
        SqlDictionaryPlayer signedPlayers = SqlQuery.Select<SqlDictionaryPlayer>(new SqlTablePlayer(), new SqlFilterPlayer { IdTeam = sqlTeam.Id, Signed = true }, sqlHandler);
        PlayersAverage teamPlayers = new PlayersAverage(signedPlayers.DataList);
        PlayerAverage bestTransfert = null;
        // A null bestTransfert means no candidate yet. The first candidate is kept even with a
        // negative gain, but only a positive bestGain leads to an insert.
        float bestGain = 0f;
        foreach (SqlTransfert transfert in allTransfert.DataList)
        {
          // The player is read only if he is still on the team named in the transfer row;
          // otherwise the row is skipped.
          SqlPlayer player = SqlQuery.SelectUnique<SqlPlayer, SqlTablePlayer>(new SqlFilterPlayer
          {
            IdWorld = (uint)sqlInfoCurrent.IdWorld.Value,
            Id = transfert.IdPlayer,
            IdTeam = transfert.IdTeam
          }, sqlHandler);
          if (player != null)
          {
            int maxTeamRank = 0;
            // Every listed type gets 60; any other type keeps 0.
            switch (player.PlayerType)
            {
              case Player_Type.QB:
              case Player_Type.HB:
              case Player_Type.FB:
              case Player_Type.WR:
              case Player_Type.TE:
              case Player_Type.C:
              case Player_Type.G:
              case Player_Type.T:
                maxTeamRank = 60;
                break;
              case Player_Type.DT:
              case Player_Type.DE:
              case Player_Type.OLB:
              case Player_Type.MLB:
              case Player_Type.CB:
              case Player_Type.FS:
              case Player_Type.SS:
                maxTeamRank = 60;
                break;
            }
            List<PlayerAverage> typePlayers = leaguePlayers.GetPlayers(player.PlayerType);
            // Only listed transfers (IsOffer false) from other teams count, and only when the
            // current Day is above 4 and the int value of type is below 17.
            if (transfert.IsOffer == false && transfert.IdTeam != sqlTeam.Id && (int?)sqlInfoCurrent.Day > 4 && (int)type < 17)
            {
              // Index of this team's best-placed player of the type in the league list. A team
              // with none gives -1 and is skipped; index 70 passes against 60.
              if (typePlayers.FindIndex(0, pa => pa.sqlPlayer.IdTeam == sqlTeam.Id) > maxTeamRank)
              {
                bool isTopPlayer = false;
                int playerRank = 0;
                // Same 15 or 30 cut as the first branch; a player missing from the league list
                // gets rank -1 and is not a top player.
                switch (player.PlayerType)
                {
                  case Player_Type.QB:
                  case Player_Type.HB:
                  case Player_Type.FB:
                  case Player_Type.TE:
                  case Player_Type.C:
                  case Player_Type.MLB:
                  case Player_Type.FS:
                  case Player_Type.SS:
                    playerRank = typePlayers.FindIndex(p => p.sqlPlayer.Id == player.Id);
                    if (playerRank >= 0 && playerRank < 15)
                      isTopPlayer = true;
                    break;
                  case Player_Type.WR:
                  case Player_Type.G:
                  case Player_Type.T:
                  case Player_Type.DT:
                  case Player_Type.DE:
                  case Player_Type.OLB:
                  case Player_Type.CB:
                    playerRank = typePlayers.FindIndex(p => p.sqlPlayer.Id == player.Id);
                    if (playerRank >= 0 && playerRank < 30)
                      isTopPlayer = true;
                    break;
                }
                if (isTopPlayer)
                {
                  SqlContract playerContract = SqlQuery.SelectUnique<SqlContract, SqlTableContract>(new SqlFilterContract
                  {
                    IdWorld = sqlInfoCurrent.IdWorld,
                    IdPlayer = transfert.IdPlayer,
                    IsOffer = false,
                    IdTeam = transfert.IdTeam,
                  }, sqlHandler);
                  // Same salary rule as the search loop: only players paid below SalaryMain for
                  // their type are candidates.
                  if (playerContract != null && playerContract.AnnualSalary < PlayerTypeAndRosterProperties[player.PlayerType].SalaryMain)
                  {
                    List<PlayerAverage> teamTypePlayers = teamPlayers.GetPlayers(player.PlayerType);
                    // Compares the candidate's average with this team's entry at index NbMain - 1
                    // of that type, e.g. 82.5 against 78.0 gives a gain of 4.5.
                    float gain = typePlayers[playerRank].average - teamTypePlayers[PlayerTypeAndRosterProperties[player.PlayerType].NbMain - 1].average;
                    // The strict comparison keeps the earliest candidate when gains tie.
                    if (bestTransfert == null || gain > bestGain)
                    {
                      bestTransfert = typePlayers[playerRank];
                      bestGain = gain;
                    }
                  }
                }
              }
            }
          }
        }

        if (bestGain > 0f)
        {
          // Round values come from the player's index in the league-wide list of his type, using
          // the same thresholds as the other branch; index 15 gives draft 1 and draft2 6.
          List<PlayerAverage> bestTypePlayers = leaguePlayers.GetPlayers(bestTransfert.sqlPlayer.PlayerType);
          uint draft;
          if (bestTypePlayers.FindIndex(pa => pa == bestTransfert) <= 40)
            draft = 1;
          else if (bestTypePlayers.FindIndex(pa => pa == bestTransfert) <= 80)
            draft = 2;
          else
            draft = 3;
          uint draft2;
          if (bestTypePlayers.FindIndex(pa => pa == bestTransfert) <= 10)
            draft2 = 4;
          else if (bestTypePlayers.FindIndex(pa => pa == bestTransfert) <= 20 || (bestTypePlayers.FindIndex(pa => pa == bestTransfert) <= 50 && bestTypePlayers.FindIndex(pa => pa == bestTransfert) > 40)
              || (bestTypePlayers.FindIndex(pa => pa == bestTransfert) <= 100 && bestTypePlayers.FindIndex(pa => pa == bestTransfert) > 80))
            draft2 = 6;
          else if (bestTypePlayers.FindIndex(pa => pa == bestTransfert) <= 30 || (bestTypePlayers.FindIndex(pa => pa == bestTransfert) <= 60 && bestTypePlayers.FindIndex(pa => pa == bestTransfert) > 50)
              || (bestTypePlayers.FindIndex(pa => pa == bestTransfert) <= 120 && bestTypePlayers.FindIndex(pa => pa == bestTransfert) > 100))
            draft2 = 7;
          else
            draft2 = 0;
          SqlTransfert sqlTransfert = new SqlTransfert
          {
            IdTeam = (uint)sqlTeam.Id,
            IdPlayer = bestTransfert.sqlPlayer.Id,
            IsOffer = true,
            DraftTurnMain = draft,
            DraftTurnOption = TransfertOption.NONE,
            DraftTurnOptionValue = draft2,
            IdWorld = sqlInfoCurrent.IdWorld,
            DraftPlayerMain = Player_Type.None,
            DraftPlayerMainIdPlayer = 0,
            DraftPlayerOption = TransfertOption.NONE,
            DraftPlayerOptionValue = Player_Type.None,
            DraftPlayerOptionValueIdPlayer = 0,
            ChoiceTurnPlayer = TransfertOption.NONE
          };
          SqlQuery.Insert<SqlTableTransfert>(sqlTransfert, sqlHandler);
        }
      }
    }
    #endregion
  }
}
