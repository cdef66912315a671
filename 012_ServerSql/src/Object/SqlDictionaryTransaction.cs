using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of transaction rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryTransaction : SqlDictionary<SqlTransaction>
    {
        public SqlDictionaryTransaction() {}
    }
}
