using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A picture of TableImage: its bytes as stored.
    /// </summary>
    [Serializable]
    public partial class SqlImage : SqlObject
    {
        public byte[] Data { get; set; }
    }
}
