using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of team scout rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryTeamScout : SqlDictionary<SqlTeamScout>
    {
        public SqlDictionaryTeamScout() {}
    }
}
