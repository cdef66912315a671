using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of stat game rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryStatGame : SqlDictionary<SqlStatGame>
    {
        public SqlDictionaryStatGame() {}
    }
}
