using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of player rotation rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryPlayerRotation : SqlDictionary<SqlPlayerRotation>
    {
        public SqlDictionaryPlayerRotation() {}
    }
}
