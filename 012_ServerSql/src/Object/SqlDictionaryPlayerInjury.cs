using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of player injury rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryPlayerInjury : SqlDictionary<SqlPlayerInjury>
    {
        public SqlDictionaryPlayerInjury() {}
    }
}
