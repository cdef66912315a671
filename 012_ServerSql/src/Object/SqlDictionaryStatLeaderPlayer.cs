using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of player leader rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryStatLeaderPlayer : SqlDictionary<SqlStatLeaderPlayer>
    {
        public SqlDictionaryStatLeaderPlayer() {}
    }
}
