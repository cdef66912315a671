using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of info game player rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryInfoGamePlayer : SqlDictionary<SqlInfoGamePlayer>
    {
        public SqlDictionaryInfoGamePlayer() {}
    }
}
