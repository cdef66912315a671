using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of general manager bonus rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryBonusGM : SqlDictionary<SqlBonusGM>
    {
        public SqlDictionaryBonusGM() {}
    }
}
