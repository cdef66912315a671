/*
 * Serializable typed collection of SqlTeamGameClass rows, adding no members of its own.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlDictionaryTeamGameClass : SqlDictionary<SqlTeamGameClass>
    {
    }
}
