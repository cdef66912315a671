using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of draft round rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryDraftRound : SqlDictionary<SqlDraftRound>
    {
        public SqlDictionaryDraftRound() {}
    }
}
