using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of injury class rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryInjuryClass : SqlDictionary<SqlInjuryClass>
    {
        public SqlDictionaryInjuryClass() {}
    }
}
