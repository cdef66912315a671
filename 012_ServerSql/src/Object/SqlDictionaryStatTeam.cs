using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of stat team rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryStatTeam : SqlDictionary<SqlStatTeam>
    {
        public SqlDictionaryStatTeam() {}
    }
}
