using System;
using Server.Sql.Join;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of info game type rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryInfoGameType : SqlDictionary<SqlInfoGameType>
    {
        public SqlDictionaryInfoGameType() {}
    }
}
