using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of news rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryNews : SqlDictionary<SqlNews>
    {
        public SqlDictionaryNews() {}
    }
}
