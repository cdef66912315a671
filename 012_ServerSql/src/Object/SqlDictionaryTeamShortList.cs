using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of team short list rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryTeamShortList : SqlDictionary<SqlTeamShortList>
    {
        public SqlDictionaryTeamShortList() {}
    }
}
