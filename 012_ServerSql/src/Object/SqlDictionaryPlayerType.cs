using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of player type rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryPlayerType : SqlDictionary<SqlPlayerType>
    {
        public SqlDictionaryPlayerType() {}
    }
}
