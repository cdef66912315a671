using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of info draft team player rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryInfoDraftTeamPlayer : SqlDictionary<SqlInfoDraftTeamPlayer>
    {
        public SqlDictionaryInfoDraftTeamPlayer() {}
    }
}
