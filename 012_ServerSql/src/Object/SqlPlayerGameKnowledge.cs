using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// How well a player knows one play (TablePlayerGameKnowledge).
    /// </summary>
    [Serializable]
    public partial class SqlPlayerGameKnowledge : SqlObject
    {
        public ulong? IdPlayer { get; set; }
        public ulong? IdGame { get; set; }
        public float? Knowledge { get; set; }
    }
}
