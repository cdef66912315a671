using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of a team's aggregated stats.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryStatAgrTeam : SqlDictionary<SqlStatAgrTeam>
    {
        public SqlDictionaryStatAgrTeam() {}
    }
}
