using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of formation rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryFormation : SqlDictionary<SqlFormation>
    {
        public SqlDictionaryFormation() {}
    }
}
