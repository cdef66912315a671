using System;
using Server.Sql.Join;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of draft round join rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryDraftRoundJoin : SqlDictionary<SqlDraftRoundJoin>
    {
        public SqlDictionaryDraftRoundJoin() {}
    }
}
