using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of info current rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryInfoCurrent : SqlDictionary<SqlInfoCurrent>
    {
        public SqlDictionaryInfoCurrent() {}
    }
}
