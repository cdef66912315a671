using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of bonus assitant rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryBonusAssitant : SqlDictionary<SqlBonusAssitant>
    {
        public SqlDictionaryBonusAssitant() {}
    }
}
