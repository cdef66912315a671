using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of a player's aggregated stats for one match.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryStatAgrPlayerMatch : SqlDictionary<SqlStatAgrPlayerMatch>
    {
        public SqlDictionaryStatAgrPlayerMatch() {}
    }
}
