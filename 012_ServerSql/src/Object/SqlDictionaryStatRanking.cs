using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of stat ranking rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryStatRanking : SqlDictionary<SqlStatRanking>
    {
        public SqlDictionaryStatRanking() {}
    }
}
