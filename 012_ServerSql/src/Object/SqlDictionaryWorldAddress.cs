using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of world address rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryWorldAddress : SqlDictionary<SqlWorldAddress>
    {
        public SqlDictionaryWorldAddress() {}
    }
}
