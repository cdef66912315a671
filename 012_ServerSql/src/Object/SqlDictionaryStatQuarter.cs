using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of stat quarter rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryStatQuarter : SqlDictionary<SqlStatQuarter>
    {
        public SqlDictionaryStatQuarter() {}
    }
}
