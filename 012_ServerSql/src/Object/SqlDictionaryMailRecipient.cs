using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of mail recipient rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryMailRecipient : SqlDictionary<SqlMailRecipient>
    {
        public SqlDictionaryMailRecipient() {}
    }
}
