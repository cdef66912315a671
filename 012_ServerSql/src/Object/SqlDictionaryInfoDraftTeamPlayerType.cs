using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of a team's draft wishes by player type.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryInfoDraftTeamPlayerType : SqlDictionary<SqlInfoDraftTeamPlayerType>
    {
        public SqlDictionaryInfoDraftTeamPlayerType() {}
    }
}
