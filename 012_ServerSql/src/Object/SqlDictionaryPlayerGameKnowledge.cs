using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of player game knowledge rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryPlayerGameKnowledge : SqlDictionary<SqlPlayerGameKnowledge>
    {
        public SqlDictionaryPlayerGameKnowledge() {}
    }
}
