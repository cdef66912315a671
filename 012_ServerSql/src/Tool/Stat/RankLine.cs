using System;
using System.Collections.ObjectModel;
using Server.Sql.Object;

namespace Server.Sql.Tool.Stat
{
    /// <summary>
    /// One player's line in a ranking of a stat group: who he is and his values, in the order of
    /// the group's RanckHeader.
    /// </summary>
    [Serializable]
    public class RankLine
    {
        public ulong IdPlayer { get; set; }
        public ulong IdTeam { get; set; }
        public string PlayerProfile { get; set; }
        public ObservableCollection<string> StatList { get; set; }
        public float? RankCriteria { get; set; }
        public uint? Rank { get; set; }

        public RankLine()
        {
            StatList = new ObservableCollection<string>();
        }

        /// <summary>The line computed from the player's stat rows for the group.</summary>
        public RankLine(PlayerAndStat playerAndStat, SqlStatGroup statGroup)
        {
            IdPlayer = playerAndStat.Player.Id;
            IdTeam = playerAndStat.Player.IdTeam ?? 0;
            PlayerProfile = playerAndStat.PlayerProfile;
            StatList = new ObservableCollection<string>(playerAndStat.GetStats(statGroup));
            RankCriteria = playerAndStat.StatCalculator.GetRanckingCriteria(statGroup);
        }

        /// <summary>The line as it was stored for the player.</summary>
        public RankLine(SqlStatAgrPlayer statAgrPlayer)
        {
            IdPlayer = statAgrPlayer.IdPlayer ?? 0;
            IdTeam = statAgrPlayer.IdTeam ?? 0;
            PlayerProfile = statAgrPlayer.PlayerProfile;
            StatList = new ObservableCollection<string>(statAgrPlayer.StatValues);
            RankCriteria = statAgrPlayer.RankCriteria;
            Rank = statAgrPlayer.Rank;
        }
    }
}
