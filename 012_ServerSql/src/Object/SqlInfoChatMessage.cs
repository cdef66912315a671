using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// The last chat message read (InfoChatMessage).
    /// </summary>
    [Serializable]
    public partial class SqlInfoChatMessage : SqlObject
    {
        public ulong? MessageId { get; set; }
    }
}
