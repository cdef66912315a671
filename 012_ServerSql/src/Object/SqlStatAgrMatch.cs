using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// The aggregated data of one match (StatAgrMatch).
    /// </summary>
    [Serializable]
    public partial class SqlStatAgrMatch : SqlObject
    {
        public byte[] Data { get; set; }
        public ulong? IdStatMatch { get; set; }
    }
}
