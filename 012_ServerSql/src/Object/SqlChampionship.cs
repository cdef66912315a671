using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A team's standing in its league for a season (TableChampionship): its division, its
    /// results and the points it scored (PointWin) and conceded (PointLost, counted negative).
    /// </summary>
    [Serializable]
    public partial class SqlChampionship : SqlObject
    {
        public ulong? IdWorld { get; set; }
        public uint? Season { get; set; }
        public TypeLeague? League { get; set; }
        public ulong? IdTeam { get; set; }
        public uint? Division { get; set; }
        public int? Victory { get; set; }
        public int? Defeat { get; set; }
        public int? Neutral { get; set; }
        public int? PointWin { get; set; }
        public int? PointLost { get; set; }
    }
}
