/*
 * Serializable typed collection of SqlTeamGame rows, adding no members of its own.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlDictionaryTeamGame : SqlDictionary<SqlTeamGame>
    {
    }
}
