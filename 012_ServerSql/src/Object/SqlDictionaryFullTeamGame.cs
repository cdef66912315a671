using System;
using Server.Sql.Join;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of full team game rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryFullTeamGame : SqlDictionary<SqlFullTeamGame>
    {
        public SqlDictionaryFullTeamGame() {}
    }
}
