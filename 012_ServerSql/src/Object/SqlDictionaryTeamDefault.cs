/*
 * Serializable typed collection of stock team name rows, adding no members.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlDictionaryTeamDefault : SqlDictionary<SqlDefaultTeam>
    {
    }
}
