using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of a player's aggregated main stats.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryStatAgrPlayerMain : SqlDictionary<SqlStatAgrPlayerMain>
    {
        public SqlDictionaryStatAgrPlayerMain() {}
    }
}
