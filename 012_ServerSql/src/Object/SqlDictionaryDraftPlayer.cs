using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of the players offered in the draft.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryDraftPlayer : SqlDictionary<SqlPlayer>
    {
        public SqlDictionaryDraftPlayer() {}
    }
}
