using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of a team's aggregated stats by play.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryStatAgrTeamGame : SqlDictionary<SqlStatAgrTeamGame>
    {
        public SqlDictionaryStatAgrTeamGame() {}
    }
}
