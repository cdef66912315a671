using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of stat actions joined to their player, team and match.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryStatPlayerToTeamAndMatch : SqlDictionary<SqlStatPlayerToTeamAndMatch>
    {
        public SqlDictionaryStatPlayerToTeamAndMatch() {}
    }
}
