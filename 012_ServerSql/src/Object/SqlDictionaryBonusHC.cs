using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of bonus hc rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryBonusHC : SqlDictionary<SqlBonusHC>
    {
        public SqlDictionaryBonusHC() {}
    }
}
