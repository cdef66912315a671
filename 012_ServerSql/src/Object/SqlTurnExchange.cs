using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A draft turn handed from one team to another (TableTurnExchange).
    /// </summary>
    [Serializable]
    public partial class SqlTurnExchange : SqlObject
    {
        public ulong? IdTeamSource { get; set; }
        public byte? Turn { get; set; }
        public ulong? IdTeamExchange { get; set; }
    }
}
