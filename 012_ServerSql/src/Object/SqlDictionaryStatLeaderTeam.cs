using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of team leader rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryStatLeaderTeam : SqlDictionary<SqlStatLeaderTeam>
    {
        public SqlDictionaryStatLeaderTeam() {}
    }
}
