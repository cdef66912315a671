using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of stat agr player rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryStatAgrPlayer : SqlDictionary<SqlStatAgrPlayer>
    {
        public SqlDictionaryStatAgrPlayer() {}
    }
}
