using System;
using Server.Sql.Join;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of stat action join rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryStatActionJoin : SqlDictionary<SqlStatActionJoin>
    {
        public SqlDictionaryStatActionJoin() {}
    }
}
