using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// One action stat of a player in a match, with the player it belongs to (SqlTableStatsJoin).
    /// </summary>
    [Serializable]
    public class SqlStatsJoin : SqlObject
    {
        public ulong? IdPlayer;
        public TypeStat TypeStat;
        public float Value;
    }
}
