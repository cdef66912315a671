using System;
using Server.Sql.Join;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of players with their joined rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryPlayerJoin : SqlDictionary<SqlPlayerJoin>
    {
        public SqlDictionaryPlayerJoin() {}
    }
}
