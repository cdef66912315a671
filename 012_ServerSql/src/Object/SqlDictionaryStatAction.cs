using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of stat action rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryStatAction : SqlDictionary<SqlStatAction>
    {
        public SqlDictionaryStatAction() {}
    }
}
