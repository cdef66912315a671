/*
 * Holds a stat group and its column names for a ranking. The names come either from the header a
 * PlayerAndStat computes for the group or from the header stored in a SqlStatAgrPlayer.
 */
using System;
using System.Collections.ObjectModel;
using Server.Sql.Object;

namespace Server.Sql.Tool.Stat
{
    /// <summary>
    /// The column names of a ranking of one stat group.
    /// </summary>
    [Serializable]
    public class RanckHeader
    {
        public SqlStatGroup StatGroup { get; set; }
        public ObservableCollection<string> StatHeader { get; set; }

        public RanckHeader()
        {
            StatHeader = new ObservableCollection<string>();
        }

        public RanckHeader(PlayerAndStat playerAndStat, SqlStatGroup statGroup)
        {
            StatGroup = statGroup;
            StatHeader = new ObservableCollection<string>(playerAndStat.GetHeader(statGroup));
        }

        public RanckHeader(SqlStatAgrPlayer statAgrPlayer)
        {
            // An unset stored group falls back to the default SqlStatGroup value.
            StatGroup = statAgrPlayer.StatGroup ?? default(SqlStatGroup);
            StatHeader = new ObservableCollection<string>(statAgrPlayer.StatHeader);
        }
    }
}
