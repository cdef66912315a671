using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of contract rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryContract : SqlDictionary<SqlContract>
    {
        public SqlDictionaryContract() {}
    }
}
