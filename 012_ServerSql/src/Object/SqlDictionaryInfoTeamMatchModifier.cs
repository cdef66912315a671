using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of info team match modifier rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryInfoTeamMatchModifier : SqlDictionary<SqlInfoTeamMatchModifier>
    {
        public SqlDictionaryInfoTeamMatchModifier() {}
    }
}
