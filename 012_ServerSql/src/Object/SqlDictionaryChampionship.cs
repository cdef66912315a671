using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of championship standing rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryChampionship : SqlDictionary<SqlChampionship>
    {
        public SqlDictionaryChampionship() {}
    }
}
