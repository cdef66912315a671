using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A SqlPlayer made from its id alone, or from another player's id, as the data service builds
    /// one to update a single column of that row.
    /// </summary>
    public partial class SqlPlayer
    {
        public SqlPlayer() { }

        public SqlPlayer(ulong id) : base(id) { }

        public SqlPlayer(SqlPlayer player) : base(player.Id) { }
    }
}
