using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of turn exchange rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryTurnExchange : SqlDictionary<SqlTurnExchange>
    {
        public SqlDictionaryTurnExchange() {}
    }
}
