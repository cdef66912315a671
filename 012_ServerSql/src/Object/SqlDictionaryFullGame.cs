using System;
using Server.Sql.FullObject;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of full game rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryFullGame : SqlDictionary<SqlFullGame>
    {
        public SqlDictionaryFullGame() {}
    }
}
