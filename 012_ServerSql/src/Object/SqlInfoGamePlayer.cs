using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// The player a team puts at one place of a play's formation (InfoGamePlayer).
    /// </summary>
    [Serializable]
    public partial class SqlInfoGamePlayer : SqlObject
    {
        public ulong? IdGame { get; set; }
        public ulong? IdTeam { get; set; }
        public ulong? IdFormationItem { get; set; }
        public ulong? IdPlayer { get; set; }
    }
}
